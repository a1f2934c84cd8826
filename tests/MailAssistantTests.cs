/*
 * Drives the mail assistant's picker dialogs and its row wrapper classes against a new SQLite file
 * built from the schema file beside the test binaries plus the fixed rows in Rows. MakeDb stores
 * that file's path in the static ststicdata.dbname, and every dialog or wrapper created afterwards
 * reads from it, so each database test calls MakeDb first. The helpers reach the dialogs only
 * through their named child controls: Type sets textBox1, Lines reads what listBox1 displays, and
 * DoubleClick raises the list's protected mouse handler. Open assigns the mode before Show,
 * because the list is filled when the window is shown.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using MailAssistant_JPN;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The dialogs under Xvfb, on a SQLite file made from the shipped schema.
    /// </summary>
    [Collection("MailAssistant")]
    public class MailAssistantTests
    {
        /// <summary>
        /// Each lookup table gets two rows, and the single Mail row has a greeting containing "世話"
        /// and a closing containing "よろしく". The filter tests rely on this to see matching past
        /// mails appended after the lookup rows.
        /// </summary>
        const string Rows =
            "insert into ToName values('1','山田様',''),('2','田中様','');" +
            "insert into Greetings values('1','お世話になっております',''),('2','こんにちは','');" +
            "insert into Lastword values('1','よろしくお願いします',''),('2','以上です','');" +
            "insert into J2C(ID,CHAW,JPNW) values('1','谢谢','ありがとう'),('2','你好','こんにちは');" +
            "insert into Mail(cMail,sGreetings,sLastword) values('m1','いつもお世話になります','何卒よろしくお願いします');";

        /// <summary>
        /// Joins the schema script and the seed rows into one script, so every test starts from the
        /// same data whatever earlier tests wrote.
        /// </summary>
        static void MakeDb()
        {
            string schema = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MailAssistant.sql"));
            ststicdata.dbname = TestDb.Make(schema + Rows);
        }

        /// <summary>
        /// GetItemText returns the text the list shows, so the comparison does not depend on the
        /// item objects' type.
        /// </summary>
        static string[] Lines(Form w)
        {
            ListBox lb = (ListBox)w.Controls["listBox1"];
            string[] lines = new string[lb.Items.Count];
            for (int i = 0; i < lines.Length; i++) lines[i] = lb.GetItemText(lb.Items[i]);
            return lines;
        }

        /// <summary>
        /// The dialogs filter as soon as the text changes, so the list can be read straight after
        /// this call; setting "" restores the unfiltered list.
        /// </summary>
        static void Type(Form w, string text)
        {
            w.Controls["textBox1"].Text = text;
        }

        /// <summary>
        /// OnMouseDoubleClick is protected on Control and is reached by reflection. The event
        /// describes a two-click left press at (5,5), and the dialog acts on whatever item is
        /// already selected.
        /// </summary>
        static void DoubleClick(Form w)
        {
            ListBox lb = (ListBox)w.Controls["listBox1"];
            typeof(Control).GetMethod("OnMouseDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(lb, new object[] { new MouseEventArgs(MouseButtons.Left, 2, 5, 5, 0) });
        }

        /// <summary>
        /// The expected lists in the tests show the mode choosing the source: 0 lists ToName, 1
        /// Greetings, 2 Lastword and 3 the J2C translations.
        /// </summary>
        static AddDataWindow Open(int mode)
        {
            AddDataWindow w = new AddDataWindow();
            w.mode = mode;
            w.Show();
            return w;
        }

        [Fact]
        public void AddDataWindow_lists_filters_and_returns_the_chosen_line()
        {
            MakeDb();
            using (AddDataWindow w = Open(0))
            {
                // Rows appear in key order. Typing "田中" keeps only the rows that contain that
                // text.
                Assert.Equal(new[] { "山田様", "田中様" }, Lines(w));
                Type(w, "田中");
                Assert.Equal(new[] { "田中様" }, Lines(w));
                ((Button)w.Controls["button1"]).PerformClick();
                // button1 copies the remaining line into RetStr and closes with DialogResult.OK.
                Assert.Equal("田中様", w.RetStr);
                Assert.Equal(DialogResult.OK, w.DialogResult);
            }
        }

        [Fact]
        public void Greetings_and_closing_phrases_add_matching_past_mails()
        {
            MakeDb();
            using (AddDataWindow w = Open(1))
            {
                Assert.Equal(new[] { "お世話になっております", "こんにちは" }, Lines(w));
                Type(w, "世話");
                // The greeting filter lists the matching Greetings row first, then the matching
                // greeting from the Mail table, which is not shown before anything is typed.
                Assert.Equal(new[] { "お世話になっております", "いつもお世話になります" }, Lines(w));
            }
            using (AddDataWindow w = Open(2))
            {
                Assert.Equal(new[] { "よろしくお願いします", "以上です" }, Lines(w));
                Type(w, "よろしく");
                Assert.Equal(new[] { "よろしくお願いします", "何卒よろしくお願いします" }, Lines(w));
                // Clearing the text drops the Mail entries again and gives back the plain Lastword
                // list.
                Type(w, "");
                Assert.Equal(new[] { "よろしくお願いします", "以上です" }, Lines(w));
            }
        }

        [Fact]
        public void Translations_show_only_after_typing_and_a_double_click_returns_the_word()
        {
            MakeDb();
            using (AddDataWindow w = Open(3))
            {
                // Translation mode lists nothing until text is typed. "谢" is matched against the
                // Chinese column, and the Japanese word is what is listed and returned.
                Assert.Empty(Lines(w));
                Type(w, "谢");
                Assert.Equal(new[] { "ありがとう" }, Lines(w));
                ((ListBox)w.Controls["listBox1"]).SelectedIndex = 0;
                // The double click returns the selected line through RetStr, the same result that
                // button1 gives in mode 0.
                DoubleClick(w);
                Assert.Equal("ありがとう", w.RetStr);
            }
        }

        [Fact]
        public void AccessWindows_lists_contacts_and_returns_the_chosen_one()
        {
            // Each contact line is a name and an address separated by a tab. The window reads the
            // file named by OUTLOOK_CONTACTS, shows each line as "name:address", and shows an
            // empty name as "NoName".
            string contacts = Path.GetTempFileName();
            File.WriteAllText(contacts, "山田 太郎\tyamada@example.jp\n\tnoname@example.jp\n");
            Environment.SetEnvironmentVariable("OUTLOOK_CONTACTS", contacts);
            using (AccessWindows w = new AccessWindows())
            {
                w.Show();
                ListBox lb = (ListBox)w.Controls["listBox1"];
                Assert.Equal(new[] { "山田 太郎:yamada@example.jp", "NoName:noname@example.jp" }, Lines(w));
                lb.SelectedIndex = 1;
                DoubleClick(w);
                // Address receives the whole displayed line, not just the mail address.
                Assert.Equal("NoName:noname@example.jp", w.Address);
                Assert.Equal(DialogResult.OK, w.DialogResult);
            }
        }

        [Fact]
        public void Row_wrappers_write_read_and_search_their_tables()
        {
            MakeDb();
            // Opens the same SQLite file the dialogs use, so wrapper writes are visible to them.
            Artemis.DBCLACT D = new Artemis.DBCLACT();
            Assert.True(D.SqliteDbcon(ststicdata.dbname));

            UserSet_Class u = new UserSet_Class { cID = 7, sUser = "taro", sMaiLAddr = "taro@example.jp" };
            // M_RunInsertOrUpDate returns 0 when it inserts a new key and 1 when the key exists
            // and it updates. Key 7 gives 0 first, then 1 after sSMTP is set.
            Assert.Equal(0, u.M_RunInsertOrUpDate(D));
            u.sSMTP = "smtp.example.jp";
            Assert.Equal(1, u.M_RunInsertOrUpDate(D));
            // M_CodeSelect loads by key alone. A column that was never written, such as sPassWord,
            // reads back as null, and new wrappers start with null keys.
            UserSet_Class u2 = new UserSet_Class { cID = 7 };
            Assert.True(u2.M_CodeSelect(D));
            Assert.Equal("smtp.example.jp", u2.sSMTP);
            Assert.Null(u2.sPassWord);
            Assert.Null(new UserSet_Class().cID);
            Assert.Null(new Type_Class().cTYPEID);

            Type_Class t = new Type_Class { cTYPEID = 3, sTypeName = "仕事" };
            Assert.Equal(0, t.M_RunInsertOrUpDate(D));
            // M_DataSelect searches on the fields that are set. "仕%" is treated as a pattern and
            // finds the row stored with key 3.
            Type_Class t2 = new Type_Class { sTypeName = "仕%" };
            Assert.True(t2.M_DataSelect(D));
            Assert.Equal(3, t2.cTYPEID);

            Mail_Class m = new Mail_Class { cMail = "m2", sTitle = "見積", cTYPEID = 3 };
            Assert.Equal(0, m.M_RunInsertOrUpDate(D));
            Mail_Class m2 = new Mail_Class { cTYPEID = 3 };
            Assert.True(m2.M_DataSelect(D));
            Assert.Equal("見積", m2.sTitle);
            // A Mail row inserted without a type reads back with cTYPEID null, not 0.
            Mail_Class untyped = new Mail_Class { cMail = "m3" };
            Assert.Equal(0, untyped.M_RunInsertOrUpDate(D));
            Assert.True(untyped.M_CodeSelect(D));
            Assert.Null(untyped.cTYPEID);

            Greetings_Class g = new Greetings_Class { cGreetings = "3", sGreetings = "拝啓" };
            Assert.Equal(0, g.M_RunInsertOrUpDate(D));
            Lastword_Class l = new Lastword_Class { cLastword = "3", sLastword = "敬具" };
            Assert.Equal(0, l.M_RunInsertOrUpDate(D));
            ToName_Class n = new ToName_Class { cToName = "3", sToName = "佐藤様" };
            Assert.Equal(0, n.M_RunInsertOrUpDate(D));
            J2C_Class j = new J2C_Class { ID = "3", CHAW = "再见", JPNW = "さようなら" };
            Assert.Equal(0, j.M_RunInsertOrUpDate(D));

            // M_DataSelectObscure takes an array of fragments and fills the wrapper from a row
            // containing them. For J2C the fragment matches CHAW, and the match is read from JPNW.
            Greetings_Class g2 = new Greetings_Class();
            Assert.True(g2.M_DataSelectObscure(new[] { "拝" }, D));
            Assert.Equal("拝啓", g2.sGreetings);
            Lastword_Class l2 = new Lastword_Class();
            Assert.True(l2.M_DataSelectObscure(new[] { "敬" }, D));
            Assert.Equal("敬具", l2.sLastword);
            ToName_Class n2 = new ToName_Class();
            Assert.True(n2.M_DataSelectObscure(new[] { "佐藤" }, D));
            Assert.Equal("3", n2.cToName);
            J2C_Class j2 = new J2C_Class();
            Assert.True(j2.M_DataSelectObscure(new[] { "再见" }, D));
            Assert.Equal("さようなら", j2.JPNW);
            D.SQLiteClose();
        }
    }
}
