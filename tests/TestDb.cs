using System;
using System.IO;
using Artemis;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// A fresh SQLite file for one test, made from the given SQL through the sqlite3 shell.
    /// </summary>
    static class TestDb
    {
        public static string Make(string sql)
        {
            DBCL.Msgmode = false;
            string file = Path.Combine(Path.GetTempPath(), "artemis_" + Guid.NewGuid().ToString("N") + ".db");
            string script = file + ".sql";
            File.WriteAllText(script, sql);
            var p = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("sh", "-c \"sqlite3 '" + file + "' < '" + script + "'\"") { UseShellExecute = false });
            p.WaitForExit();
            if (p.ExitCode != 0) throw new Exception("sqlite3 failed on " + script);
            return file;
        }
    }
}
