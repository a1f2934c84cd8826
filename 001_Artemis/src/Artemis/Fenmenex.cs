/*
 * Helpers around ADO.NET DataTables and DataSets. VAS adds display columns named after a field
 * plus "_View", holding formatted dates, formatted numbers, or values mapped through a
 * "key:text,key:text" list. VAS also turns loose values into dates, or into numbers clamped to a
 * range. AXPC writes a JavaScript alert into an ASP.NET page response. DbLOAD is a DataSet whose
 * Autoitem overloads build a TableLoad from SQL text, from an AutoLoad column layout or from
 * delimited file data, and put it in place of any table of the same name; its other members then
 * read, write, copy, total and compare cells by table name, row index and column name or number.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing.Imaging;
using System.Data.OracleClient;
using System.Data;
using System.Web;
using System.Windows.Forms;
using System.Windows.Controls;
using System.Collections;
using System.Net.Sockets;
using System.Xml.Serialization;
using System.Web.UI;

namespace Artemis
{
    /// <summary>
    /// Has no fields, so each method works only on its arguments and the static DBCL functions.
    /// </summary>
    public class VAS
    {

        /// <summary>
        /// Adds a string column named fieldname + "_View" and fills it with each row's date in the
        /// given format. DataColumnCollection.Add throws if that column already exists, so each
        /// field can be formatted once per table.
        /// </summary>
        public void AddDateSetFormat(DataTable dt, string fieldname, string format)
        { 
            string sfieldname = fieldname + "_View";
            dt.Columns.Add(sfieldname);
            for (int i = 0; i <= dt.Rows.Count - 1; i++)
            {
                // A cell whose Fu_All2String text is empty gets an empty display. Any other text
                // that Convert.ToDateTime cannot read throws out of the method, leaving the rows
                // before it filled.
                if (DBCL.Fu_All2String(dt.Rows[i][fieldname]) != "")
                {
                    dt.Rows[i][sfieldname] = Convert.ToDateTime(dt.Rows[i][fieldname]).ToString(format);
                }
                else
                {
                    dt.Rows[i][sfieldname] = "";
                }
            }
        }

        /// <summary>
        /// Same scheme as AddDateSetFormat, but through decimal: a cell holding 1234.5 with format
        /// "#,##0.00" shows "1,234.50" under a culture with comma grouping and a dot decimal point.
        /// </summary>
        public void AddNumberSetFormat(DataTable dt, string fieldname, string format)
        {
            string sfieldname = fieldname + "_View";
            dt.Columns.Add(sfieldname);
            for (int i = 0; i <= dt.Rows.Count - 1; i++)
            {
                if (DBCL.Fu_All2String(dt.Rows[i][fieldname]) != "")
                {
                    dt.Rows[i][sfieldname] = Convert.ToDecimal(dt.Rows[i][fieldname]).ToString(format);
                }
                else
                {
                    dt.Rows[i][sfieldname] = "";
                }
            }
        }

        public void AddTableViewFun(DataTable dt, string dFieldname, string Value)
        {
            // Maps codes to display text: Value "1:Yes,0:No" gives keys "1" and "0", and each row
            // whose dFieldname text is one of them gets the matching text in its "_View" column;
            // rows with any other value leave that cell unset. In a pair such as "a:b:c" only "a"
            // and "b" are used.
            System.Collections.Hashtable htcheckbox = new System.Collections.Hashtable();
            string sfieldname = dFieldname + "_View";
            dt.Columns.Add(sfieldname);
            char c1, c2;
            int ii;
            string cvalue;
            int i;

            try
            {
                //设置符号
                c1 = Convert.ToChar(",");
                c2 = Convert.ToChar(":");

                //先转换对应的值s
                ii = Value.Split(c1).Length;

                for (i = 0; i <= ii - 1; i++)
                {
                    cvalue = Value.Split(c1)[i];
                    // A pair without ":" or a repeated key throws; the catch logs the error and
                    // leaves every "_View" cell unset.
                    htcheckbox.Add(cvalue.Split(c2)[0], cvalue.Split(c2)[1]);
                }
            }
            catch (Exception ex)
            {
                DBCL.LogErrAdd(ex.Message);
                return;
            }

            for (int ix = 0; ix <= dt.Rows.Count - 1; ix++)
            {
                // Keys are strings, so each cell is looked up by its text; a numeric cell 1 matches
                // key "1".
                if (htcheckbox.Contains(Convert.ToString(dt.Rows[ix][dFieldname])))
                {
                    dt.Rows[ix][sfieldname] = htcheckbox[Convert.ToString(dt.Rows[ix][dFieldname])];
                }
            }
        }

        /// <summary>
        /// Formats the value as GetDateTimeData reads it. An empty Format falls back to
        /// "yyyy/MM/dd", where "/" becomes the current culture's date separator, and unreadable or
        /// empty input gives "".
        /// </summary>
        public string GetDateTimeString(object value, string Format)
        {
            DateTime? resule = GetDateTimeData(value);
            if (Format == "")
            {
                Format = "yyyy/MM/dd";
            }
            if (resule != null)
            {
                return resule.Value.ToString(Format);
            }
            else
            {
                return "";
            }
        }
        /// <summary>
        /// Does not throw for unreadable text: an empty Fu_All2String result and any
        /// Convert.ToDateTime failure both give null.
        /// </summary>
        public DateTime? GetDateTimeData(object value)
        {
            string Text = DBCL.Fu_All2String(value);
            try
            {
                if (Text != "")
                {
                    return Convert.ToDateTime(Text);
                }
                else
                {
                    return null;
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Strips thousands commas, then clamps to [minvalue, maxvalue]. The result's type varies:
        /// the comma-free string when in range, the boxed int bound when clamped, and 0 or null
        /// (chosen by IsNull) when Fu_IsM rejects the text. For example, "1,250" with max 1000 and
        /// min 0 becomes "1250", which is above 1000, so 1000 is returned.
        /// </summary>
        public object GetNumBerData(object value, int maxvalue, int minvalue, bool IsNull)
        {
            value = value.ToString().Replace(",", "");
            if (! DBCL.Fu_IsM(value))
            {
                if (IsNull)
                {
                    return null;
                }
                else
                {
                    return 0;
                }
            }
            // Max is checked before min, so when minvalue exceeds maxvalue the min wins: 15 with
            // max 10 and min 20 goes to 10, then to 20.
            if (Convert.ToDecimal(value) > Convert.ToDecimal(maxvalue))
            {
                value = maxvalue;
            }
            if (Convert.ToDecimal(value) < Convert.ToDecimal(minvalue))
            {
                value = minvalue;
            }
            return value;
        }

        /// <summary>
        /// Non-numeric input gives 0 here, never null.
        /// </summary>
        public object GetNumBerData(object value, int maxvalue, int minvalue)
        {
            return GetNumBerData(value, maxvalue, minvalue, false);
        }

        /// <summary>
        /// Convert.ToInt32 on a decimal rounds to the nearest integer with ties to even, so "2.5"
        /// becomes 2 and "3.5" becomes 4. Null comes back only when IsNull is true and the text is
        /// not numeric.
        /// </summary>
        public int? GetIntData(object value, int maxvalue, int minvalue, bool IsNull)
        {
            object data = GetNumBerData(value, maxvalue, minvalue, IsNull);
            if (data != null)
            {
                return Convert.ToInt32(Convert.ToDecimal(data));
            }
            else
            {
                return null;
            }
        }


        /// <summary>
        /// Same path as GetIntData but without rounding, so "12.75" within range stays 12.75.
        /// </summary>
        public decimal? GetDecimalData(object value, int maxvalue, int minvalue, bool IsNull)
        {
            object data = GetNumBerData(value, maxvalue, minvalue, IsNull);
            if (data != null)
            {
                return Convert.ToDecimal(data);
            }
            else
            {
                return null;
            }
        }
    }

    public class AXPC
    {

        /// <summary>
        /// 跳出信息訊息方塊
        /// </summary>
        /// <param name="msg"></param>
        public static bool WebMsgBox(string msg, System.Web.UI.Page pagex)
        {
            // JavaScriptStringEncode escapes quotes, backslashes and control characters so the
            // message stays inside the single-quoted alert argument. The script is written at the
            // response's current position, and any exception is logged and reported as false.
            try
            {
                pagex.Response.Write("<script>alert('" + HttpUtility.JavaScriptStringEncode(msg) + "');</script>");
                return true;
            }
            catch (Exception exp)
            {
                DBCL.LogErrAdd(exp.Message);
                return false;
            }
        }
 

    }

    /// <summary>
    /// A DataSet addressed by table name. Each loading overload builds a TableLoad and swaps it in
    /// only when that load succeeds, so a failed load leaves an existing table of that name
    /// untouched.
    /// </summary>
    public class DbLOAD : DataSet
    {
        public bool Autoitem(string sqldoc, string tablename, DBCLACT dbc)
        {
            TableLoad dt = new TableLoad();
            dt.TableName = tablename;
            if (dt.Autoitem(sqldoc, tablename, dbc))
            {
                if (Tables.IndexOf(tablename) != -1)
                {
                    Tables.Remove(tablename);
                }
                Tables.Add(dt);
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool Autoitem(string sqldoc, string tablename)
        {
            return Autoitem(sqldoc, tablename, DBCL.MainDBCL);
        }

        /// <summary>
        /// Loads every column and row of the named table through DBCL.MainDBCL. The name is placed
        /// directly into the SQL text, so it must be a valid table name in that SQL.
        /// </summary>
        public bool Autoitem(string tablename)
        {
            string sqldoc = "select * from " + tablename;
            return Autoitem(sqldoc, tablename, DBCL.MainDBCL);
        }

        /// <summary>
        /// 依據AutoLoad(DB)的欄位結構自動增加欄位
        /// </summary>
        /// <param name="tablef"></param>
        /// <param name="tablename"></param>
        /// <returns></returns>
        public bool Autoitem(AutoLoad tablef, string tablename)
        {
            TableLoad dt = new TableLoad();
            if (dt.Autoitem(tablef, tablename))
            {
                // An existing table with the same name is dropped first.
                if (Tables.IndexOf(tablename) != -1)
                {
                    Tables.Remove(tablename);
                }
                Tables.Add(dt);
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Appends one blank row. For a name not in the set, Tables[] returns null, and the
        /// resulting exception is logged and reported as false.
        /// </summary>
        public bool Add(string tablename)
        {
            try
            {
                DataRow dr = Tables[tablename].NewRow();
                Tables[tablename].Rows.Add(dr);
                return true;
            }
            catch (Exception exp)
            {
                DBCL.LogErrAdd(exp.Message);
                return false;
            }
        }

        /// <summary>
        /// 從CSV匯入資料
        /// </summary>
        /// <param name="filename">檔案名稱</param>
        /// <param name="tableformat">來源資料</param>
        /// <param name="tablename">目的Table</param>
        /// <param name="Vch">分割字元</param>
        /// <returns>回傳TRUE成功，失敗回傳F</returns>
        public bool Autoitem(string filename, AutoLoad tableformat, string tablename, string Vch)
        {
            AutoLoad Csvdata = new AutoLoad();
            // Creates the target table from tableformat's columns before the file is read. Rows
            // are split on Vch from index 0 to the end (0), in the system default encoding.
            Autoitem(tableformat, tablename);
            Csvdata.FileAutoitem(filename, Encoding.Default);
            return Autoitem(Csvdata, tableformat, tablename, 0, 0, Vch);
        }


        /// <summary>
        /// Same as the four-argument file import, but with the caller's encoding and row range. The
        /// empty table built from tableformat stays in place if the final import fails, and is
        /// replaced on success.
        /// </summary>
        public bool Autoitem(string filename, Encoding endcodex, AutoLoad tableformat, string tablename, int startindex, int endindex, string Vch)
        {
            AutoLoad Csvdata = new AutoLoad();
            Autoitem(tableformat, tablename);
            Csvdata.FileAutoitem(filename, endcodex);
            return Autoitem(Csvdata, tableformat, tablename, startindex, endindex, Vch);
        }

        /// <summary>
        /// Builds the table from rows already read into Csvdata, with tableformat supplying the
        /// columns.
        /// </summary>
        public bool Autoitem(AutoLoad Csvdata, AutoLoad tableformat, string tablename, int startindex, int endindex, string Vch)
        {
            TableLoad dt = new TableLoad();
            dt.TableName = tablename;
            if (dt.Autoitem(Csvdata, tableformat, tablename, startindex, endindex, Vch))
            {
                if (Tables.IndexOf(tablename) != -1)
                {
                    Tables.Remove(tablename);
                }
                Tables.Add(dt);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 以原來DataSet的欄位架構產生新的DataTable，資料中Copy與條件相同的資料
        /// </summary>
        /// <param name="TableName">Table名稱</param>
        /// <param name="Selectcommand">搜尋字串</param>
        /// <param name="OrderBycommand">排序字串</param>
        /// <returns>成功回傳新的Table，失敗回傳null</returns>
        public TableLoad Set_DataFindCopy(string TableName, string Selectcommand, string OrderBycommand)
        {
            // Clone copies only the schema, and a table held as a TableLoad clones to a TableLoad;
            // a table of another type fails the cast. An empty filter selects every row and an
            // empty sort keeps table order; a typical call passes ("Qty > 5", "Name DESC"). The
            // copy is not added to this DataSet, and any error is logged, shown and gives null.
            try
            {
                //建立與原本相同的欄位架構
                TableLoad dt = (TableLoad)Tables[TableName].Clone();

                //進行查詢
                DataRow[] dr = Tables[TableName].Select(Selectcommand, OrderBycommand);
                for (int i = 0; i <= dr.Length - 1; i++)
                {
                    // ImportRow copies the row's values and row state into the new table.
                    dt.ImportRow(dr[i]);
                }
                return dt;

            }
            catch (Exception exp)
            {
                DBCL.LogErrAdd(exp.Message);
                DBCL.FU_MsgShow(exp.Message);
                return null;
            }
        }

        /// <summary>
        /// 以原來DataSet的欄位架構產生新的DataTable，並排序
        /// </summary>
        /// <param name="TableName">Table名稱</param>
        /// <param name="OrderBycommand">排序字串</param>
        /// <returns></returns>
        public TableLoad OrderByCopy(string TableName, string OrderBycommand)
        {
            return Set_DataFindCopy(TableName, "", OrderBycommand);
        }

        /// <summary>
        /// 以原來DataSet的欄位架構產生新的DataTable，資料中Copy與條件相同的資料
        /// </summary>
        /// <param name="TableName">Table名稱</param>
        /// <param name="Selectcommand">搜尋字串</param>
        /// <returns></returns>
        public TableLoad Set_DataFindCopy(string TableName, string Selectcommand)
        {
            return Set_DataFindCopy(TableName, Selectcommand, "");
        }

        public object Get_Value(string TableName, int Rowndex, object item)
        {
            object resule;
            // The table, row and column lookups run before the try, so a missing table, an
            // out-of-range row or an unknown column throws to the caller. item is used as a column
            // index when Fu_IsM accepts it, and as a column name otherwise.
            if (DBCL.Fu_IsM(item))
            {
                resule = Tables[TableName].Rows[Rowndex][Convert.ToInt32(item)];
            }
            else
            {
                resule = Tables[TableName].Rows[Rowndex][DBCL.Fu_All2String(item)];
            }
            try
            {
                if (resule != null)
                {
                    if (DBCL.Fu_Cstype(resule) == "String")
                    {
                        return DBCL.Fu_All2String(resule);
                    }
                    else
                    {
                        return resule;
                    }
                }
                else
                {
                    if (DBCL.Fu_Cstype(resule) == "Number")
                    {
                        return 0;
                    }
                    else
                    {
                        return "";
                    }
                }
            }
            catch
            {
                return "";
            }

        }
        public object Get_Value(string TableName, string itemname)
        {
            // Reads row 0.
            return Get_Value(TableName, 0, itemname);
        }
        /// <summary>
        /// 取得資料計數
        /// </summary>
        /// <param name="TableName"></param>
        /// <returns></returns>
        public int Get_Count(string TableName)
        {
            // -1 means no table could be read: either the set is empty, or the lookup threw
            // because Tables[name] gives null for an unknown name. 0 means the table exists but
            // has no rows.
            if (Tables.Count == 0)
            {
                return -1;
            }
            try
            {
                if (Tables[TableName].Rows.Count < 1)
                {
                    return 0;
                }
                else
                {
                    return Tables[TableName].Rows.Count;
                }
            }
            catch
            {
                return -1;
            }
        }
        /// <summary>
        /// 取得總和
        /// </summary>
        /// <param name="tablename"></param>
        /// <param name="item"></param>
        /// <returns></returns>
        public double Find_Sum(string tablename, object item)
        {
            double resule = 0;
            try
            {
                for (int i = 0; i <= Get_Count(tablename) - 1; i++)
                {
                    resule = resule + Convert.ToDouble(Get_Value(tablename, i, item));
                }
                return resule;
            }
            catch (Exception exp)
            {
                DBCL.LogErrAdd(exp.Message);
                return 0;
            }
        }
        /// <summary>
        /// 取得最大
        /// </summary>
        /// <param name="tablename"></param>
        /// <param name="item"></param>
        /// <returns></returns>
        public double Find_Max(string tablename, object item)
        {
            // The first row's value starts the search, so a column of only negative values
            // yields its maximum; a table without rows yields 0.
            double dmax = 0;
            try
            {
                for (int i = 0; i <= Get_Count(tablename) - 1; i++)
                {
                    // Later rows replace the current value only when strictly larger: for -3, -7,
                    // -1, row 0 sets -3, row 1 leaves it, and row 2 makes it -1.
                    if (i == 0 || dmax < Convert.ToDouble(Get_Value(tablename, i, item)))
                    {
                        dmax = Convert.ToDouble(Get_Value(tablename, i, item));
                    }
                }
                return dmax;
            }
            catch (Exception exp)
            {
                DBCL.LogErrAdd(exp.Message);
                return 0;
            }
        }
        /// <summary>
        /// 設定資料(以欄位名稱)
        /// </summary>
        /// <param name="TableName">Table名稱</param>
        /// <param name="Rowndex">列索引</param>
        /// <param name="item">欄位名稱</param>
        /// <param name="Value">資料</param>
        /// <returns>T成功，F不成功</returns>
        public bool Set_Value(string TableName, int Rowndex, object item, object Value)
        {
            try
            {
                // The column is chosen as in Get_Value. Any failure, including a value the
                // column's type cannot take, returns false without logging.
                if (DBCL.Fu_IsM(item))
                {
                    Tables[TableName].Rows[Rowndex][Convert.ToInt32(item)] = Value;
                }
                else
                {
                    Tables[TableName].Rows[Rowndex][DBCL.Fu_All2String(item)] = Value;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// 設定資料(以欄位名稱)
        /// </summary>
        /// <param name="TableName"></param>
        /// <param name="item"></param>
        /// <param name="Value"></param>
        /// <returns></returns>
        public bool Set_Value(string TableName, object item, object Value)
        {
            // Writes to row 0.
            return Set_Value(TableName, 0, item, Value);
        }
        /// <summary>
        /// 與另一個DataSet進行比較
        /// </summary>
        /// <param name="OtherDbLOAD"></param>
        /// <returns></returns>
        public string DataCompare(DbLOAD OtherDbLOAD)
        {
            // Only the first table of each set is compared, and the first difference found decides
            // the code. The order is: 701 name, 702 column count, 703 column text at the same
            // position, 704 this set has more rows, 705 fewer rows, 706 a cell whose Fu_All2String
            // text differs (scanned row by row). Tables with matching names but 3 and 4 columns
            // give "702" without looking at rows. An exception, such as either set having no
            // tables, is logged, shown and gives "708".
            try
            {
                //比較Table名稱
                if (this.Tables[0].TableName != OtherDbLOAD.Tables[0].TableName)
                {
                    return "701";
                }
                //比較欄數
                if (this.Tables[0].Columns.Count != OtherDbLOAD.Tables[0].Columns.Count)
                {
                    return "702";
                }
                //比較標題
                int timei;
                for (timei = 0; timei <= this.Tables[0].Columns.Count - 1; timei++)
                {
                    if (this.Tables[0].Columns[timei].ToString() != OtherDbLOAD.Tables[0].Columns[timei].ToString())
                    {
                        return "703";
                    }
                }
                //比較筆數
                if (this.Tables[0].Rows.Count > OtherDbLOAD.Tables[0].Rows.Count)
                {
                    return "704";
                }
                if (this.Tables[0].Rows.Count < OtherDbLOAD.Tables[0].Rows.Count)
                {
                    return "705";
                }
                //比較Data
                for (int tri = 0; tri <= this.Tables[0].Rows.Count - 1; tri++)
                {
                    for (timei = 0; timei <= this.Tables[0].Columns.Count - 1; timei++)
                    {
                        if (DBCL.Fu_All2String(this.Tables[0].Rows[tri][timei]) != DBCL.Fu_All2String(OtherDbLOAD.Tables[0].Rows[tri][timei]))
                        {
                            return "706";
                        }
                    }
                }
                return "OK";
            }
            catch (Exception exp)
            {
                DBCL.LogErrAdd(exp.Message);
                DBCL.FU_MsgShow(exp.Message);
                return "708";
            }
        }

    }


}
