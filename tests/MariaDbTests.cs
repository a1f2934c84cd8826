/*
 * Runs DBCLACT and the static DBCL facade against a local MariaDB over ODBC: connecting,
 * reconnecting, reading the server clock, connecting from a config file, failed logins,
 * transactions, blobs, and AutoMidClass row access. Open connects with fixed credentials and
 * recreates the named table, so each test works on its own empty table. Count reads a single
 * scalar through Fu_DATALOAD. The class is in the "Database" collection, which xUnit runs
 * serially, so its tests do not overlap with other classes in that collection that share DBCL's
 * static state.
 */
using System;
using System.IO;
using Artemis;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Jobs 2, 3 and 7 on MariaDB (127.0.0.1:3306, database and user "artemis") over ODBC,
    /// started by tests/run.sh.
    /// </summary>
    [Collection("Database")]
    public class MariaDbTests
    {
        public MariaDbTests()
        {
            // Msgmode is set false before any call, because these tests expect failures as false
            // returns and ErrorList entries.
            DBCL.Msgmode = false;
        }

        /// <summary>
        /// Sends the drop and the create as one SQLCOM batch, so a rerun starts from an empty table
        /// even if an earlier run left rows behind.
        /// </summary>
        static DBCLACT Open(string table)
        {
            DBCLACT dbc = new DBCLACT();
            Assert.True(dbc.MySqlDbCon("127.0.0.1", "artemis", "artemis", "artemis", "3.5.1"));
            Assert.True(dbc.SQLCOM(new AutoLoad { "drop table if exists " + table,
                "create table " + table + "(id int primary key, name varchar(20), note varchar(20), qty int, pic blob) engine=InnoDB" }));
            return dbc;
        }

        /// <summary>
        /// count(*) comes back as a driver-dependent numeric type, so it is converted to long
        /// before comparing.
        /// </summary>
        static long Count(DBCLACT dbc, string table)
        {
            return Convert.ToInt64(dbc.Fu_DATALOAD("select count(*) as n from " + table, "n"));
        }

        [Fact]
        public void MySqlDbCon_reconnects_reads_the_server_clock_and_closes()
        {
            DBCLACT dbc = Open("M1");
            Assert.True(dbc.odbcmode);
            DateTime server = dbc.GetServerDataTime();
            // The client-side clock read and a direct now() query must agree within five seconds.
            Assert.Equal(Convert.ToDateTime(dbc.Fu_DATALOAD("select now() as d", "d")), server, TimeSpan.FromSeconds(5));
            Assert.True(dbc.OdbcClose());
            // ReOdbcDbcon takes no arguments and reconnects with the details from the earlier
            // MySqlDbCon, after which queries work again.
            Assert.True(dbc.ReOdbcDbcon());
            Assert.Equal(0L, Count(dbc, "M1"));
            Assert.True(dbc.OdbcClose());
        }

        [Fact]
        public void DBCL_mysqlDbcon_reads_its_config_file()
        {
            string config = Path.GetTempFileName();
            // Each line is a bracketed key followed directly by its value. mysqlDbcon reads these
            // lines and connects DBCL.MainDBCL, which the static SQLCOM and FU_Dbloads then use.
            File.WriteAllLines(config, new[] { "[server]127.0.0.1", "[database]artemis", "[user]artemis", "[password]artemis" });
            DBCL.mysqlDbcon(config);
            Assert.True(DBCL.MainDBCL.odbcmode);
            Assert.True(DBCL.SQLCOM(new AutoLoad { "drop table if exists M2", "create table M2(id int primary key, name varchar(20))" }));
            Assert.True(DBCL.SQLCOM("insert into M2 values(1,'a')"));
            Assert.Equal("a", DBCL.FU_Dbloads("select name from M2 where id=1", "name"));
            Assert.True(DBCL.DbClose());
        }

        [Fact]
        public void A_wrong_password_fails_with_the_message_in_ErrorList()
        {
            // ErrorList is static and shared, so its length is recorded first. Growth then proves
            // this call added an entry, and the newest entry mentions the user name.
            int before = DBCL.ErrorList.Count;
            Assert.False(new DBCLACT().MySqlDbCon("127.0.0.1", "artemis", "artemis", "wrong", "3.5.1"));
            Assert.Contains("artemis", DBCL.ErrorList[DBCL.ErrorList.Count - 1].ToString());
            Assert.True(DBCL.ErrorList.Count > before);
        }

        [Fact]
        public void Transactions_and_blobs_on_MariaDB()
        {
            DBCLACT dbc = Open("M3");
            byte[] blob = { 0, 1, 2, 250, 255 };
            // The byte array binds to the ? placeholder. Bytes 0 and 255 read back unchanged, so
            // the data is stored as binary.
            Assert.True(dbc.SQLCOM("insert into M3(id,name,pic) values(1,'a',?)", blob));
            Assert.Equal(blob, (byte[])dbc.Fu_DATALOAD("select pic from M3 where id=1", "pic"));

            // The second statement duplicates key 1, and the whole batch fails with the count
            // still 1. A batch is therefore rolled back together, including the insert of id 2.
            Assert.False(dbc.SQLCOM(new AutoLoad { "insert into M3(id,name) values(2,'b')", "insert into M3(id,name) values(1,'dup')" }));
            Assert.Equal(1L, Count(dbc, "M3"));

            // Fu_LockData runs the statement inside an open transaction, and Fu_UnLockData ends it
            // without committing, so id 2 is not kept.
            Assert.True(dbc.Fu_LockData("insert into M3(id,name) values(2,'b')"));
            Assert.True(dbc.Fu_UnLockData());
            Assert.Equal(1L, Count(dbc, "M3"));

            // The explicit sequence is Fu_OpenDataRun, then SQLCOMByOpenData, then Fu_CommitData.
            // Only the commit makes row 2 visible.
            Assert.True(dbc.Fu_OpenDataRun());
            Assert.True(dbc.SQLCOMByOpenData("insert into M3(id,name) values(2,'b')"));
            Assert.True(dbc.Fu_CommitData());
            Assert.Equal(2L, Count(dbc, "M3"));

            Assert.True(dbc.Fu_OpenDataRun());
            Assert.True(dbc.SQLCOMByOpenData("insert into M3(id,name) values(3,'c')"));
            // A failing statement inside the open transaction also discards the earlier insert of
            // id 3, so the count stays at 2.
            Assert.False(dbc.SQLCOMByOpenData("insert into M3(id,name) values(1,'dup')"));
            Assert.Equal(2L, Count(dbc, "M3"));

            byte[] other = { 9, 8 };
            // With true and a parallel list, each statement gets the parameter at the same
            // position. Here both rows receive the same two bytes.
            Assert.True(dbc.SQLCOM(new AutoLoad { "update M3 set pic=? where id=2", "update M3 set pic=? where id=1" }, true, new AutoLoad { other, other }));
            Assert.Equal(other, (byte[])dbc.Fu_DATALOAD("select pic from M3 where id=1", "pic"));
            Assert.True(dbc.Fu_OpenDataRun());
            Assert.True(dbc.SQLCOMByOpenData("insert into M3(id,name,pic) values(3,'c',?)", blob));
            Assert.True(dbc.SQLCOMByOpenData("insert into M3(id,name,pic) values(4,'d',?)", other));
            Assert.True(dbc.Fu_CommitData());
            Assert.Equal(blob, (byte[])dbc.Fu_DATALOAD("select pic from M3 where id=3", "pic"));
            dbc.OdbcClose();
            // Once the connection is closed, the transaction calls return false rather than
            // reconnecting.
            Assert.False(dbc.Fu_LockData("insert into M3(id,name) values(5,'e')"));
            Assert.False(dbc.Fu_OpenDataRun());
        }

        [Fact]
        public void AutoMidClass_on_MariaDB_in_mode_2()
        {
            DBCLACT dbc = Open("M4");
            Assert.True(dbc.SQLCOM("insert into M4(id,name,note,qty) values(1,'apple','red',3),(2,'banana','yellow',5)"));
            // AutoMidClass takes its columns from the named table on the given connection and uses
            // the same 0-insert, 1-update return as the typed wrappers.
            AutoMidClass row = new AutoMidClass("M4", 2, dbc);
            row.M_SetValue("id", 3);
            row.M_SetValue("name", "cherry");
            Assert.Equal(0, row.M_RunInsertOrUpDate(dbc));
            row.M_SetValue("note", "dark red");
            Assert.Equal(1, row.M_RunInsertOrUpDate(dbc));

            AutoMidClass like = new AutoMidClass("M4", 2, dbc);
            like.M_SetValue("name", "ban%");
            Assert.True(like.M_DataSelect(dbc));
            Assert.Equal("yellow", like.M_GetValue("note"));

            AutoMidClass obscure = new AutoMidClass("M4", 2, dbc);
            // The fragment "red" matches apple's note "red" and cherry's "dark red", giving 2
            // rows. M_GetMaxPk returns 3 because of the cherry row added above.
            Assert.True(obscure.M_DataSelectObscure(new[] { "red" }, dbc));
            Assert.Equal(2, obscure.M_GetTableload().Get_Count());
            Assert.Equal(3, Convert.ToInt32(obscure.M_GetMaxPk(dbc)));
            dbc.OdbcClose();
        }
    }
}
