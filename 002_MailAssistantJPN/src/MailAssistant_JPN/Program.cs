using System;
using System.Windows.Forms;

namespace MailAssistant_JPN
{
    static class Program
    {
        /// <summary>
        /// "0" to "3" show AddDataWindow in that mode, "address" shows AccessWindows; on OK the
        /// chosen line is written to standard output.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            if (args.Length > 0 && args[0] == "address")
            {
                AccessWindows w = new AccessWindows();
                if (w.ShowDialog() == DialogResult.OK) Console.WriteLine(w.Address);
            }
            else
            {
                AddDataWindow w = new AddDataWindow();
                w.mode = args.Length > 0 ? int.Parse(args[0]) : 0;
                if (w.ShowDialog() == DialogResult.OK) Console.WriteLine(w.RetStr);
            }
        }
    }
}
