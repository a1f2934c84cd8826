/*
 * Runs DBCLACT and AutoMidClass against real SQLite files built by TestDb.Make, plus one
 * connection through the SQLite ODBC driver. Each test opens its own DBCLACT and works through
 * SQLCOM, Fu_DATALOAD, TableLoad.Autoitem or a row wrapper. It checks the results by reading
 * counts or fields back, then closes the connection. The Database collection keeps these tests
 * from running in parallel with HelperTests, which changes the same static DBCL state: Msgmode,
 * ErrorList and MainDBCL.
 */
using System;
using System.IO;
using Artemis;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Jobs 1, 2, 4 and 7 on SQLite and on Debian's SQLite ODBC driver.
    /// </summary>
    [Collection("Database")]
    public class SqliteDatabaseTests
    {
        /// <summary>
        /// T has an integer key, text and integer columns and a blob column, so one schema serves
        /// key lookups, Like searches, maxima and byte arrays.
        /// </summary>
        const string Schema = "create table T(id integer primary key, name text, note text, qty integer, pic blob);";

        public SqliteDatabaseTests()
        {
            DBCL.Msgmode = false;
        }

        /// <summary>
        /// Asserting the open here means a later failure points at the step under test, not at the
        /// connection.
        /// </summary>
        static DBCLACT Open(string file)
        {
            DBCLACT dbc = new DBCLACT();
            Assert.True(dbc.SqliteDbcon(file));
            return dbc;
        }

        /// <summary>
        /// Converts to long so the comparisons with 1L, 2L and 3L hold whatever numeric type the
        /// driver returns for count(*).
        /// </summary>
        static long Count(DBCLACT dbc)
        {
            return Convert.ToInt64(dbc.Fu_DATALOAD("select count(*) as n from T", "n"));
        }

        [Fact]
        public void SqliteDbcon_loads_rows_reconnects_and_Fu_DATALOAD_reads_one_field()
        {
            string file = TestDb.Make(Schema + "insert into T(id,name) values(1,'a'),(2,'b');");
            DBCLACT dbc = Open(file);
            TableLoad t = new TableLoad();
            // Autoitem fills the TableLoad from the query in query order, so row index 1 is id 2,
            // name b.
            Assert.True(t.Autoitem("select * from T order by id", "T", dbc));
            Assert.Equal(2, t.Rows.Count);
            Assert.Equal("b", t.Rows[1]["name"]);
            // ReSQLiteDbcon reopens the file from the earlier SqliteDbcon without being given the
            // path again.
            Assert.True(dbc.SQLiteClose());
            Assert.True(dbc.ReSQLiteDbcon());
            Assert.Equal("a", dbc.Fu_DATALOAD("select name from T where id=1", "name"));
            // A failing query makes Fu_DATALOAD return -1 rather than throw, so -1 serves as the
            // error result for single-field reads.
            Assert.Equal(-1, dbc.Fu_DATALOAD("select nothing from nowhere", "x"));
            dbc.SQLiteClose();
        }

        [Fact]
        public void SqliteDbcon_with_a_password_keys_the_file()
        {
            // Starts from an empty file, because SqliteDbcon fails on a missing one, as the next
            // test shows.
            string file = Path.Combine(Path.GetTempPath(), "artemis_key_" + Guid.NewGuid().ToString("N") + ".db");
            File.WriteAllBytes(file, new byte[0]);
            DBCLACT dbc = new DBCLACT();
            Assert.True(dbc.SqliteDbcon(file, "secret"));
            // The AutoLoad overload runs the schema and the insert as one list.
            Assert.True(dbc.SQLCOM(new AutoLoad { Schema, "insert into T(id,name) values(1,'a')" }));
            dbc.SQLiteClose();

            DBCLACT again = new DBCLACT();
            Assert.True(again.SqliteDbcon(file, "secret"));
            Assert.Equal(1L, Count(again));
            again.SQLiteClose();
            // Opening the keyed file without a password still succeeds, but the read fails and
            // gives -1. A wrong password also opens, and only the later write fails.
            DBCLACT plain = new DBCLACT();
            Assert.True(plain.SqliteDbcon(file));
            Assert.Equal(-1, plain.Fu_DATALOAD("select count(*) as n from T", "n"));
            plain.SQLiteClose();
            DBCLACT wrong = new DBCLACT();
            Assert.True(wrong.SqliteDbcon(file, "wrong password"));
            Assert.False(wrong.SQLCOM("insert into T(id,name) values(2,'b')"));
            wrong.SQLiteClose();
        }

        [Fact]
        public void A_missing_file_fails_with_the_message_in_ErrorList_and_on_the_console()
        {
            DBCL.Msgmode = false;
            StringWriter console = new StringWriter();
            TextWriter old = Console.Out;
            Console.SetOut(console);
            // ErrorList is static and shared, so the test compares against the count taken before
            // the call instead of an absolute number.
            int before = DBCL.ErrorList.Count;
            try
            {
                Assert.False(new DBCLACT().SqliteDbcon(Path.Combine(Path.GetTempPath(), "missing_" + Guid.NewGuid() + ".db")));
            }
            finally { Console.SetOut(old); }
            Assert.True(DBCL.ErrorList.Count > before);
            // The logged entry has a prefix, then ::, then the message, and the part after :: is
            // what was written to the console.
            string logged = DBCL.ErrorList[DBCL.ErrorList.Count - 1].ToString();
            Assert.Contains("::", logged);
            Assert.Contains(logged.Substring(logged.IndexOf("::") + 2), console.ToString());
        }

        [Fact]
        public void SQLCOM_runs_one_a_list_and_a_blob_and_rolls_a_failing_batch_back()
        {
            string file = TestDb.Make(Schema);
            DBCLACT dbc = Open(file);
            Assert.True(dbc.SQLCOM("insert into T(id,name) values(1,'a')"));
            // SQLCOM runs each statement of the AutoLoad list, so the count of 3 is the single
            // insert plus the two batch rows.
            AutoLoad batch = new AutoLoad { "insert into T(id,name) values(2,'b')", "insert into T(id,name) values(3,'c')" };
            Assert.True(dbc.SQLCOM(batch));
            Assert.Equal(3L, Count(dbc));

            byte[] blob = { 0, 1, 2, 250, 255 };
            // The blob overload binds the array to the ? placeholder, and Fu_DATALOAD returns it
            // as byte[] with every byte intact, including 250 and 255.
            Assert.True(dbc.SQLCOM("update T set pic=? where id=1", blob));
            Assert.Equal(blob, (byte[])dbc.Fu_DATALOAD("select pic from T where id=1", "pic"));

            // The second statement repeats key 1, so the batch fails and the insert of id 4 is
            // undone with it, leaving 3 rows.
            AutoLoad failing = new AutoLoad { "insert into T(id,name) values(4,'d')", "insert into T(id,name) values(1,'dup')" };
            Assert.False(dbc.SQLCOM(failing));
            Assert.Equal(3L, Count(dbc));
            dbc.SQLiteClose();
        }

        [Fact]
        public void Open_transactions_commit_or_roll_back_as_a_whole()
        {
            string file = TestDb.Make(Schema);
            DBCLACT dbc = Open(file);

            // Fu_LockData runs an insert that Fu_UnLockData then discards, so the table stays
            // empty.
            Assert.True(dbc.Fu_LockData("insert into T(id,name) values(1,'a')"));
            Assert.True(dbc.Fu_UnLockData());
            Assert.Equal(0L, Count(dbc));

            // Between Fu_OpenDataRun and Fu_CommitData, SQLCOMByOpenData takes single statements
            // or lists in one transaction, and both rows appear after the commit.
            Assert.True(dbc.Fu_OpenDataRun());
            Assert.True(dbc.SQLCOMByOpenData("insert into T(id,name) values(1,'a')"));
            Assert.True(dbc.SQLCOMByOpenData(new AutoLoad { "insert into T(id,name) values(2,'b')" }));
            Assert.True(dbc.Fu_CommitData());
            Assert.Equal(2L, Count(dbc));

            Assert.True(dbc.Fu_OpenDataRun());
            Assert.True(dbc.SQLCOMByOpenData("insert into T(id,name) values(3,'c')"));
            // A failing statement in the open transaction returns false and also takes back the
            // earlier insert of id 3, so the count stays 2.
            Assert.False(dbc.SQLCOMByOpenData("insert into T(id,name) values(1,'dup')"));
            Assert.Equal(2L, Count(dbc));
            dbc.SQLiteClose();
        }

        [Fact]
        public void AutoMidClass_on_SQLite_inserts_updates_selects_and_deletes()
        {
            string file = TestDb.Make(Schema + "insert into T(id,name,note,qty) values(1,'apple','red',3),(2,'banana','yellow',5),(3,'cherry','dark red',9);" +
                "create table N(name text); insert into N values('a');");
            DBCLACT dbc = Open(file);
            // The wrapper reads T's columns through dbc. Mode 4 matches the SQL form AutoSqlTests
            // shows for mode 4.
            AutoMidClass row = new AutoMidClass("T", 4, dbc);
            row.M_SetValue("id", 4);
            row.M_SetValue("name", "date");
            // Returns 0 when the key is new and the row is inserted, and 1 when the row exists and
            // is updated.
            Assert.Equal(0, row.M_RunInsertOrUpDate(dbc));
            row.M_SetValue("qty", 7);
            Assert.Equal(1, row.M_RunInsertOrUpDate(dbc));
            Assert.True(row.M_CheckExist(dbc));

            AutoMidClass byKey = new AutoMidClass("T", 4, dbc);
            // M_SetPkValue sets only the key, and M_CodeSelect then loads the rest of the row by
            // it.
            byKey.M_SetPkValue(4);
            Assert.True(byKey.M_CodeSelect(dbc));
            Assert.Equal(7, byKey.M_GetValue("qty"));
            // The delete text has a where on the key alone, in the same form AutoSql builds.
            Assert.Equal("Delete From T Where '1'='1'  And id=4", byKey.M_GetDeleteSql());
            Assert.True(dbc.SQLCOM(byKey.M_GetDeleteSql()));
            Assert.False(byKey.M_CheckExist(dbc));

            AutoMidClass like = new AutoMidClass("T", 4, dbc);
            // A value with % makes M_DataSelect use Like, so '%an%' matches only banana among
            // apple, banana and cherry.
            like.M_SetValue("name", "%an%");
            Assert.True(like.M_DataSelect(dbc));
            Assert.Equal(1, like.M_GetTableload().Get_Count());
            Assert.Equal("banana", like.M_GetValue("name"));

            AutoMidClass obscure = new AutoMidClass("T", 4, dbc);
            // M_DataSelectObscure searches across columns. red matches apple's note red and
            // cherry's dark red, giving 2 rows, and nan finds banana by name.
            Assert.True(obscure.M_DataSelectObscure(new[] { "red" }, dbc));
            Assert.Equal(2, obscure.M_GetTableload().Get_Count());
            Assert.True(obscure.M_DataSelectObscure(new[] { "nan" }, dbc));
            Assert.Equal("banana", obscure.M_GetValue("name"));

            AutoMidClass all = new AutoMidClass("T", 4, dbc);
            Assert.True(all.M_AllSelect(dbc));
            Assert.Equal(3, all.M_GetTableload().Get_Count());
            // The largest id is 3 because row 4 was deleted. The qty maximum under qty < 9
            // excludes cherry's 9 and leaves 5.
            Assert.Equal(3L, Convert.ToInt64(all.M_GetMaxPk(dbc)));
            Assert.Equal(5L, Convert.ToInt64(all.M_GetAnyFieldMaxBy("qty", "qty < 9", dbc)));

            AutoMidClass copy = new AutoMidClass("T", 4, dbc);
            // M_SetTableLoad accepts a table only when its column names and table name match the
            // wrapper's; a renamed column or a renamed table makes it return false.
            Assert.True(copy.M_SetTableLoad(all.M_GetTableload()));
            Assert.Equal(3, copy.M_GetTableload().Get_Count());
            TableLoad renamed = (TableLoad)all.M_GetTableload().Copy();
            renamed.Columns[1].ColumnName = "title";
            Assert.False(copy.M_SetTableLoad(renamed));
            renamed.TableName = "U";
            Assert.False(copy.M_SetTableLoad(renamed));
            // Clear leaves one empty row whose fields read DBNull, not zero rows.
            copy.Clear();
            Assert.Equal(1, copy.M_GetTableload().Get_Count());
            Assert.Equal(DBNull.Value, copy.M_GetValue("name"));

            // Index picks the current row. M_CodeSelect reloads it by its key, discarding the
            // unsaved name change.
            all.Index = 1;
            all.M_SetValue("name", "changed");
            Assert.True(all.M_CodeSelect(dbc));
            Assert.Equal("banana", all.M_GetValue("name"));
            all.Clear();
            Assert.True(all.M_SetValue("name", "new"));
            Assert.Equal("new", all.M_GetValue("name"));

            // N has no primary key, and M_RunInsertOrUpDate inserts here, taking the count from 1
            // to 2.
            AutoMidClass noKey = new AutoMidClass("N", 4, dbc);
            noKey.M_SetValue("name", "b");
            Assert.Equal(0, noKey.M_RunInsertOrUpDate(dbc));
            Assert.Equal(2L, Convert.ToInt64(dbc.Fu_DATALOAD("select count(*) as n from N", "n")));
            dbc.SQLiteClose();
        }

        [Fact]
        public void AutoMidClass_built_from_a_query_reads_its_columns()
        {
            string file = TestDb.Make(Schema + "insert into T(id,name,qty) values(1,'apple',3);");
            DBCLACT dbc = Open(file);
            // This constructor takes a query and a table name, and the wrapper's columns come from
            // the query, so only id and name exist.
            AutoMidClass row = new AutoMidClass("select id, name from T", "T", 4, dbc);
            Assert.True(row.M_AllSelect(dbc));
            Assert.Equal("apple", row.M_GetValue("name"));
            Assert.Equal(2, row.M_GetTableload().Columns.Count);
            dbc.SQLiteClose();
        }

        [Fact]
        public void OtherOdbc_runs_through_the_SQLite_ODBC_driver()
        {
            string file = TestDb.Make(Schema);
            DBCLACT dbc = new DBCLACT();
            // OtherOdbc takes a whole ODBC connection string and sets odbcmode. SQLCOM and
            // Autoitem then go through ODBC, and OdbcClose ends the connection.
            Assert.True(dbc.OtherOdbc("DRIVER={SQLite3};Database=" + file));
            Assert.True(dbc.odbcmode);
            Assert.True(dbc.SQLCOM(new AutoLoad { "insert into T(id,name) values(1,'a')", "insert into T(id,name) values(2,'b')" }));
            TableLoad t = new TableLoad();
            Assert.True(t.Autoitem("select name from T order by id", "T", dbc));
            Assert.Equal("b", t.Get_Value(1, "name"));
            Assert.True(dbc.OdbcClose());
        }
    }
}
