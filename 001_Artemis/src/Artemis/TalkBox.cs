/*
 * Sends text to the Baidu translate web API and downloads spoken audio for text from Google
 * Translate's speech service. Each service has a blocking Get method that returns the result. Each
 * also has a Start method that runs the same work on a new thread and raises GetDataed or
 * GetVodataed when done. Inputs travel through fields, and both operations write their result to
 * the single Retstring field, so overlapping calls on one instance overwrite each other.
 */
using System;
using System.Text;

namespace Artemis 
{
    public class TalkBox
    {
        string sousestr;
        string fromLen;
        string Tolen;
        public string Retstring = "";
        public TalkBox()
        {
            // Empty handlers keep both events non-null, so they can be raised without a check.
            GetDataed += new EventHandler(TalkBox_GetDataed);
            GetVodataed += new EventHandler(TalkBox_GetVodataed);
        }

        void TalkBox_GetVodataed(object sender, EventArgs e)
        {

        }

       
        void TalkBox_GetDataed(object sender, EventArgs e)
        {

        }
        public event EventHandler GetDataed;
        public event EventHandler GetVodataed;
        public void StartBaidutranslate(string sousestrx, string fromLenx, string Tolenx)
        {
            sousestr = sousestrx;
            fromLen = fromLenx;
            Tolen = Tolenx;
            System.Threading.ThreadStart start = new System.Threading.ThreadStart(runbaidutranslate);
            System.Threading.Thread thread = new System.Threading.Thread(start);
            thread.Start();
        }
        void runbaidutranslate()
        {
            _GetBaidutranslate();
            // Raised on the worker thread; handlers that update controls must marshal to the UI
            // thread and then read Retstring.
            GetDataed(this, new EventArgs());
        }
        public string GetBaidutranslate(string sousestrx, string fromLenx, string Tolenx)
        {
            sousestr = sousestrx;
            fromLen = fromLenx;
            Tolen = Tolenx;
            _GetBaidutranslate();
            return Retstring;
        }
        //---自动翻译
        void _GetBaidutranslate()
        {

            string sendUrl = " http://openapi.baidu.com/public/2.0/bmt/translate?client_id=YOUR_BAIDU_CLIENT_ID";
            // An empty source or target language becomes "auto", leaving the service to choose.
            if (fromLen.Equals(string.Empty))
            {
                fromLen = "auto";
            }
            if (Tolen.Equals(string.Empty))
            {
                Tolen = "auto";
            }

            // Only the text is URL-encoded, as UTF-8; the language codes are appended exactly as
            // given.
            sendUrl = sendUrl + "&q=" + System.Web.HttpUtility.UrlEncode(sousestr, System.Text.Encoding.GetEncoding("utf-8")) + "&from=" + fromLen + "&to=" + Tolen;
            string strResult = "";
            try
            {
                System.Net.HttpWebRequest Req = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(sendUrl);
                Req.Method = "GET";
                Req.KeepAlive = false;
                Req.UserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1)";
                Req.Credentials = System.Net.CredentialCache.DefaultNetworkCredentials;
                // The response body is decoded as GB2312 before the JSON is read. The response, its
                // stream and the reader are closed by using, on failure too.
                System.Text.Encoding encoding = System.Text.Encoding.GetEncoding("GB2312");
                string strData;
                using (System.Net.HttpWebResponse Rsp = (System.Net.HttpWebResponse)Req.GetResponse())
                using (System.IO.Stream steamReceive = Rsp.GetResponseStream())
                using (System.IO.StreamReader steamReader = new System.IO.StreamReader(steamReceive, encoding))
                {
                    strData = steamReader.ReadToEnd();
                }
                System.IO.TextReader dataReader = new System.IO.StringReader(strData);
                Newtonsoft.Json.JsonTextReader reader = new Newtonsoft.Json.JsonTextReader(dataReader);
                // Scans the JSON token by token. Each token whose value is "dst" is taken as a
                // property name, and the token after it is read as translated text followed by CR
                // LF. A reply with several result segments therefore gives one line per segment.
                while (reader.Read())
                {
                    if (reader.Value != null && reader.Value.ToString().Equals("dst"))
                    {
                        strResult += reader.ReadAsString() + DBCL.Fu_All2String('\r') + DBCL.Fu_All2String('\n');
                    }
                }
                reader.Close();
                Retstring = strResult;
            }
            catch
            {
                // Any failure, not only a timeout, sets Retstring to this fixed message.
                Retstring = "Time Out!";
            }
        }
        //--语音发声
        public void StartVoGoogle(string str, string strResultLanx)
        {
            strvo = str;
            strResultLan = strResultLanx;
            System.Threading.ThreadStart start = new System.Threading.ThreadStart(RunVoGoogle);
            System.Threading.Thread thread = new System.Threading.Thread(start);
            thread.Start();
        }
        void RunVoGoogle()
        {
            _VoGoogle();
            GetVodataed(this, new EventArgs());
        }
        public string GetVoGoogle(string str, string strResultLanx)
        {
            strvo = str;
            strResultLan = strResultLanx;
            _VoGoogle();
            return Retstring;
        }
        string strvo;
        string strResultLan;
        void _VoGoogle()
        {

            // The encoded text replaces strvo, so the field holds the URL-encoded form afterwards.
            strvo = System.Web.HttpUtility.UrlEncode(strvo, System.Text.Encoding.GetEncoding("utf-8"));
            // Audio is always written to temp.wav in the current directory, replacing any earlier
            // file, so successive calls share one file.
            string fname = System.IO.Directory.GetCurrentDirectory() + @"\temp.wav";
            string url = "http://translate.google.cn/translate_tts?ie=UTF-8&q=" + strvo + "&tl=" + strResultLan + "&prev=input";
            try
            {
                System.Net.HttpWebRequest http = (System.Net.HttpWebRequest)System.Net.HttpWebRequest.Create(url);
                http.Headers.Add("Translate: f");
                http.Credentials = System.Net.CredentialCache.DefaultCredentials;
                using (System.Net.HttpWebResponse httpWebResponse = (System.Net.HttpWebResponse)http.GetResponse())
                using (System.IO.Stream httpResponseStream = httpWebResponse.GetResponseStream())
                using (System.IO.FileStream fs = System.IO.File.Open(fname, System.IO.FileMode.Create, System.IO.FileAccess.Write))
                {
                    byte[] myByte = new byte[8192];
                    // Copies in 8 KB chunks until Read returns 0.
                    int count = httpResponseStream.Read(myByte, 0, myByte.Length);
                    while (count != 0)
                    {
                        fs.Write(myByte, 0, count);
                        count = httpResponseStream.Read(myByte, 0, myByte.Length);
                    }
                }
                // On success Retstring holds the file path; any failure sets it to null, unlike
                // the translation path, which stores a message.
                Retstring = fname;
            }
            catch
            {
                Retstring = null;
            }


        }
    }
}
