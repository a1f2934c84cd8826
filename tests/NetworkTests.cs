/*
 * Checks the network helpers against loopback services: FTPClass's static FTP session, GetRss
 * reading a feed from an HttpListener started here, TalkBox translation and speech through the
 * default web proxy, and a web page that writes a script alert. The FTP calls share one session
 * that Fu_OpenFtp opens and Fu_CloseFtp ends, so they only work between those two calls. GetRss
 * and TalkBox each offer a blocking call and a Start call; the Start call raises an event when
 * done and leaves its result in RetTable or Retstring.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Artemis;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Jobs 16, 18, 19 and 21 on loopback: the FTP server, the TalkBox stand-in (reached through
    /// http_proxy) and the ASP.NET page are started by tests/run.sh; the RSS feed is served here.
    /// </summary>
    [Collection("Database")]
    public class NetworkTests
    {
        public NetworkTests()
        {
            DBCL.Msgmode = false;
        }

        [Fact]
        public void Ftp_put_get_directories_delete_and_a_refused_login()
        {
            // A refused login returns false before the correct one opens the session the later
            // calls use.
            Assert.True(FTPClass.CheckPing("127.0.0.1"));
            Assert.False(FTPClass.Fu_OpenFtp("127.0.0.1", "artemis", "wrong"));
            Assert.True(FTPClass.Fu_OpenFtp("127.0.0.1", "artemis", "artemis"));
            // A fresh directory name keeps reruns apart. The payload contains 0, CR, LF and 255,
            // so any text-mode transfer would change it and fail the comparison.
            string dir = "d" + Guid.NewGuid().ToString("N");
            string up = Path.GetTempFileName(), down = up + ".down";
            byte[] data = { 0, 13, 10, 255, 65, 66 };
            File.WriteAllBytes(up, data);
            Assert.True(FTPClass.Fu_CreateDirectory(dir));
            Assert.True(FTPClass.Fu_PutFile(up, dir + "/f.bin"));
            Assert.True(FTPClass.Fu_GetFile(dir + "/f.bin", down));
            Assert.Equal(data, File.ReadAllBytes(down));
            // Deleting a directory that still holds a file fails. After the file is removed,
            // fetching it fails and the empty directory can be deleted.
            Assert.False(FTPClass.Fu_DeleteDirectory(dir));
            Assert.True(FTPClass.Fu_DeleteFile(dir + "/f.bin"));
            Assert.False(FTPClass.Fu_GetFile(dir + "/f.bin", down + "2"));
            Assert.True(FTPClass.Fu_DeleteDirectory(dir));
            Assert.True(FTPClass.Fu_CloseFtp());
            // After Fu_CloseFtp, transfers return false instead of reopening the session.
            Assert.False(FTPClass.Fu_PutFile(up, "closed.bin"));
        }

        /// <summary>
        /// The second item has no description or pubDate, which lets the test check that missing
        /// elements come back as DBNull.
        /// </summary>
        const string Feed = "<?xml version=\"1.0\"?><rss version=\"2.0\"><channel><title>t</title>" +
            "<item><title>First</title><link>http://example.jp/1</link><description>one</description><pubDate>Mon, 01 Jan 2024 00:00:00 GMT</pubDate><guid>1</guid></item>" +
            "<item><title>Second</title><link>http://example.jp/2</link></item></channel></rss>";

        /// <summary>
        /// The port is 18200 plus Random.Next(500), so it falls in 18200 to 18699, which makes
        /// clashes between runs less likely. Every request gets Feed. Disposing the listener makes
        /// GetContext throw, and the catch blocks end the background thread quietly.
        /// </summary>
        static HttpListener Serve(out string url)
        {
            int port = 18200 + new Random().Next(500);
            HttpListener listener = new HttpListener();
            url = "http://127.0.0.1:" + port + "/feed.xml";
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(() =>
            {
                try
                {
                    while (listener.IsListening)
                    {
                        HttpListenerContext c = listener.GetContext();
                        byte[] body = Encoding.UTF8.GetBytes(Feed);
                        c.Response.ContentType = "application/rss+xml";
                        c.Response.ContentLength64 = body.Length;
                        c.Response.OutputStream.Write(body, 0, body.Length);
                        c.Response.Close();
                    }
                }
                catch (HttpListenerException) { }
                catch (ObjectDisposedException) { }
            }) { IsBackground = true }.Start();
            return listener;
        }

        [Fact]
        public void Rss_items_come_back_as_rows_blocking_and_threaded()
        {
            string url;
            using (HttpListener listener = Serve(out url))
            {
                GetRss rss = new GetRss();
                TableLoad t = rss.GetTableload(url);
                // Index is added ahead of the feed fields and numbers the items from 1.
                Assert.Equal(new[] { "Index", "title", "link", "description", "pubDate" },
                    new[] { t.Columns[0].ColumnName, t.Columns[1].ColumnName, t.Columns[2].ColumnName, t.Columns[3].ColumnName, t.Columns[4].ColumnName });
                Assert.Equal(2, t.Get_Count());
                Assert.Equal(1, t.Get_Value(0, "Index"));
                Assert.Equal(2, t.Get_Value(1, "Index"));
                Assert.Equal("http://example.jp/2", t.Get_Value(1, "link"));
                Assert.Equal(DBNull.Value, t.Rows[1]["description"]);

                GetRss threaded = new GetRss();
                ManualResetEvent done = new ManualResetEvent(false);
                threaded.GetDataed += (s, e) => done.Set();
                threaded.StartReadRss(url);
                // Waits up to 20 seconds for GetDataed. RetTable is read only after the event has
                // been raised.
                Assert.True(done.WaitOne(20000));
                Assert.Equal("First", threaded.RetTable.Get_Value(0, "title"));
                // Repeated blocking reads on the same instance still return two rows, so each call
                // rebuilds the table instead of adding to it.
                for (int i = 0; i < 3; i++)
                    Assert.Equal(2, rss.GetTableload(url).Get_Count());
            }
            GetRss bad = new GetRss();
            // Nothing listens on port 1, and an unreachable feed gives null rather than an
            // exception.
            Assert.Null(bad.GetTableload("http://127.0.0.1:1/none.xml"));
        }

        [Fact]
        public void TalkBox_translates_and_speaks_blocking_and_threaded()
        {
            TalkBox box = new TalkBox();
            // The translation comes back as "[target] text" plus CRLF. The second call checks that
            // "+", "&" and Japanese text arrive intact, so the text is escaped in the request.
            Assert.Equal("[jp] hello\r\n", box.GetBaidutranslate("hello", "", "jp"));
            Assert.Equal("[en] 1+1 & 桜が満開です\r\n", box.GetBaidutranslate("1+1 & 桜が満開です", "ja", "en"));

            TalkBox threaded = new TalkBox();
            ManualResetEvent done = new ManualResetEvent(false);
            threaded.GetDataed += (s, e) => done.Set();
            threaded.StartBaidutranslate("good morning", "en", "zh");
            Assert.True(done.WaitOne(20000));
            Assert.Equal("[zh] good morning\r\n", threaded.Retstring);

            // GetVoGoogle saves the audio to a file and returns its path. The first four bytes
            // "RIFF" show a WAV container.
            string wav = box.GetVoGoogle("hello world", "en");
            Assert.True(File.Exists(wav));
            Assert.Equal("RIFF", Encoding.ASCII.GetString(File.ReadAllBytes(wav), 0, 4));
            File.Delete(wav);

            // The same event is reused for speech, and after GetVodataed fires, Retstring holds
            // the audio file path instead of a translation.
            done.Reset();
            threaded.GetVodataed += (s, e) => done.Set();
            threaded.StartVoGoogle("one two", "en");
            Assert.True(done.WaitOne(20000));
            Assert.True(new FileInfo(threaded.Retstring).Length > 1000);
        }

        [Fact]
        public void TalkBox_gives_Time_Out_and_null_when_the_service_is_unreachable()
        {
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            // A proxy on port 1 makes every request fail. The finally block restores the original
            // proxy so later tests are unaffected. A failure shows as "Time Out!" from translation
            // and null from speech.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:1/");
            try
            {
                TalkBox box = new TalkBox();
                Assert.Equal("Time Out!", box.GetBaidutranslate("hello", "en", "jp"));
                Assert.Null(box.GetVoGoogle("hello", "en"));
            }
            finally
            {
                WebRequest.DefaultWebProxy = proxy;
            }
        }

        [Fact]
        public void WebMsgBox_writes_the_alert_into_the_page()
        {
            string page = new WebClient { Proxy = null }.DownloadString("http://127.0.0.1:18081/WebMsgBox.aspx?msg=" + Uri.EscapeDataString("It's done\n"));
            Assert.Contains("<script>alert('It\\u0027s done\\n');</script>", page);
            Assert.Contains("<p>shown</p>", page);
        }
    }
}
