/*
 * Checks the exact SQL text AutoSql builds from its field, value and where lists, choosing the
 * dialect with M_Mode. Only the last test touches connections, and it expects each connect to
 * fail. Expected strings are compared whole, so spacing such as the double space before And is
 * part of what is pinned down. Dates are expected as Convert.ToString output, so they follow the
 * current culture.
 */
using System;
using Artemis;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Job 8 and the SQL dialects of jobs 5 (Oracle, mode 3) and 6 (SQL Server 0, Access 1), as text.
    /// </summary>
    public class AutoSqlTests
    {
        /// <summary>
        /// A fixed date keeps the expected strings stable; Ds is its text, which insert, update and
        /// where clauses embed in quotes or inside to_date.
        /// </summary>
        static readonly DateTime When = new DateTime(2020, 1, 2, 3, 4, 5);
        static readonly string Ds = Convert.ToString(When);

        /// <summary>
        /// Builds a three-field row for table T: an integer, a string whose apostrophe tests quote
        /// doubling, and a date.
        /// </summary>
        static AutoSql Make(int mode)
        {
            AutoSql a = new AutoSql { M_Mode = mode, M_TableName = "T" };
            a.M_FelidList.AddRange(new object[] { "id", "name", "d" });
            a.M_ValueList.AddRange(new object[] { 1, "O'Neil", When });
            return a;
        }

        [Fact]
        public void Insert_update_and_delete_text_by_mode()
        {
            // Mode 0 puts the date in plain quotes, while mode 3 wraps it in to_date with an
            // Oracle format mask; both double the apostrophe in O'Neil.
            Assert.Equal("Insert Into T(id,name,d)Values(1,'O''Neil','" + Ds + "')", Make(0).M_InsertSqlDoc());
            Assert.Equal("Insert Into T(id,name,d)Values(1,'O''Neil',to_date('" + Ds + "','YYYY/MM/DD HH24:MI:SS'))", Make(3).M_InsertSqlDoc());

            // Update and delete share the where text, which starts with '1'='1' so each where
            // field is appended as And field=value.
            AutoSql u = Make(1);
            u.M_WhereFelidList.Add("id");
            u.M_WhereValueList.Add(1);
            Assert.Equal(" Update T Set id=1,name='O''Neil',d='" + Ds + "'  Where '1'='1'  And id=1", u.M_UpdateSqlDoc());
            Assert.Equal("Delete From T Where '1'='1'  And id=1", u.M_DeleteSqlDoc());

            AutoSql o = Make(3);
            // In mode 3 a 1900-01-01 value is written as null in the Set list, while the date in
            // the where list still goes through to_date.
            o.M_ValueList[2] = new DateTime(1900, 1, 1);
            o.M_WhereFelidList.Add("d");
            o.M_WhereValueList.Add(When);
            Assert.Equal(" Update T Set id=1,name='O''Neil',d=null  Where '1'='1'  And d=to_date('" + Ds + "','YYYY/MM/DD HH24:MI:SS')", o.M_UpdateSqlDoc());
        }

        [Fact]
        public void Count_mismatch_or_no_fields_give_empty_text()
        {
            // Three fields with two values make both insert and update return empty text instead
            // of partial SQL.
            AutoSql a = Make(0);
            a.M_ValueList.RemoveAt(2);
            Assert.Equal("", a.M_InsertSqlDoc());
            Assert.Equal("", a.M_UpdateSqlDoc());
            // With no fields and no where entries, insert and delete both give empty text.
            Assert.Equal("", new AutoSql { M_TableName = "T" }.M_InsertSqlDoc());
            Assert.Equal("", new AutoSql { M_TableName = "T" }.M_DeleteSqlDoc());
        }

        [Fact]
        public void Select_text_follows_the_dialect_of_each_mode()
        {
            string where = " Where '1'='1'  And name='x'";
            // Mode 0 wraps columns in IsNull and formats dates with Convert style 120, with
            // 1900-01-01 as the null date. Mode 1 uses iif(IsNull(...)). Mode 2 uses IfNull but
            // leaves the date bare, and modes 3 and 4 select columns unwrapped. Null defaults
            // follow the value types: 0 for the integer, '' for the string.
            string[] expected =
            {
                "Select IsNull(T.id,0) As id,IsNull(RTrim(T.name),'') As name,IsNull(Convert(Char(20),T.d,120),'1900-01-01 00:00:00') As d From T " + where,
                "Select iif(IsNull(T.id),0,T.id) As id,iif(IsNull(T.name),'',T.name) As name,iif(IsNull(T.d),'',T.d) As d From T " + where,
                "Select IfNull(T.id,0) As id,IfNull(T.name,'') As name, T.d  As d From T " + where,
                "Select  T.id As id, T.name As name, T.d As d From T " + where,
                "Select  T.id As id, T.name As name, T.d As d From T " + where,
            };
            for (int mode = 0; mode <= 4; mode++)
            {
                AutoSql a = Make(mode);
                a.M_WhereFelidList.Add("name");
                a.M_WhereValueList.Add("x");
                Assert.Equal(expected[mode], a.M_SelectSqlDoc());
            }
        }

        [Fact]
        public void Where_uses_equals_or_Like_by_the_percent_signs()
        {
            // A value containing a percent sign gives Like, and one without gives =.
            AutoSql a = new AutoSql { M_Mode = 4, M_TableName = "T" };
            a.M_WhereFelidList.AddRange(new object[] { "a", "b", "c" });
            a.M_WhereValueList.AddRange(new object[] { "x", "x%", "%x%" });
            Assert.Equal("Delete From T Where '1'='1'  And a='x' And b Like 'x%' And c Like '%x%'", a.M_DeleteSqlDoc());
            a.M_WhereFelidList.RemoveAt(2);
            a.M_WhereValueList.RemoveAt(2);
            // M_ObWhrere builds a different clause: it ORs Like '%value%' tests inside one pair of
            // parentheses. Here both x and x% become '%x%', and no where fields gives empty text.
            Assert.Equal(" And (a Like '%x%' Or b Like '%x%')", a.M_ObWhrere());
            Assert.Equal("", new AutoSql { M_TableName = "T" }.M_ObWhrere());

            // A byte array in the where list becomes a ? placeholder rather than a literal, and
            // the next field follows as usual.
            AutoSql blob = new AutoSql { M_Mode = 4, M_TableName = "T" };
            blob.M_WhereFelidList.AddRange(new object[] { "pic", "a" });
            blob.M_WhereValueList.AddRange(new object[] { new byte[] { 1, 2 }, "x" });
            Assert.Equal("Delete From T Where '1'='1'  And pic=? And a='x'", blob.M_DeleteSqlDoc());
        }

        [Fact]
        public void Format_mode_breaks_lines()
        {
            AutoSql a = new AutoSql { M_Mode = 4, M_TableName = "T" };
            a.M_FelidList.AddRange(new object[] { "id", "name" });
            a.M_ValueList.AddRange(new object[] { 1, "x" });
            // Format mode adds CRLF after each opening parenthesis and comma and at the end, and
            // M_SetNoFromatMode returns to one line.
            a.M_SetFromatMode();
            Assert.Equal("Insert Into T(\r\nid,\r\nname)Values(\r\n1,\r\n'x')\r\n", a.M_InsertSqlDoc());
            a.M_SetNoFromatMode();
            Assert.Equal("Insert Into T(id,name)Values(1,'x')", a.M_InsertSqlDoc());
        }

        [Fact]
        public void Oracle_and_OLE_DB_connects_return_false_where_no_provider_exists()
        {
            // With Msgmode false, a failed connect logs its message to ErrorList and the console,
            // as DatabaseTests checks.
            DBCL.Msgmode = false;
            DBCLACT dbc = new DBCLACT();
            // Each connect returns false instead of throwing when no provider exists, and a failed
            // OracleCon leaves oraclemode false.
            Assert.False(dbc.OracleCon("127.0.0.1/XE", "scott", "tiger"));
            Assert.False(dbc.oraclemode);
            Assert.False(dbc.AccessDbcon("/tmp/none.mdb"));
            Assert.False(dbc.SqlServerCon("127.0.0.1", "db", "sa", "pw"));
            Assert.False(dbc.OtherOleDB("Provider=SQLOLEDB;Data Source=127.0.0.1"));
        }
    }
}
