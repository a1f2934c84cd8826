using System;
using System.Data;
using System.IO;
using Artemis;
using Fenmenex.FC;

namespace ArtemisExample
{
    /// <summary>
    /// Row wrapper for the example's Note table, in the form of the generated table classes.
    /// </summary>
    public class Note_Class : AutoMidClass
    {
        public Note_Class() : base(4)
        {
            this.AutoSqlApp.M_TableName = "Note";
            this.TypeApp.Columns.Add("cNote", typeof(string));
            this.TypeApp.Columns.Add("sText", typeof(string));
            this.TypeApp.PrimaryKey = new DataColumn[] { this.TypeApp.Columns["cNote"] };
            this.DataApp.TableName = "Note";
            for (int j = 0; j <= this.TypeApp.Columns.Count - 1; j++)
                this.DataApp.Columns.Add(this.TypeApp.Columns[j].Caption, this.TypeApp.Columns[j].DataType);
            this.DataApp.Rows.Add(this.DataApp.NewRow());
            this.Index = 0;
        }
    }

    /// <summary>
    /// Usage: ArtemisExample.exe file.db — opens (or makes) the SQLite file, writes and reads a row
    /// through AutoMidClass, then makes the same row wrapper by name with Function_Class.CreateDC.
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            string file = args.Length > 0 ? args[0] : "example.db";
            DBCL.Msgmode = false;
            if (!File.Exists(file)) File.WriteAllBytes(file, new byte[0]);
            if (!DBCL.MainDBCL.SqliteDbcon(file)) return 1;
            DBCL.SQLCOM("create table if not exists Note(cNote text primary key, sText text)");

            Note_Class note = new Note_Class();
            note.M_SetValue("cNote", "1");
            note.M_SetValue("sText", "Hello from Artemis");
            Console.WriteLine("written: " + (note.M_RunInsertOrUpDate() == 0 ? "insert" : "update"));

            AutoMidClass byName = new Function_Class().CreateDC("Note_Class", "");
            byName.M_SetPkValue("1");
            if (!byName.M_CodeSelect()) return 1;
            Console.WriteLine(byName.GetType().Name + " read: " + byName.M_GetValue("sText"));
            DBCL.MainDBCL.SQLiteClose();
            return 0;
        }
    }
}
