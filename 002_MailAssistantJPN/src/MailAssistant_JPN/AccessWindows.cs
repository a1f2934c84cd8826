/*
 * Fills a list with one "name:address" line per entry of the second Outlook address list. When the
 * user picks a line by button or double-click, it stores that line in Address and closes the
 * dialog with OK. Address stays empty unless a pick happens, so callers should read it only after
 * an OK result.
 */
using System;
using System.Windows.Forms;

namespace MailAssistant_JPN
{
    public partial class AccessWindows : Form
    {
        /// <summary>
        /// Holds the whole chosen list line: the FullName or "NoName", a colon, then the
        /// Email1Address. It is not just the mail address.
        /// </summary>
        public  string Address = "";


        public AccessWindows()
        {
            InitializeComponent();
        }

        private void AccessWindows_Load(object sender, EventArgs e)
        {
            Microsoft.Office.Interop.Outlook.ApplicationClass ot = new Microsoft.Office.Interop.Outlook.ApplicationClass();
            Microsoft.Office.Interop.Outlook.NameSpace ns = ot.GetNamespace("MAPI");
            Microsoft.Office.Interop.Outlook.AddressList ad;
            Microsoft.Office.Interop.Outlook.AddressEntries com; // 連絡先

            ad = ns.AddressLists[1];          // 連絡先取得  1:連絡先 0:Global Address Lists
            com = ad.AddressEntries;         // 連絡先の内容

            // Outlook collections are 1-based, so n runs from 1 to Count inclusive. Count is read
            // once into c before the loop starts.
            for (int c = com.Count, n = 1; n <= c; n++)
            {
                Microsoft.Office.Interop.Outlook.AddressEntry adrEntry = com[n];	// 個別連絡先
                Microsoft.Office.Interop.Outlook.ContactItem ct = adrEntry.GetContact();
                string strJigyousyo = "NoName:";
                if (ct.FullName != null)
                {
                    strJigyousyo = ct.FullName + ":";
                }
                listBox1.Items.Add(strJigyousyo + ct.Email1Address);
            }
            if (listBox1.Items.Count > 0)
            {
                listBox1.SelectedIndex = 0;
            }
            // Quit is reached only after the loop has finished, and it ends the Outlook instance
            // created at the top of this handler.
            ot.Quit();
        }
        #region ボタン

        private void button1_Click(object sender, EventArgs e)
        {
            if (listBox1.SelectedItem == null)
            {
                return;
            }
            Address = listBox1.SelectedItem.ToString();
            DialogResult = DialogResult.OK;
        }
        #endregion

        private void listBox1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (listBox1.SelectedItem == null)
            {
                return;
            }
            Address = listBox1.SelectedItem.ToString();
            DialogResult = DialogResult.OK;
        }
    }
}
