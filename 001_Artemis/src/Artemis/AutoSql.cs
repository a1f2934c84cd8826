/*
 * Builds SQL statement text for one table from parallel name and value lists. Callers set
 * M_TableName, fill the column and value lists (and the where lists for conditions), pick a
 * dialect in M_Mode, then call a builder. Update, select and delete append the condition GetWhere
 * builds from the where lists. Each value is placed according to the category DBCL.Fu_Cstype
 * reports for it. Lists, mode and line-break setting persist between calls until Clear or
 * reassignment.
 */
using System;
using System.Windows.Forms;

namespace Artemis
{
    public class AutoSql
    {
        /// <summary>
        /// Chooses the dialect: M_SelectSqlDoc maps 0 to the SQL Server form, 1 to Access, 2 to
        /// MySQL and anything else to SelectSqlDoc_Other; the value 3 also makes insert, update and
        /// condition dates use to_date(...,'YYYY/MM/DD HH24:MI:SS').
        /// </summary>
        public int M_Mode = 0;

        /// <summary>
        /// Column names and their values, paired by index: entry i of M_ValueList is written for
        /// the column at entry i of M_FelidList, and that value's DBCL.Fu_Cstype category decides
        /// how it is quoted.
        /// </summary>
        public AutoLoad M_FelidList = new AutoLoad();
        public AutoLoad M_ValueList = new AutoLoad();
        /// <summary>
        /// Condition columns and values, paired by index the same way; GetWhere joins them with
        /// And, M_ObWhrere with Or.
        /// </summary>
        public AutoLoad M_WhereFelidList = new AutoLoad();
        public AutoLoad M_WhereValueList = new AutoLoad();
        public string M_TableName = "";
        /// <summary>
        /// Appended after list items and clauses; empty by default so statements come out on one
        /// line, while M_SetFromatMode makes them multi-line.
        /// </summary>
        private string LineBreak = "";

        public void M_SetNoFromatMode()
        {
            LineBreak = "";

        }
        public void M_SetFromatMode()
        {
            LineBreak = DBCL.Fu_All2String('\r') + DBCL.Fu_All2String('\n');
        }

        /// <summary>
        /// Empties all four lists but keeps M_TableName, M_Mode and the line-break setting, so the
        /// instance can build the next statement for the same table and dialect.
        /// </summary>
        public void Clear()
        {
            M_FelidList.Clear();
            M_ValueList.Clear();
            M_WhereFelidList.Clear();
            M_WhereValueList.Clear();

        }

        /// <summary>
        /// Returns an empty string when the column and value lists differ in length or have no
        /// entries. Columns A,B with a String value a and a Number value b give Insert Into
        /// T(A,B)Values('a',b), where a and b stand for each value's Fu_ToSqlString text.
        /// </summary>
        public string M_InsertSqlDoc()
        {
            string M_SqlDoc = "";

            // 個数チェック
            if (M_FelidList.Count != M_ValueList.Count)
            {
                return "";
            }
            if (M_FelidList.Count == 0)
            {
                return "";
            }

            string M_Char = "";
            M_SqlDoc = M_SqlDoc + "Insert Into " + M_TableName + "(" + this.LineBreak;
            // Every column but the last is followed by a comma; the last closes the column list
            // and opens the value list, so this loop must run before the value loop.
            for (int i = 0; i <= M_FelidList.Count - 1; i++)
            {
                if (i != M_FelidList.Count - 1)
                {
                    M_Char = "," + this.LineBreak;
                }
                else
                {
                    M_Char = ")Values(" + this.LineBreak;
                }
                M_SqlDoc = M_SqlDoc + DBCL.Fu_All2String(M_FelidList[i]) + M_Char;
            }

            for (int i = 0; i <= M_ValueList.Count - 1; i++)
            {
                if (i != M_ValueList.Count - 1)
                {
                    M_Char = "," + this.LineBreak;
                }
                else
                {
                    M_Char = ")" + this.LineBreak;
                }
                if (DBCL.Fu_Cstype(M_ValueList[i]) == "String")
                {
                    M_SqlDoc = M_SqlDoc + "'" + DBCL.Fu_ToSqlString(M_ValueList[i]) + "'" + M_Char;
                }
                else if (DBCL.Fu_Cstype(M_ValueList[i]) == "Number")
                {
                    M_SqlDoc = M_SqlDoc + DBCL.Fu_ToSqlString(M_ValueList[i]) + M_Char ;
                }
                else if (DBCL.Fu_Cstype(M_ValueList[i]) == "Byte[]")
                {
                    // Byte arrays are not written into the text; a positional ? marks where the
                    // command that runs this statement must supply them.
                    M_SqlDoc = M_SqlDoc + "?" + M_Char;
                }
                else if (DBCL.Fu_Cstype(M_ValueList[i]) == "Date")
                {
                    if (M_Mode == 3)
                    {
                        // A date whose text contains 1900 anywhere is written as null instead of a
                        // literal.
                        if (DBCL.Fu_ToSqlString(M_ValueList[i]).IndexOf("1900") != -1)
                        {
                            M_SqlDoc = M_SqlDoc + "null" + M_Char;
                        }
                        else
                        {
                            // Mode 3 passes the date text through to_date with an explicit
                            // year/month/day 24-hour format.
                            M_SqlDoc = M_SqlDoc + "to_date('" + DBCL.Fu_ToSqlString(M_ValueList[i]) + "','YYYY/MM/DD HH24:MI:SS')" + M_Char;
                        }
                    }
                    else
                    {
                        if (DBCL.Fu_ToSqlString(M_ValueList[i]).IndexOf("1900") != -1)
                        {
                            M_SqlDoc = M_SqlDoc + "null" + M_Char;
                        }
                        else
                        {
                            M_SqlDoc = M_SqlDoc + "'" + DBCL.Fu_ToSqlString(M_ValueList[i]) + "'" + M_Char;
                        }
                    }
                }
                else
                {
                    M_SqlDoc = M_SqlDoc + "'" + DBCL.Fu_ToSqlString(M_ValueList[i]) + "'" + M_Char;
                }

            }
            return M_SqlDoc;
        }


        /// <summary>
        /// Returns the length of the array DBCL.Fu_Stra yields for the text and "%"; GetWhere uses
        /// it to choose between equality and the two Like forms.
        /// </summary>
        private int  LikePartCount(string str)
        {
           return   DBCL.Fu_Stra(str, "%").Length;

        }
        /// <summary>
        /// Builds an Or group to append to an existing condition: columns A,B with values whose
        /// Fu_ToSqlString text is x and y give " And (A Like '%x%' Or B Like '%y%')". Every value
        /// is wrapped in % regardless of its category; an empty string comes back when the lists
        /// differ or are empty.
        /// </summary>
        public string M_ObWhrere()
        {

            // 個数チェック
            if (M_WhereFelidList.Count != M_WhereValueList.Count || M_WhereFelidList.Count == 0)
            {
                return "";
            }

            // Wereを作成
            string WhereDoc = " And (";

            for (int i = 0; i <= M_WhereFelidList.Count - 1; i++)
            {
                WhereDoc = WhereDoc + DBCL.Fu_All2String(M_WhereFelidList[i]) + " Like '%" + DBCL.Fu_ToSqlString(M_WhereValueList[i]) + "%'";
                
                if (i == M_WhereFelidList.Count - 1)
                {
                    WhereDoc = WhereDoc + ")" ;
                }
                else
                {
                    WhereDoc = WhereDoc + " Or ";
                }

            }

            return WhereDoc;

        }


        /// <summary>
        /// Joins the where entries with And. Returns an empty string when the lists differ in
        /// length, though every caller checks that first; with no entries it returns only the
        /// always-true start.
        /// </summary>
        private string GetWhere()
        {

            // 個数チェック
            if (M_WhereFelidList.Count != M_WhereValueList.Count)
            {
                return "";
            }

            // Wereを作成
            string WhereDoc = " Where '1'='1' ";
            string PosStr = "";
            string PosEonStr = "";
            for (int i = 0; i <= M_WhereFelidList.Count - 1; i++)
            {
                // The count picks the comparison for string-like values: 1 or less gives A='v', 2
                // gives A Like 'v%', more gives A Like '%v%'. Numbers, mode-3 dates and byte
                // arrays ignore this choice.
                if (LikePartCount(DBCL.Fu_All2String(M_WhereValueList[i])) <=1 )
                {
                    PosStr = "='";
                    PosEonStr = "'" + this.LineBreak;
                }
                else if (LikePartCount(DBCL.Fu_All2String(M_WhereValueList[i])) == 2)
                {
                    PosStr = " Like '";
                    PosEonStr = "%'" + this.LineBreak;
                }
                else
                {
                    PosStr = " Like '%";
                    PosEonStr = "%'" + this.LineBreak;
                }

                if (DBCL.Fu_Cstype(M_WhereValueList[i]) == "String")
                {
                    WhereDoc = WhereDoc + " And " + DBCL.Fu_All2String(M_WhereFelidList[i]) + PosStr + DBCL.Fu_ToSqlString(M_WhereValueList[i]) + PosEonStr;
                }
                else if (DBCL.Fu_Cstype(M_WhereValueList[i]) == "Number")
                {
                    // Numbers are always compared with = and left unquoted, and add no line break.
                    WhereDoc = WhereDoc + " And " + DBCL.Fu_All2String(M_WhereFelidList[i]) + "=" + DBCL.Fu_ToSqlString(M_WhereValueList[i]);
                }
                else if (DBCL.Fu_Cstype(M_WhereValueList[i]) == "Date")
                {
                    // Mode 3 matches dates exactly through to_date; other modes treat them like
                    // strings, including the Like choice above.
                    if (M_Mode == 3)
                    {
                        WhereDoc = WhereDoc + " And " + DBCL.Fu_All2String(M_WhereFelidList[i]) + "=to_date('" + DBCL.Fu_ToSqlString(M_WhereValueList[i]) + "','YYYY/MM/DD HH24:MI:SS')";
                    }
                    else
                    {
                        WhereDoc = WhereDoc + " And " + DBCL.Fu_All2String(M_WhereFelidList[i]) + PosStr + DBCL.Fu_ToSqlString(M_WhereValueList[i]) + PosEonStr;
                    }
                }
                else if (DBCL.Fu_Cstype(M_WhereValueList[i]) == "Byte[]")
                {
                    // The byte value becomes a ? placeholder for the executing command to bind.
                    WhereDoc = WhereDoc + " And " + DBCL.Fu_All2String(M_WhereFelidList[i]) + "=?";
                }
                else
                {
                    WhereDoc = WhereDoc + " And " + DBCL.Fu_All2String(M_WhereFelidList[i]) + PosStr + DBCL.Fu_ToSqlString(M_WhereValueList[i]) + PosEonStr;
                }
            }
            return WhereDoc;
        }
        /// <summary>
        /// Builds Update T Set A='a',B=b followed by GetWhere's clause. The column count must not
        /// be zero, but the where lists may be empty, in which case the only condition is '1'='1'
        /// and every row is matched.
        /// </summary>
        public string M_UpdateSqlDoc()
        {
            string M_SqlDoc = "";

            // 個数チェック
            if (M_FelidList.Count != M_ValueList.Count)
            {
                return "";
            }


            // 個数チェック
            if (M_WhereFelidList.Count != M_WhereValueList.Count)
            {
                return "";
            }

            if (M_FelidList.Count == 0)
            {
                return "";
            }

            //UpDateを作成
            M_SqlDoc = M_SqlDoc + " Update " + M_TableName + " Set " + this.LineBreak;
            string pos = "";
            for (int i = 0; i <= M_ValueList.Count - 1; i++)
            {
                if (i != M_ValueList.Count - 1)
                {
                    pos = ","+ this.LineBreak;
                }
                else
                {
                    // The last assignment ends with a space so the appended Where does not run
                    // into it.
                    pos = " " + this.LineBreak;
                }
                if (DBCL.Fu_Cstype(M_ValueList[i]) == "String")
                {
                    M_SqlDoc = M_SqlDoc + DBCL.Fu_All2String(M_FelidList[i]) + "='" + DBCL.Fu_ToSqlString(M_ValueList[i]) + "'" + pos;
                }
                else if (DBCL.Fu_Cstype(M_ValueList[i]) == "Number")
                {
                    M_SqlDoc = M_SqlDoc + DBCL.Fu_All2String(M_FelidList[i]) + "=" + DBCL.Fu_ToSqlString(M_ValueList[i]) + pos;
                }
                else if (DBCL.Fu_Cstype(M_ValueList[i]) == "Byte[]")
                {
                    M_SqlDoc = M_SqlDoc + DBCL.Fu_All2String(M_FelidList[i]) + "=?"  + pos;
                }
                else if (DBCL.Fu_Cstype(M_ValueList[i]) == "Date")
                {
                    if (M_Mode == 3)
                    {
                        if (DBCL.Fu_ToSqlString(M_ValueList[i]).IndexOf("1900") != -1)
                        {
                            M_SqlDoc = M_SqlDoc + DBCL.Fu_All2String(M_FelidList[i]) + "=null" + pos;
                        }
                        else
                        {
                            M_SqlDoc = M_SqlDoc + DBCL.Fu_All2String(M_FelidList[i]) + "=to_date('" + DBCL.Fu_ToSqlString(M_ValueList[i]) + "','YYYY/MM/DD HH24:MI:SS')" + pos;
                        }
                    }
                    else
                    {
                        if (DBCL.Fu_ToSqlString(M_ValueList[i]).IndexOf("1900") != -1)
                        {
                            M_SqlDoc = M_SqlDoc + DBCL.Fu_All2String(M_FelidList[i]) + "=null" + pos;
                        }
                        else
                        {
                            M_SqlDoc = M_SqlDoc + DBCL.Fu_All2String(M_FelidList[i]) + "='" + DBCL.Fu_ToSqlString(M_ValueList[i]) + "'" + pos;
                        }
                    }
                }
                else
                {
                    M_SqlDoc = M_SqlDoc + DBCL.Fu_All2String(M_FelidList[i]) + "='" + DBCL.Fu_ToSqlString(M_ValueList[i]) + "'" + pos;
                }
            }

            return  M_SqlDoc + GetWhere();

        }
    
        /// <summary>
        /// Builds the select for the current mode. The values serve only through their Fu_Cstype
        /// category, which picks each column's null replacement; they are not filters.
        /// </summary>
        public string M_SelectSqlDoc()
        {
            // With no values given, one empty string per column is added so the count check
            // passes. These stay in M_ValueList until Clear, and every column then gets whatever
            // category Fu_Cstype gives an empty string.
            if (M_ValueList.Count == 0)
            {for (int i = 0; i <= M_FelidList.Count - 1;i++)
            {
                M_ValueList.Add("");
            }
            }
            // 個数チェック
            if (M_FelidList.Count != M_ValueList.Count)
            {
                return "";
            }


            // 個数チェック
            if (M_WhereFelidList.Count != M_WhereValueList.Count)
            {
                return "";
            }
            if (M_FelidList.Count == 0)
            {
                return "";
            }

            // Modes 0, 1 and 2 choose a dialect-specific form; 3, 4 and every other value reach
            // SelectSqlDoc_Other, because each earlier branch returns.
            if (M_Mode == 0)
            {
                return SelectSqlDoc_SQLSERVER(); 
            }
            else if (M_Mode == 1)
            {
                return SelectSqlDoc_Access(); 
            }
            else if (M_Mode == 2)
            {
                return SelectSqlDoc_Mysql(); 
            }
            else if (M_Mode == 3)
            {
                return SelectSqlDoc_Other();
            } if (M_Mode == 4)
            {
                return SelectSqlDoc_Other();
            }
            else
            {
                return SelectSqlDoc_Other();
            }


        }

        /// <summary>
        /// Selects each column as T.A As A with no null replacement, and is the only select form
        /// that puts a line break before the Where.
        /// </summary>
        private string SelectSqlDoc_Other()
        {
            string M_Char = "";
            string M_SqlDoc = "Select " + this.LineBreak;

            for (int i = 0; i <= M_ValueList.Count - 1; i++)
            {
                if (i != M_ValueList.Count - 1)
                {
                    M_Char = "," + this.LineBreak;
                }
                else
                {
                    M_Char = " " + this.LineBreak;
                }

                M_SqlDoc = M_SqlDoc + " " + M_TableName + "." + DBCL.Fu_All2String(M_FelidList[i]) + " As " + DBCL.Fu_All2String(M_FelidList[i]) + M_Char;
            }

            M_SqlDoc = M_SqlDoc + "From " + M_TableName + " ";
            return M_SqlDoc + this.LineBreak + GetWhere();

        }

        /// <summary>
        /// Wraps string columns in IfNull(...,'') and number columns in IfNull(...,0) so nulls come
        /// back as empty text or zero; dates, byte arrays and other categories are selected as they
        /// are.
        /// </summary>
        private string SelectSqlDoc_Mysql()
        {
            string M_Char = "";
            string M_SqlDoc = "Select " + this.LineBreak;

            for (int i = 0; i <= M_ValueList.Count - 1; i++)
            {
                if (i != M_ValueList.Count - 1)
                {
                    M_Char = "," + this.LineBreak;
                }
                else
                {
                    M_Char = " " + this.LineBreak;
                }
                if (DBCL.Fu_Cstype(M_ValueList[i]) == "String")
                {
                    M_SqlDoc = M_SqlDoc + "IfNull(" + M_TableName + "." + DBCL.Fu_All2String(M_FelidList[i]) + ",'') As " + DBCL.Fu_All2String(M_FelidList[i]) + M_Char;
                }
                else if (DBCL.Fu_Cstype(M_ValueList[i]) == "Number")
                {
                    M_SqlDoc = M_SqlDoc + "IfNull(" + M_TableName + "." + DBCL.Fu_All2String(M_FelidList[i]) + ",0) As " + DBCL.Fu_All2String(M_FelidList[i])  + M_Char;
                }
                else if (DBCL.Fu_Cstype(M_ValueList[i]) == "Byte[]")
                {
                    M_SqlDoc = M_SqlDoc + " " + M_TableName + "." + DBCL.Fu_All2String(M_FelidList[i]) + " As " + DBCL.Fu_All2String(M_FelidList[i]) + M_Char;
                }
                else
                {
                    M_SqlDoc = M_SqlDoc + " " + M_TableName + "." + DBCL.Fu_All2String(M_FelidList[i]) + "  As " + DBCL.Fu_All2String(M_FelidList[i]) + M_Char;
                }
            }

            M_SqlDoc = M_SqlDoc + "From " + M_TableName + " ";
            return M_SqlDoc + GetWhere();
        }

        /// <summary>
        /// Uses iif(IsNull(col),'',col) for strings, dates and other categories and
        /// iif(IsNull(col),0,col) for numbers; byte arrays are left untouched.
        /// </summary>
        private string SelectSqlDoc_Access()
        {

            string M_Char = "";
            string M_SqlDoc = "Select " + this.LineBreak;

            for (int i = 0; i <= M_ValueList.Count - 1; i++)
            {
                if (i != M_ValueList.Count - 1)
                {
                    M_Char = "," + this.LineBreak;
                }
                else
                {
                    M_Char = " " + this.LineBreak;
                }
                if (DBCL.Fu_Cstype(M_ValueList[i]) == "String")
                {
                    M_SqlDoc = M_SqlDoc + "iif(IsNull(" + M_TableName + "." + DBCL.Fu_All2String(M_FelidList[i]) + "),'',"
                    + M_TableName + "." + DBCL.Fu_All2String(M_FelidList[i]) + ") As " + DBCL.Fu_All2String(M_FelidList[i]) + M_Char;
                }
                else if (DBCL.Fu_Cstype(M_ValueList[i]) == "Number")
                {
                    M_SqlDoc = M_SqlDoc + "iif(IsNull(" + M_TableName + "." + DBCL.Fu_All2String(M_FelidList[i]) + "),0,"
                     + M_TableName + "." + DBCL.Fu_All2String(M_FelidList[i]) + ") As " + DBCL.Fu_All2String(M_FelidList[i]) + M_Char;
                }
                else if (DBCL.Fu_Cstype(M_ValueList[i]) == "Byte[]")
                {
                    M_SqlDoc = M_SqlDoc + " " + M_TableName + "." + DBCL.Fu_All2String(M_FelidList[i]) + " As " + DBCL.Fu_All2String(M_FelidList[i]) + M_Char;
                }
                else
                {
                    M_SqlDoc = M_SqlDoc + "iif(IsNull(" + M_TableName + "." + DBCL.Fu_All2String(M_FelidList[i]) + "),'',"
                   + M_TableName + "." + DBCL.Fu_All2String(M_FelidList[i]) + ") As " + DBCL.Fu_All2String(M_FelidList[i]) + M_Char;
                }
            }

            M_SqlDoc = M_SqlDoc + "From " + M_TableName + " ";

            return M_SqlDoc +GetWhere();

        }

        /// <summary>
        /// Replaces nulls per category: strings are right-trimmed and default to '', numbers
        /// default to 0, and dates become style-120 text (yyyy-mm-dd hh:mi:ss) in a Char(20), which
        /// pads the 19 characters with a trailing space.
        /// </summary>
        private string SelectSqlDoc_SQLSERVER() 
        {

            string M_Char = "";
            string M_SqlDoc = "Select " + this.LineBreak;

            for (int i = 0; i <= M_ValueList.Count - 1; i++)
            {
                if (i != M_ValueList.Count - 1)
                {
                    M_Char = "," + this.LineBreak;
                }
                else
                {
                    M_Char = " " + this.LineBreak;
                }
                if (DBCL.Fu_Cstype(M_ValueList[i]) == "String")
                {
                    M_SqlDoc = M_SqlDoc + "IsNull(RTrim("  + M_TableName + "." + DBCL.Fu_All2String(M_FelidList[i]) + "),'') As "
                    + DBCL.Fu_All2String(M_FelidList[i]) + M_Char;
                }
                else if (DBCL.Fu_Cstype(M_ValueList[i]) == "Number")
                {
                    M_SqlDoc = M_SqlDoc + "IsNull(" + M_TableName + "." + DBCL.Fu_All2String(M_FelidList[i]) + ",0) As "
                        + DBCL.Fu_All2String(M_FelidList[i]) + M_Char;
                }
                else if (DBCL.Fu_Cstype(M_ValueList[i]) == "Date")
                {
                    // The 1900 fallback contains 1900, so inserts and updates built from a
                    // selected null date write it back as null.
                    M_SqlDoc = M_SqlDoc + "IsNull(Convert(Char(20)," + M_TableName + "." + DBCL.Fu_All2String(M_FelidList[i]) + ",120),'1900-01-01 00:00:00') As "
                        + DBCL.Fu_All2String(M_FelidList[i]) + M_Char;
                }
                else if (DBCL.Fu_Cstype(M_ValueList[i]) == "Byte[]")
                {
                    M_SqlDoc = M_SqlDoc + " " + M_TableName + "." + DBCL.Fu_All2String(M_FelidList[i]) + " As " + DBCL.Fu_All2String(M_FelidList[i]) + M_Char;
                }
                else 
                {
                    M_SqlDoc = M_SqlDoc + "IsNull(RTrim(" + M_TableName + "." + DBCL.Fu_All2String(M_FelidList[i]) + "),'') As "
                        + DBCL.Fu_All2String(M_FelidList[i]) + M_Char;
                }
               
            }

            M_SqlDoc = M_SqlDoc + "From " + M_TableName + " " ;
            return M_SqlDoc + GetWhere();
            
        }

        /// <summary>
        /// Builds Delete From T followed by GetWhere's clause, and returns an empty string when the
        /// where lists differ or are empty, so each delete it produces carries at least one
        /// condition.
        /// </summary>
        public string M_DeleteSqlDoc()
        {

            // 個数チェック
            if (M_WhereFelidList.Count != M_WhereValueList.Count)
            {
                return "";
            }


            // 個数チェック

            if (M_WhereFelidList.Count == 0)
            {
                return "";
            }

           string M_SqlDoc = "Delete " + "From " + M_TableName + this.LineBreak;

            return M_SqlDoc + GetWhere();

        }
    }
}
