using Artemis;
using Xunit;

namespace Tests
{
    public class SqliteTests
    {
        [Fact]
        public void SqliteDbcon_then_Autoitem_fills_rows()
        {
            string file = TestDb.Make("create table T(id integer primary key, name text); insert into T values(1,'a'),(2,'b');");
            DBCLACT dbc = new DBCLACT();
            Assert.True(dbc.SqliteDbcon(file));
            TableLoad t = new TableLoad();
            Assert.True(t.Autoitem("select * from T order by id", "T", dbc));
            Assert.Equal(2, t.Rows.Count);
            Assert.Equal("b", t.Rows[1]["name"]);
            Assert.True(dbc.SQLiteClose());
        }
    }
}
