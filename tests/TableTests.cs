/*
 * Exercises the in-memory containers: TableLoad, a DataTable with loading, searching, summing,
 * comparing, XML and JSON, and display columns; DbLOAD, a set of named tables with similar calls
 * keyed by table name; AutoLoad, a list with file, search and grouping helpers; and VAS parsing
 * and formatting. Fruits builds the shared three-row fixture from separator-delimited lines.
 * TextFile and Columns make temporary input files and column-name lists. One test reads a small
 * SQLite file made by TestDb; the rest need no external service.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using Artemis;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Jobs 9 to 14: text files into tables, table work, XML and JSON, view columns, AutoLoad, DbLOAD.
    /// </summary>
    public class TableTests
    {
        public TableTests()
        {
            DBCL.Msgmode = false;
        }

        /// <summary>
        /// Writes the lines to a new temporary file and returns its path. The caller does not
        /// delete the file.
        /// </summary>
        static string TextFile(params string[] lines)
        {
            string file = Path.GetTempFileName();
            File.WriteAllLines(file, lines);
            return file;
        }

        /// <summary>
        /// The column names go in an AutoLoad because the Autoitem loaders take their header from
        /// one.
        /// </summary>
        static AutoLoad Columns(params string[] names)
        {
            AutoLoad a = new AutoLoad();
            a.AddRange(names);
            return a;
        }

        /// <summary>
        /// The two numbers are the first and last line index, inclusive, and 0 as the last means
        /// the end; 0,0 loads every line. The result is apple/A/3, banana/B/5 and cherry/A/9, with
        /// every value stored as a string.
        /// </summary>
        static TableLoad Fruits()
        {
            TableLoad t = new TableLoad();
            t.Autoitem(new AutoLoad { "apple;A;3", "banana;B;5", "cherry;A;9" }, Columns("name", "type", "qty"), "T", 0, 0, ";");
            return t;
        }

        [Fact]
        public void Delimited_text_loads_into_TableLoad_and_DbLOAD_with_the_given_separator()
        {
            string file = TextFile("1;x;2", "3;y;4", "5;z;6");
            TableLoad t = new TableLoad();
            Assert.True(t.Autoitem(file, Columns("a", "b", "c"), "T", ";"));
            Assert.Equal(3, t.Get_Count());
            Assert.Equal("x", t.Get_Value(0, "b"));
            Assert.Equal("6", t.Get_Value(2, "c"));

            TableLoad range = new TableLoad();
            // Range 1 to 2 takes the second and third lines, and the third field is dropped
            // because only two columns are given. A start of 5 lies past the three lines, so the
            // load fails.
            Assert.True(range.Autoitem(file, Encoding.UTF8, Columns("a", "b"), "T", 1, 2, ";"));
            Assert.Equal("3", range.Get_Value(0, "a"));
            Assert.Equal("z", range.Get_Value(1, "b"));
            Assert.False(range.Autoitem(file, Encoding.UTF8, Columns("a"), "T", 5, 0, ";"));
            // Reloading replaces the columns and the rows. Range 0 to 1 leaves two rows of two
            // fields, and the last is {"3","y"}.
            Assert.True(t.Autoitem(file, Encoding.UTF8, Columns("a", "b"), "T", 0, 1, ";"));
            Assert.Equal(new object[] { "3", "y" }, t.Rows[t.Get_Count() - 1].ItemArray);
            Assert.Equal(2, t.Get_Count());

            DbLOAD d = new DbLOAD();
            Assert.True(d.Autoitem(file, Columns("a", "b", "c"), "T", ";"));
            Assert.Equal(3, d.Get_Count("T"));
            Assert.Equal("y", d.Get_Value("T", 1, "b"));
            // Loading "T" again replaces that table. Range 2 to the end keeps only "5;z;6", and
            // Get_Value without a row index reads row 0.
            Assert.True(d.Autoitem(file, Encoding.UTF8, Columns("a", "b", "c"), "T", 2, 0, ";"));
            Assert.Equal("5", d.Get_Value("T", "a"));
            Assert.True(d.Autoitem(file, Encoding.UTF8, Columns("a", "b", "c"), "T", 0, 1, ";"));
            Assert.Equal(2, d.Get_Count("T"));
        }

        [Fact]
        public void Lines_shorter_or_longer_than_the_header_and_lines_without_fields()
        {
            TableLoad t = new TableLoad();
            // "::" does not occur in the first line, so the whole line lands in column a.
            Assert.True(t.Autoitem(new AutoLoad { "1,2,3,4,5", "6", "" }, Columns("a", "b", "c"), "T", 0, 0, "::"));
            Assert.Equal("1,2,3,4,5", t.Get_Value(0, "a"));
            t = new TableLoad();
            // Extra fields are dropped ("4" is lost), and missing trailing fields stay DBNull, as
            // in row 1 column c.
            Assert.True(t.Autoitem(new AutoLoad { "1::2::3::4", "5::6" }, Columns("a", "b", "c"), "T", 0, 0, "::"));
            Assert.Equal("3", t.Get_Value(0, "c"));
            Assert.Equal("6", t.Get_Value(1, "b"));
            Assert.Equal(DBNull.Value, t.Rows[1]["c"]);
        }

        [Fact]
        public void Find_order_group_sum_max_and_set()
        {
            TableLoad t = Fruits();
            // Set_DataFind takes a filter and an optional sort and returns a new table. A filter
            // on an unknown column returns null instead of throwing.
            TableLoad found = t.Set_DataFind("type = 'A'", "qty desc");
            Assert.Equal(2, found.Get_Count());
            Assert.Equal("cherry", found.Get_Value(0, "name"));
            Assert.Equal("apple", t.OrderBy("name desc").Get_Value(2, "name"));
            Assert.Null(t.Set_DataFind("nosuch = 1"));

            // Splits the rows into one table per distinct value of the column, named after that
            // value. Values containing an apostrophe, a comma, a percent sign or Japanese text
            // still group with the right counts.
            DbLOAD groups = t.Set_DataFindToDbLoad("type");
            Assert.Equal(2, groups.Tables.Count);
            Assert.Equal(2, groups.Get_Count("A"));
            Assert.Equal("banana", groups.Get_Value("B", "name"));
            TableLoad quoted = new TableLoad();
            quoted.Autoitem(new AutoLoad { "Men's", "Men's", "婦人", "1,2", "1,2", "50%" }, Columns("dept"), "Q", 0, 0, ";");
            DbLOAD depts = quoted.Set_DataFindToDbLoad("dept");
            Assert.Equal(2, depts.Get_Count("Men's"));
            Assert.Equal(2, depts.Get_Count("1,2"));
            Assert.Equal(1, depts.Get_Count("50%"));

            // 3+5+9 gives 17, and Find_Max by column index 2 gives 9. Once banana's qty is "x",
            // Find_Sum returns 0 for the whole column rather than skipping that row.
            Assert.Equal(17d, t.Find_Sum("qty"));
            Assert.Equal(9d, t.Find_Max(2));
            Assert.True(t.Set_Value(1, "qty", "x"));
            Assert.Equal(0d, t.Find_Sum("qty"));
            // Row 7 does not exist, so Set_Value returns false. Get_Value on an unknown column
            // gives null.
            Assert.False(t.Set_Value(7, "qty", "1"));
            Assert.Null(t.Get_Value(0, "nosuch"));
        }

        [Fact]
        public void DataCompare_gives_the_code_of_the_first_difference()
        {
            // Each changed copy isolates one difference. Table name gives 701, column count 702, a
            // column name 703, a removed row 704, b.Add() 705, and a changed cell value 706. An
            // identical copy gives "OK".
            TableLoad a = Fruits();
            Assert.Equal("OK", a.DataCompare(Fruits()));
            TableLoad b = Fruits(); b.TableName = "U";
            Assert.Equal("701", a.DataCompare(b));
            b = Fruits(); b.Columns.Add("more");
            Assert.Equal("702", a.DataCompare(b));
            b = Fruits(); b.Columns[2].ColumnName = "amount";
            Assert.Equal("703", a.DataCompare(b));
            b = Fruits(); b.Rows.RemoveAt(2);
            Assert.Equal("704", a.DataCompare(b));
            b = Fruits(); b.Add();
            Assert.Equal("705", a.DataCompare(b));
            b = Fruits(); b.Set_Value(2, "qty", "10");
            Assert.Equal("706", a.DataCompare(b));
        }

        [Fact]
        public void Copying_rows_between_tables()
        {
            TableLoad other = new TableLoad();
            other.Columns.Add("name");
            other.Columns.Add("colour");
            // M_SetOtherTabLoad copies rows into the target's existing columns by matching name.
            // colour has no source and stays DBNull, and a target sharing no column with the
            // source returns false.
            Assert.True(other.M_SetOtherTabLoad(Fruits()));
            Assert.Equal(3, other.Get_Count());
            Assert.Equal("banana", other.Get_Value(1, "name"));
            Assert.Equal(DBNull.Value, other.Rows[1]["colour"]);
            TableLoad none = new TableLoad();
            none.Columns.Add("x");
            Assert.False(none.M_SetOtherTabLoad(Fruits()));

            TableLoad copy = new TableLoad();
            // M_SetTabLoad on an empty table creates the source's columns as well as copying its
            // rows.
            Assert.True(copy.M_SetTabLoad(Fruits()));
            Assert.Equal(3, copy.Columns.Count);
            Assert.Equal("9", copy.Get_Value(2, "qty"));
        }

        [Fact]
        public void Xml_and_json_round_trips()
        {
            TableLoad t = Fruits();
            string xml = t.Get_StrXml();
            // Each row becomes an element named after the table, with one attribute per column,
            // under a TableLoad root.
            Assert.StartsWith("<TableLoad><T name=\"apple\" type=\"A\" qty=\"3\" />", xml);
            string file = TextFile(xml);
            TableLoad fromFile = new TableLoad();
            Assert.True(fromFile.ReadXmlFile(file));
            Assert.Equal("cherry", fromFile.Get_Value(2, "name"));
            Assert.False(new TableLoad().ReadXmlFile(file + ".none"));

            DataSet ds = new DataSet("D");
            ds.Tables.Add(Fruits());
            StringWriter sw = new StringWriter();
            ds.WriteXml(sw, XmlWriteMode.WriteSchema);
            TableLoad fromStr = new TableLoad();
            // Set_XmlStr accepts both DataSet XML with an inline schema and the attribute form
            // made by Get_StrXml, and returns false on malformed text.
            Assert.True(fromStr.Set_XmlStr(sw.ToString()));
            Assert.Equal("5", fromStr.Get_Value(1, "qty"));
            Assert.False(fromStr.Set_XmlStr("<not xml"));
            Assert.True(fromStr.Set_XmlStr(xml));
            Assert.Equal(3, fromStr.Get_Count());
            Assert.Equal("9", fromStr.Get_Value(2, "qty"));

            string json = t.Get_StrJson();
            // The output has unquoted keys, single-quoted values and one row per line, so it is
            // not strict JSON.
            Assert.Equal("{T:[\n{ name: 'apple',type: 'A',qty: '3' },\n{ name: 'banana',type: 'B',qty: '5' },\n{ name: 'cherry',type: 'A',qty: '9' }\n]}\n", json);
            TableLoad fromJson = new TableLoad();
            // ReadJosnStr takes strict JSON whose single key names the table. Rows need not carry
            // every column, and a missing colon makes it return false.
            Assert.True(fromJson.ReadJosnStr("{\"T\":[{\"name\":\"apple\",\"qty\":\"3\"},{\"name\":\"banana\",\"qty\":\"5\"}]}"));
            Assert.Equal("T", fromJson.TableName);
            Assert.Equal(2, fromJson.Get_Count());
            Assert.Equal("5", fromJson.Get_Value(1, "qty"));
            Assert.False(new TableLoad().ReadJosnStr("{\"T\":[{\"name\" \"a\"}]}"));
        }

        [Fact]
        public void View_columns_and_value_parsing()
        {
            TableLoad t = new TableLoad();
            t.Columns.Add("d");
            t.Columns.Add("n");
            t.Columns.Add("flag");
            t.Rows.Add("2020-01-02", "1234.5", "1");
            t.Rows.Add("", "", "0");
            t.AddDateSetFormat("d", "yyyy/MM/dd");
            t.AddNumberSetFormat("n", "#,##0.00");
            t.AddTableViewFun("flag", "1:Yes,0:No");
            // Each call adds a column named after the source plus "_View". An empty date gives "",
            // and AddTableViewFun maps codes using "code:text" pairs separated by commas.
            Assert.Equal("2020/01/02", t.Get_Value(0, "d_View"));
            Assert.Equal("", t.Get_Value(1, "d_View"));
            Assert.Equal("1,234.50", t.Get_Value(0, "n_View"));
            Assert.Equal("No", t.Get_Value(1, "flag_View"));

            VAS v = new VAS();
            DataTable dt = new DataTable();
            dt.Columns.Add("d");
            dt.Columns.Add("n");
            dt.Columns.Add("flag");
            dt.Rows.Add("2020-01-02", "1234.5", "1");
            v.AddDateSetFormat(dt, "d", "dd.MM.yyyy");
            v.AddNumberSetFormat(dt, "n", "0");
            // The format "0" rounds 1234.5 to 1235. With a pair that has no colon, flag_View stays
            // DBNull even for code 1, which is listed.
            v.AddTableViewFun(dt, "flag", "1:On,bad");
            Assert.Equal("02.01.2020", dt.Rows[0]["d_View"]);
            Assert.Equal("1235", dt.Rows[0]["n_View"]);
            Assert.Equal(DBNull.Value, dt.Rows[0]["flag_View"]);
            DataTable codes = new DataTable();
            codes.Columns.Add("flag", typeof(int));
            codes.Rows.Add(1);
            // Integer code columns map as well. Here 1 is shown as On and 0 as No.
            v.AddTableViewFun(codes, "flag", "1:On,0:Off");
            Assert.Equal("On", codes.Rows[0]["flag_View"]);
            TableLoad tcodes = new TableLoad();
            tcodes.Columns.Add("flag", typeof(int));
            tcodes.Rows.Add(0);
            tcodes.AddTableViewFun("flag", "1:Yes,0:No");
            Assert.Equal("No", tcodes.Get_Value(0, "flag_View"));

            // An empty format gives yyyy/MM/dd. Unparsable text gives "", and an empty date gives
            // null.
            Assert.Equal("2020/01/02", v.GetDateTimeString("2020-01-02", ""));
            Assert.Equal("", v.GetDateTimeString("not a date", ""));
            Assert.Null(v.GetDateTimeData(""));
            // The second and third numbers bound the result, so "1,500" is capped at 1000 and -3
            // is raised to 5. With true, "abc" gives null.
            Assert.Equal(1000, v.GetIntData("1,500", 1000, 0, false));
            Assert.Equal(5, v.GetIntData("-3", 10, 5, false));
            Assert.Null(v.GetIntData("abc", 10, 0, true));
            Assert.Equal(0, v.GetNumBerData("abc", 10, 0));
            Assert.Equal(2.5m, v.GetDecimalData("2.5", 10, 0, false));
            // The text "2.5" and the number 2.5 both give 2, while GetDecimalData keeps 2.5.
            Assert.Equal(2, v.GetIntData("2.5", 10, 0, false));
            Assert.Equal(2, v.GetIntData(2.5, 10, 0, false));
        }

        [Fact]
        public void AutoLoad_files_searches_groups_and_tables()
        {
            string file = Path.GetTempFileName();
            AutoLoad lines = new AutoLoad { "日本語", "abc" };
            // FileOut and FileAppend write with the named encoding, and FileAutoitem reads the
            // lines back, so the Japanese line survives the round trip. A path under an existing
            // file cannot be created, so FileOut returns false.
            Assert.True(lines.FileOut(file, "shift_jis"));
            Assert.True(new AutoLoad { "abd" }.FileAppend(file, "shift_jis"));
            AutoLoad back = new AutoLoad();
            back.FileAutoitem(file, "shift_jis");
            Assert.Equal(new object[] { "日本語", "abc", "abd" }, back.ToArray());
            // Substring search: the first match is index 1, the last is 2, IndexOfBySubGroup
            // returns all matches, and no match gives -1 or an empty array.
            Assert.Equal(1, back.IndexOfBySub("ab"));
            Assert.Equal(2, back.LastIndexOfBySub("ab"));
            Assert.Equal(new[] { 1, 2 }, back.IndexOfBySubGroup("ab"));
            Assert.Empty(back.IndexOfBySubGroup("zz"));
            Assert.Equal(-1, back.IndexOfBySub("zz"));
            Assert.False(lines.FileOut(Path.Combine(file, "no", "dir")));

            AutoLoad keys = new AutoLoad();
            Assert.True(keys.GroupAutoitem(new object[] { "a", "b", "c" }));
            // Pairs the keys with the second list using "=". The key without a partner, "c", stays
            // bare, and passing true reverses the output order.
            Assert.True(keys.InOtherGroup(new AutoLoad { "1", "2" }, "="));
            Assert.Equal(new[] { "c", "b=2", "a=1" }, keys.GroupOutString(true));
            AutoLoad nums = new AutoLoad { 1, 2, 3 };
            Assert.Equal(new[] { 1, 2, 3 }, nums.GroupOutint(false));
            Assert.Equal(new[] { 3, 2, 1 }, nums.GroupOutint(true));

            AutoLoad fromTable = new AutoLoad();
            // LoadMainTable fails until SetMainTable has given it a table, then it loads the
            // column's values in row order.
            Assert.False(fromTable.LoadMainTable("name"));
            Assert.True(fromTable.SetMainTable(Fruits()));
            Assert.True(fromTable.LoadMainTable("name"));
            Assert.Equal(new object[] { "apple", "banana", "cherry" }, fromTable.ToArray());

            TableLoad t = Fruits();
            t.Set_Value(0, "name", "a,b ");
            AutoLoad csv = new AutoLoad();
            Assert.True(csv.LoadByTableLoad(t));
            // Fields are joined with commas, so the comma inside "a,b " becomes "." and the
            // trailing space is trimmed. LoadByDblaod uses the separator it is given.
            Assert.Equal("a.b,A,3", csv[0]);
            DbLOAD d = new DbLOAD();
            d.Tables.Add(Fruits());
            AutoLoad tsv = new AutoLoad();
            Assert.True(tsv.LoadByDblaod(d, "T", "\t"));
            Assert.Equal("cherry\tA\t9", tsv[2]);
        }

        [Fact]
        public void AutoLoad_and_DbLOAD_from_a_query()
        {
            string file = TestDb.Make("create table T(id integer primary key, name text, qty integer); insert into T values(1,'a',3),(2,'b',5);");
            DBCLACT dbc = new DBCLACT();
            Assert.True(dbc.SqliteDbcon(file));
            AutoLoad names = new AutoLoad();
            // Fills the list from one column of the query, and returns false when the query
            // returns no rows.
            Assert.True(names.Autoitem("select name from T order by id", "name", dbc));
            Assert.Equal(new object[] { "a", "b" }, names.ToArray());
            Assert.False(new AutoLoad().Autoitem("select name from T where id > 9", "name", dbc));

            DbLOAD d = new DbLOAD();
            Assert.True(d.Autoitem("select * from T", "T", dbc));
            // Loading into "T" again replaces the table, leaving only the id 2 row. A query on a
            // missing table returns false.
            Assert.True(d.Autoitem("select * from T where id = 2", "T", dbc));
            Assert.Equal(1, d.Get_Count("T"));
            Assert.False(d.Autoitem("select * from Nowhere", "N", dbc));
            dbc.SQLiteClose();
        }

        [Fact]
        public void DbLOAD_tables_rows_copies_and_compare()
        {
            DbLOAD d = new DbLOAD();
            // Get_Count returns -1 for a table that does not exist. Autoitem with columns creates
            // the table with one blank row, and repeating it still leaves one row.
            Assert.Equal(-1, d.Get_Count("T"));
            Assert.True(d.Autoitem(Columns("name", "qty"), "T"));
            Assert.True(d.Autoitem(Columns("name", "qty"), "T"));
            Assert.Equal(1, d.Get_Count("T"));
            // Without a row index Set_Value writes row 0, and a number picks the column by
            // position, so 1 is qty.
            Assert.True(d.Set_Value("T", "name", "b"));
            Assert.True(d.Set_Value("T", 0, 1, "5"));
            Assert.True(d.Add("T"));
            Assert.True(d.Set_Value("T", 1, "name", "a"));
            Assert.True(d.Set_Value("T", 1, "qty", "7"));
            Assert.False(d.Add("U"));
            Assert.False(d.Set_Value("T", 9, "name", "x"));

            // The qty values 5 and 7 give a sum of 12 and a maximum of 7. The Copy methods return
            // new tables, and an unknown filter column gives null.
            Assert.Equal(12d, d.Find_Sum("T", "qty"));
            Assert.Equal(7d, d.Find_Max("T", "qty"));
            Assert.Equal("a", d.OrderByCopy("T", "name").Get_Value(0, "name"));
            Assert.Equal("b", d.Set_DataFindCopy("T", "qty < 6").Get_Value(0, "name"));
            Assert.Null(d.Set_DataFindCopy("T", "nosuch = 1"));

            DbLOAD e = new DbLOAD();
            e.Autoitem(Columns("name", "qty"), "T");
            // e holds one blank row against d's two rows, so the result is 704. After Add the row
            // counts match and the values differ, so the result is 706.
            Assert.Equal("704", d.DataCompare(e));
            e.Add("T");
            Assert.Equal("706", d.DataCompare(e));
            Assert.Equal("OK", d.DataCompare(d));
        }
    }
}
