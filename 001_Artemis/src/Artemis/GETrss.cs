/*
 * Downloads an RSS feed and turns each item element into a row of a TableLoad with columns Index,
 * title, link, description and pubDate. GetTableload fetches on the calling thread and returns the
 * table. StartReadRss fetches on a new thread and raises GetDataed there when done. Both paths
 * keep the URL and the result in the shared Url and RetTable fields, so overlapping fetches on one
 * instance overwrite each other.
 */
using System;
using System.Xml ;
using System.Net ;

namespace Artemis 
{
    public class GetRss
    {
        public TableLoad RetTable = new TableLoad();
        string Url;
        public event EventHandler GetDataed;
        
        public GetRss()
        {
            // The empty handler keeps GetDataed non-null, so it can be raised without a null
            // check.
            GetDataed += new EventHandler(GetRss_GetDataed);
        }
        public void StartReadRss(string Urlx)
        {
            Url = Urlx;
            System.Threading.ThreadStart start = new System.Threading.ThreadStart(runGetTableload);
            System.Threading.Thread thread = new System.Threading.Thread(start);
            thread.Start();
        }
        void GetRss_GetDataed(object send, EventArgs e)
        {

        }
        void runGetTableload()
        {
            _GetTableload();
            // Raised on the worker thread, so handlers that touch Windows Forms controls must
            // marshal to the UI thread.
            GetDataed(this, new EventArgs());
        }
        public TableLoad GetTableload(string Urlx)
        {
            Url = Urlx;
            _GetTableload();
            return RetTable;
        }
        void _GetTableload()
        {
            // A new table is made for every fetch; any failure replaces it with null, so callers
            // and GetDataed handlers must check RetTable for null.
            RetTable = new TableLoad();
            try
            {
                WebRequest wr = WebRequest.Create(Url);
                XmlDocument doc = new XmlDocument();
                using (WebResponse res = wr.GetResponse())
                using (XmlReader reader = XmlReader.Create(res.GetResponseStream()))
                {
                    doc.Load(reader);
                }
                int indexn = 0;
                RetTable.Columns.Add("Index", indexn.GetType());
                RetTable.Columns.Add("title");
                RetTable.Columns.Add("link");
                RetTable.Columns.Add("description");
                RetTable.Columns.Add("pubDate");
                for (int a = 0; a < doc.ChildNodes.Count; a++)
                {

                    if (doc.ChildNodes[a].Name.Equals("rss"))
                    {
                        // Only the first child of the rss element, normally channel, is scanned
                        // for item elements.
                        XmlNode cnode = doc.ChildNodes[a].FirstChild;
                        for (int b = 0; b < cnode.ChildNodes.Count; b++)
                        {
                            if (cnode.ChildNodes[b].Name.Equals("item"))
                            {
                                RetTable.Add();
                                for (int c = 0; c < cnode.ChildNodes[b].ChildNodes.Count; c++)
                                {
                                    string colname = cnode.ChildNodes[b].ChildNodes[c].Name;
                                   
                                        // Child elements whose names match no column, such as
                                        // guid, are skipped.
                                        if (RetTable.Columns.IndexOf(colname) != -1)
                                        {
                                            RetTable.Set_Value(indexn, colname, cnode.ChildNodes[b].ChildNodes[c].InnerText);
                                            
                                        }

                                }
                                // Index is 1-based, while indexn, the 0-based count of items so
                                // far, addresses the row just added.
                                RetTable.Set_Value(indexn, "Index", indexn+1);
                                indexn++;
                            }
                        }
                    }

                }
            }
            catch
            {
                RetTable = null;
            }
            }
        }
    }
