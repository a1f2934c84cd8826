/*
 * Exercises the static DBCL helpers, FileWatcher, regedit and Function_Class, mostly without a
 * database. The expected values are worked examples of each helper's rule for padding, splitting,
 * rounding, character classes, dates and hashing. Two tests replace DBCL.MainDBCL with a fresh
 * SQLite connection before calls made through it. The class shares the Database collection with
 * SqliteDatabaseTests so that no two tests change MainDBCL, Msgmode or ErrorList at once.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Threading;
using Artemis;
using Fenmenex.FC;
using Xunit;

namespace Tests
{
    /// <summary>
    /// A row wrapper of the tests' own, for Function_Class.CreateDC.
    /// </summary>
    public class Fruit_Class : AutoMidClass
    {
        /// <summary>
        /// Passes only mode 4 to the base constructor; the tests check just its type as CreateDC
        /// returns it.
        /// </summary>
        public Fruit_Class() : base(4)
        {
        }
    }

    /// <summary>
    /// Jobs 15 (DBCL helpers), 17 (FileWatcher), 20 (regedit) and 22 (Function_Class).
    /// </summary>
    [Collection("Database")]
    public class HelperTests
    {
        public HelperTests()
        {
            // Each test starts with Msgmode false; the log test sets it true and restores it in
            // finally.
            DBCL.Msgmode = false;
        }

        [Fact]
        public void String_helpers()
        {
            // Fu_Stra splits on a separator of any length and keeps empty pieces, including a
            // trailing one. Text without the separator gives an empty array rather than one
            // element.
            Assert.Equal(new[] { "a", "", "b" }, DBCL.Fu_Stra("a,,b", ","));
            Assert.Equal(new[] { "a", "b", "" }, DBCL.Fu_Stra("a::b::", "::"));
            Assert.Empty(DBCL.Fu_Stra("ab", "::"));
            // FU_CodeL pads on the left with zeros to the width, and FU_CodeR pads on the right
            // with the given character. Fu_AUTOADD adds one and pads, so 0099 becomes 0100 and 9
            // becomes 010.
            Assert.Equal("007", DBCL.FU_CodeL("7", 3));
            Assert.Equal("7**", DBCL.FU_CodeR("7", "*", 3));
            Assert.Equal("0100", DBCL.Fu_AUTOADD("0099", 4));
            Assert.Equal("010", DBCL.Fu_AUTOADD(9, 3));
            // Fu_All2String maps null to empty text and trims only trailing spaces, and Fu_NoChr
            // drops CR, LF, tab and backspace.
            Assert.Equal("", DBCL.Fu_All2String(null));
            Assert.Equal(" a", DBCL.Fu_All2String(" a  "));
            Assert.Equal("abc", DBCL.Fu_NoChr("a\r\nb\tc\b"));
            Assert.Equal("acac", DBCL.FU_DelSubString("abcabc", "b"));
            // The length helper gives -1 for null. Fu_GetStringByTrueLength cuts text to the limit
            // and leaves shorter text as is, while Fu_GetSstring splits it into chunks of that
            // size.
            Assert.Equal(3, DBCL.Fu_GetStringTureLength("abc"));
            Assert.Equal(-1, DBCL.Fu_GetStringTureLength(null));
            Assert.Equal("abcd", DBCL.Fu_GetStringByTrueLength("abcdef", 4));
            Assert.Equal("ab", DBCL.Fu_GetStringByTrueLength("ab", 4));
            // Fu_ToSqlString doubles the apostrophe and removes the percent sign.
            Assert.Equal("it''s 50", DBCL.Fu_ToSqlString("it's 50%"));
            Assert.Equal(new[] { "abcd", "ef" }, DBCL.Fu_GetSstring("abcdef", 4));
        }

        [Fact]
        public void Type_and_format_checks()
        {
            // Fu_Cstype accepts a value or a Type. Numeric types give Number, and an ungrouped
            // type such as bool gives its full type name.
            Assert.Equal("Number", DBCL.Fu_Cstype(5));
            Assert.Equal("Number", DBCL.Fu_Cstype(typeof(decimal)));
            Assert.Equal("String", DBCL.Fu_Cstype("x"));
            Assert.Equal("Date", DBCL.Fu_Cstype(DateTime.Now));
            Assert.Equal("DBNull", DBCL.Fu_Cstype(DBNull.Value));
            Assert.Equal("Byte[]", DBCL.Fu_Cstype(new byte[1]));
            Assert.Equal("System.Boolean", DBCL.Fu_Cstype(true));

            Assert.True(DBCL.Fu_IsRightMailAdr("taro.yamada@example.co.jp"));
            Assert.False(DBCL.Fu_IsRightMailAdr("taro at example"));

            // The pattern names allowed classes by sample character: A upper case, a lower case, 9
            // digits, + signs, # symbols such as #$&%?!, * for * and /, and . for the decimal
            // point. Space and tab pass, while ^, the a in 12\n3a under 9, and the c in ABc under
            // A fail. An empty pattern allows anything.
            Assert.True(DBCL.Fu_IsRight("ABC", "A"));
            Assert.False(DBCL.Fu_IsRight("ABc", "A"));
            Assert.True(DBCL.Fu_IsRight("ab 9\t", "a9"));
            Assert.True(DBCL.Fu_IsRight("+-", "+"));
            Assert.False(DBCL.Fu_IsRight("-", "9"));
            Assert.True(DBCL.Fu_IsRight("#$&%?!", "#"));
            Assert.True(DBCL.Fu_IsRight("*/", "*"));
            Assert.False(DBCL.Fu_IsRight("1.5", "9"));
            Assert.True(DBCL.Fu_IsRight("1.5", "9."));
            Assert.False(DBCL.Fu_IsRight("1^2", "9"));
            Assert.False(DBCL.Fu_IsRight("12\n3a", "9"));
            Assert.True(DBCL.Fu_IsRight("anything", ""));

            // Fu_IsM accepts thousands commas and a leading minus with a bare point, but not a
            // plus sign or an exponent. With a limit, -1.5 passes at 4 and fails at 3.
            Assert.True(DBCL.Fu_IsM("1,000"));
            Assert.True(DBCL.Fu_IsM("-.5"));
            Assert.False(DBCL.Fu_IsM("+5"));
            Assert.False(DBCL.Fu_IsM("1e3"));
            Assert.True(DBCL.Fu_IsM("-1.5", 4));
            Assert.False(DBCL.Fu_IsM("-1.5", 3));
        }

        [Fact]
        public void Number_helpers()
        {
            // Fu_Cint moves halves upward, so 2.5 gives 3 and -2.5 gives -2. Non-numeric text
            // gives 0 and adds exactly one ErrorList entry.
            Assert.Equal(3, DBCL.Fu_Cint("2.5"));
            Assert.Equal(-2, DBCL.Fu_Cint("-2.5"));
            int before = DBCL.ErrorList.Count;
            Assert.Equal(0, DBCL.Fu_Cint("abc"));
            Assert.Equal(before + 1, DBCL.ErrorList.Count);
            // Fu_CDouble rounds to the given places, with 0 leaving the value unrounded, and
            // returns 0 for non-numeric text. Fu_Cint with 0 places gives 3 instead.
            Assert.Equal(3.14, DBCL.Fu_CDouble("3.14159", 2));
            Assert.Equal(3.14159, DBCL.Fu_CDouble("3.14159", 0));
            Assert.Equal(0d, DBCL.Fu_CDouble("x", 2));
            Assert.Equal(3d, DBCL.Fu_Cint("3.14159", 0));
            Assert.Equal(3.1, DBCL.Fu_Cint("3.14159", 1));
            for (int i = 0; i < 20; i++)
            {
                // Fu_LoadRnd(5, 1) stays within 1 to 4, so the upper bound is never drawn in these
                // 20 tries.
                int r = DBCL.Fu_LoadRnd(5, 1);
                Assert.InRange(r, 1, 4);
            }
        }

        [Fact]
        public void Hashes_files_and_images()
        {
            // The expected text is the standard MD5 of abc in upper-case hex.
            Assert.Equal("900150983CD24FB0D6963F7D28E17F72", DBCL.Fu_GetStrMd5("abc"));
            string a = DBCL.Fu_GetStrMd5("abc"), b = DBCL.Fu_GetStrMd5("xy");
            // The two-argument form gives 32 characters drawn from both hashes. Which hash
            // supplies a position depends on the inputs: with xy the first character comes from
            // abc's hash, with xyz from xyz's.
            string mixed = DBCL.Fu_GetStrMd5("abc", "xy");
            Assert.Equal(32, mixed.Length);
            Assert.Equal(a[0], mixed[0]);
            Assert.Equal(b[1], mixed[1]);
            Assert.Equal(DBCL.Fu_GetStrMd5("xyz")[0], DBCL.Fu_GetStrMd5("abc", "xyz")[0]);

            string file = Path.GetTempFileName();
            // Fu_FileSave returns false for an empty array. For a missing file, Fu_GetFileMd5
            // gives empty text and Fu_Openfile gives null.
            Assert.True(DBCL.Fu_FileSave(file, new byte[] { 97, 98, 99 }));
            Assert.False(DBCL.Fu_FileSave(file, new byte[0]));
            Assert.Equal("900150983CD24FB0D6963F7D28E17F72", DBCL.Fu_GetFileMd5(file));
            Assert.Equal("", DBCL.Fu_GetFileMd5(file + ".none"));
            using (Stream s = DBCL.Fu_Openfile(file))
                Assert.Equal(new byte[] { 97, 98, 99 }, DBCL.FU_Stream2Byte(s));
            Assert.Null(DBCL.Fu_Openfile(file + ".none"));

            // A 3 by 2 PNG passes through the byte-to-stream, stream-to-byte and byte-to-image
            // conversions and keeps its size.
            MemoryStream png = new MemoryStream();
            using (Bitmap bmp = new Bitmap(3, 2)) bmp.Save(png, System.Drawing.Imaging.ImageFormat.Png);
            Image img = DBCL.FU_B2PIC(DBCL.FU_Stream2Byte(DBCL.FU_Byte2Stream(png.ToArray())));
            Assert.Equal(new Size(3, 2), img.Size);

            // Fu_GetVER reads an assembly file's version, here the referenced SQLite library's,
            // and gives empty text for a missing file.
            Assert.StartsWith("2.0.4", DBCL.Fu_GetVER(typeof(System.Data.SQLite.SQLiteConnection).Assembly.Location));
            Assert.Equal("", DBCL.Fu_GetVER(file + ".none"));
        }

        [Fact]
        public void Date_helpers()
        {
            // Fu_FindyDate adds days to a parsed date, so 2020-02-28 plus 2 passes the leap day to
            // March 1; unparsable text gives 1900-01-01.
            Assert.Equal(new DateTime(2020, 3, 1), DBCL.Fu_FindyDate("2020-02-28", 2));
            Assert.Equal(new DateTime(1900, 1, 1), DBCL.Fu_FindyDate("not a date", 1));
            Assert.Equal(new DateTime(2020, 1, 1), DBCL.Fu_OneDay_Add(new DateTime(2019, 12, 31)));
            Assert.Equal(new DateTime(2019, 12, 31), DBCL.Fu_OneDay_Reduce(new DateTime(2020, 1, 1)));
            // Whole days are counted, so 23:00 to 01:00 the next day gives 0, and unparsable input
            // also gives 0.
            Assert.Equal(30, DBCL.Fu_GetDateDiff("2020-01-01", "2020-01-31"));
            Assert.Equal(0, DBCL.Fu_GetDateDiff("2020-01-01 23:00", "2020-01-02 01:00"));
            Assert.Equal(0, DBCL.Fu_GetDateDiff("x", "2020-01-02"));
            Assert.InRange(DBCL.Fu_GetDateTime(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void Log_and_messages_follow_Msgmode_and_Aspmode()
        {
            // Console.Out is process-wide, so it is captured for the checks and restored in
            // finally.
            StringWriter console = new StringWriter();
            TextWriter old = Console.Out;
            Console.SetOut(console);
            try
            {
                // With Msgmode false, LogErrAdd stores the text after a :: prefix and FU_MsgShow
                // writes a console line.
                DBCL.LogErrAdd("first");
                Assert.EndsWith("::first", DBCL.ErrorList[DBCL.ErrorList.Count - 1].ToString());
                DBCL.FU_MsgShow("to the console");
                DBCL.Msgmode = true;
                DBCL.Aspmode = true;
                // With Msgmode and Aspmode both true, the entry is stored without the prefix, and
                // FU_MsgShow still writes a console line.
                DBCL.LogErrAdd("second");
                Assert.Equal("second", DBCL.ErrorList[DBCL.ErrorList.Count - 1]);
                DBCL.FU_MsgShow("asp page");
            }
            finally
            {
                Console.SetOut(old);
                DBCL.Aspmode = false;
                DBCL.Msgmode = false;
            }
            Assert.Equal("to the console\nasp page\n", console.ToString().Replace("\r", ""));
        }

        [Fact]
        public void Existence_checks_on_the_main_connection()
        {
            string file = TestDb.Make("create table T(id integer primary key, name text); insert into T values(1,'a'),(2,'b');");
            // The existence checks run on DBCL.MainDBCL, so a fresh connection to this file
            // replaces it first.
            DBCL.MainDBCL = new DBCLACT();
            Assert.True(DBCL.MainDBCL.SqliteDbcon(file));
            // Fu_IsExist looks up one value in one field, while Fu_IsExistEx takes parallel lists
            // of values and fields, here one pair.
            Assert.True(DBCL.Fu_IsExist(2, "id", "T", 4));
            Assert.False(DBCL.Fu_IsExist(9, "id", "T", 4));
            Assert.True(DBCL.Fu_IsExistEx(new AutoLoad { "b" }, new AutoLoad { "name" }, "T", 4));
            Assert.False(DBCL.Fu_IsExistEx(new AutoLoad { "z" }, new AutoLoad { "name" }, "T", 4));
            DBCL.MainDBCL.SQLiteClose();
        }

        [Fact]
        public void FileWatcher_raises_its_events_and_sets_the_flags()
        {
            string dir = Path.Combine(Path.GetTempPath(), "watch_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // Watches *.txt in a fresh directory. Handlers record event kind and name in a
            // concurrent queue because events arrive on other threads.
            FileWatcher w = new FileWatcher(dir, "*.txt");
            var seen = new System.Collections.Concurrent.ConcurrentQueue<string>();
            w.FileCreated += (s, e) => seen.Enqueue("created " + e.Name);
            w.FileChanged += (s, e) => seen.Enqueue("changed " + e.Name);
            w.FileDeleted += (s, e) => seen.Enqueue("deleted " + e.Name);
            // Mono's watcher may report a rename as a delete plus a create.
            w.FileRenamed += (s, e) => seen.Enqueue("created " + e.Name);
            string a = Path.Combine(dir, "a.txt"), b = Path.Combine(dir, "b.txt");

            File.WriteAllText(a, "x");
            Assert.True(WaitFor(() => System.Linq.Enumerable.Contains(seen, "created a.txt")));
            Assert.True(w.Get_IsCreated());
            File.Move(a, b);
            Assert.True(WaitFor(() => System.Linq.Enumerable.Contains(seen, "created b.txt")));
            // Setting the read-only attribute is what triggers the changed event here.
            File.SetAttributes(b, FileAttributes.ReadOnly);
            Assert.True(WaitFor(() => System.Linq.Enumerable.Contains(seen, "changed b.txt")));
            Assert.True(w.Get_IsChanged());
            File.Delete(b);
            Assert.True(WaitFor(() => System.Linq.Enumerable.Contains(seen, "deleted b.txt")));
            // After the delete, the deleted flag is set and the created flag is cleared, and
            // Get_FileName holds the last name reported.
            Assert.True(w.Get_IsDeleted());
            Assert.False(w.Get_IsCreated());
            Assert.False(w.Get_IsFileError());
            Assert.Equal("b.txt", w.Get_FileName());

            // After UnRunWacher no further events are recorded. The sleep gives a late event time
            // to arrive before the check.
            w.UnRunWacher();
            File.WriteAllText(Path.Combine(dir, "c.txt"), "x");
            Thread.Sleep(1500);
            Assert.DoesNotContain("created c.txt", seen);
            w.Dispose();
        }

        static bool WaitFor(Func<bool> condition)
        {
            // Polls up to 100 times at 100 ms, about ten seconds, then tests once more so the
            // result reflects the final state.
            for (int i = 0; i < 100 && !condition(); i++) Thread.Sleep(100);
            return condition();
        }

        [Fact]
        public void Registry_write_read_and_delete()
        {
            // A unique key under HKEY_CURRENT_USER keeps runs apart. The values cover a string, an
            // int, bytes and a string array.
            regedit reg = new regedit("HKEY_CURRENT_USER");
            string key = "Software\\ArtemisTest" + Guid.NewGuid().ToString("N");
            Assert.True(reg.Fu_WriteRegistry(key, new Hashtable { { "name", "taro" }, { "count", 3 }, { "bin", new byte[] { 1, 2 } }, { "multi", new[] { "a", "b" } } }));
            // Reading fills M_RegData by value name and M_RegData_DataRow as one row with a column
            // per value, each keeping its type.
            Assert.True(reg.Fu_ReadRegistry(key));
            Assert.Equal("taro", reg.M_RegData["name"]);
            Assert.Equal(3, reg.M_RegData["count"]);
            TableLoad row = reg.M_RegData_DataRow;
            Assert.Equal("taro", row.Get_Value(0, "name"));
            Assert.Equal(3, row.Get_Value(0, "count"));
            Assert.Equal(new byte[] { 1, 2 }, row.Get_Value(0, "bin"));
            Assert.Equal(new[] { "a", "b" }, row.Get_Value(0, "multi"));
            // Once the key is gone, reading and deleting return false, and the failed read leaves
            // M_RegData empty.
            Assert.True(reg.Fu_DeleteRegistry(key));
            Assert.False(reg.Fu_ReadRegistry(key));
            Assert.Empty(reg.M_RegData);
            Assert.False(reg.Fu_DeleteRegistry(key));
        }

        [Fact]
        public void Function_Class_checks_rounds_and_creates_wrappers_by_name()
        {
            Function_Class fc = new Function_Class();
            // CheckMode turns pattern letters into a regex that matches any character not allowed,
            // so a match means bad input. An empty pattern gives an empty regex, and the A9 output
            // also admits CR, LF, backspace, tab and space.
            Assert.Equal("", fc.CheckMode(""));
            Assert.Equal("[^A-Z0-9\n\r\b\t ]", fc.CheckMode("A9"));
            // With 9+ a leading minus is allowed, while with 9 a letter, ^ or the a after a
            // newline is flagged.
            Assert.DoesNotMatch(fc.CheckMode("9+"), "-12");
            Assert.Matches(fc.CheckMode("9"), "12a");
            Assert.Matches(fc.CheckMode("9"), "1^2");
            Assert.Matches(fc.CheckMode("Aa9"), "ab^");
            Assert.Matches(fc.CheckMode("9"), "12\n3a");
            Assert.Matches(fc.CheckMode("A9"), "AB\r\nx1");
            // Fu_GetDecimalValue keeps the given places, rounding up when the flag is true (2.345
            // to 2.35) and truncating when false (2.349 to 2.34). 1.5 at 15 places comes back
            // unchanged.
            Assert.Equal(2.35, fc.Fu_GetDecimalValue(2.345, 2, true));
            Assert.Equal(2.34, fc.Fu_GetDecimalValue(2.349, 2, false));
            Assert.Equal(0.000012, fc.Fu_GetDecimalValue(0.0000123, 6, true));
            Assert.Equal(1.5, fc.Fu_GetDecimalValue(1.5, 15, false));

            string file = TestDb.Make("create table T(id integer primary key);");
            DBCL.MainDBCL = new DBCLACT();
            Assert.True(DBCL.MainDBCL.SqliteDbcon(file));
            // CreateDC finds Fruit_Class with or without the namespace. An unknown or empty name
            // falls back to a plain AutoMidClass instead of failing.
            Assert.IsType<Fruit_Class>(fc.CreateDC("Fruit_Class", "Tests"));
            Assert.IsType<Fruit_Class>(fc.CreateDC("Fruit_Class", ""));
            Assert.IsType<AutoMidClass>(fc.CreateDC("Nosuch_Class", "Tests"));
            Assert.IsType<AutoMidClass>(fc.CreateDC("", ""));
            DBCL.MainDBCL.SQLiteClose();
        }
    }
}
