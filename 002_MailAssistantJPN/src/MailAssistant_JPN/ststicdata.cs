using System;
using System.IO;

namespace MailAssistant_JPN
{
    /// <summary>
    /// Settings shared by the dialogs.
    /// </summary>
    public static class ststicdata
    {
        /// <summary>
        /// The SQLite file the dialogs open: MailAssistant.db beside the program.
        /// </summary>
        public static string dbname = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MailAssistant.db");
    }
}
