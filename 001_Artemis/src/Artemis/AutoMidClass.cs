/*
 * Maps one database table onto an in-memory row editor and generates SQL for it. A schema table
 * (TypeApp) supplies column names, types and the primary key. A data table (DataApp) holds the
 * rows, and Index picks the current row. Each SQL method clears the shared AutoSql builder, fills
 * its field, value and where lists from TypeApp and the current row, then has it render insert,
 * update, select or delete text. Select-all, filter and fuzzy selects run that text through a
 * DBCLACT connection, replace DataApp with the result, and reset Index to 0 when rows come back.
 */
using System;
using System.Linq;

using System.Data;

using System.Windows;
using System.Windows.Controls;

using System.Data.SqlClient;
using System.Data.OracleClient;
using System.Data.SQLite;

namespace Artemis
{
    public class AutoMidClass
    {
        /// <summary>
        /// Row of DataApp that every single-row method reads and writes; CheckPk refuses SQL
        /// generation when it is at or past DataApp.Rows.Count, but M_SetValue and M_GetValue do
        /// not check it.
        /// </summary>
        public int Index;
        /// <summary>
        /// Copy of the dialect mode that is also stored in AutoSqlApp.M_Mode; every constructor
        /// sets both.
        /// </summary>
        public int M_nMode;
        /// <summary>
        /// When true, CheckPk treats the first key column as generated by the database: it must
        /// still be DBNull for key-based SQL to be built, and the insert then leaves it out.
        /// </summary>
        public bool PkAuToMode;

        public void M_SetFormatMode()
        {
            AutoSqlApp.M_SetFromatMode();
        }
        public void M_SetNoFormatMode()
        {
            AutoSqlApp.M_SetNoFromatMode();
        }

        /// <summary>
        /// Shared SQL builder whose lists are cleared and refilled by each SQL-producing method, so
        /// its contents reflect only the most recent call.
        /// </summary>
        protected AutoSql AutoSqlApp = new AutoSql();
        /// <summary>
        /// DataApp holds the editable rows; TypeApp holds the schema (columns and PrimaryKey) that
        /// decides which fields go into each statement.
        /// </summary>
        protected TableLoad DataApp=new TableLoad();
        protected TableLoad TypeApp=new TableLoad();


        /// <summary>
        /// Sets only the dialect mode; the data and schema tables stay empty.
        /// </summary>
        public AutoMidClass(int mode)
        {
            AutoSqlApp.M_Mode = mode;
            M_nMode = mode;
        }
        /// <summary>
        /// Keeps the caller's table references rather than copies, so edits made through this
        /// object show up in the caller's tables.
        /// </summary>
        public AutoMidClass(TableLoad datatable, TableLoad typetable, int mode)
        {
            this.DataApp = datatable;
            this.TypeApp = typetable;
            AutoSqlApp.M_Mode = mode;
            M_nMode = mode;
        }
        /// <summary>
        /// Reads the schema from a caller-supplied query instead of the generated probe, then
        /// prepares DataApp the same way AutoMidClassFU does.
        /// </summary>
        private void AutoMidClassBySqlFU(string sqldoc, string tablename, int mode, DBCLACT dbc)
        {
            AutoSqlApp.M_Mode = mode;
            M_nMode = mode;
            AutoSqlApp.M_TableName = tablename;
            TypeApp.Autoitem(sqldoc, tablename, dbc, true);
            DataApp.TableName = tablename;
            // Copies each column's caption and type in order, so DataApp columns line up by
            // position with TypeApp, which the by-index loops elsewhere rely on.
            for (int i = 0; i <= TypeApp.Columns.Count - 1; i++)
            {
                DataApp.Columns.Add(TypeApp.Columns[i].Caption, TypeApp.Columns[i].DataType);
            }
            // Adds one empty row so Index 0 is valid right after construction; its fields start as
            // DBNull and stay out of insert and filter SQL until set.
            DataApp.Rows.Add(DataApp.NewRow());
        }
        /// <summary>
        /// Builds a one-row probe query in the dialect picked by mode, so Autoitem can read the
        /// table's columns and key without loading every row.
        /// </summary>
        private void AutoMidClassFU(string tablename, int mode, DBCLACT dbc)
        {
            string SqlChar = "";
            AutoSqlApp.M_Mode = mode;
            M_nMode = mode;
            AutoSqlApp.M_TableName = tablename;
            // Modes 0, 1 and any unlisted value use "top 1"; 2 and 4 use "Limit 1"; 3 uses "where
            // rownum=1". For table Users and mode 3 the probe is "select  * from Users where
            // rownum=1".
            if (mode == 0)
            {
                SqlChar = "select top 1 * from " + tablename;
            }
            else if (mode == 1)
            {
                SqlChar = "select top 1 * from " + tablename;
            }
            else if (mode == 2)
            {
                SqlChar = "select  * from " + tablename + " Limit 1";
            }
            else if (mode == 3)
            {
                SqlChar = "select  * from " + tablename + " where rownum=1";
            }
            else if (mode == 4)
            {
                SqlChar = "select  * from " + tablename + " Limit 1";
            }
            else
            {
                SqlChar = "select top 1 * from " + tablename;
            }
            TypeApp.Autoitem(SqlChar, tablename, dbc, true);
            DataApp.TableName = tablename;
            for (int i = 0; i <= TypeApp.Columns.Count - 1; i++)
            {
                DataApp.Columns.Add(TypeApp.Columns[i].Caption, TypeApp.Columns[i].DataType);
            }
            DataApp.Rows.Add(DataApp.NewRow());
        }

        public AutoMidClass(string tablename, int mode)
        {
            AutoMidClassFU(tablename, mode, DBCL.MainDBCL);
        }
        public AutoMidClass(string tablename, int mode, DBCLACT dbc)
        {
            AutoMidClassFU(tablename, mode, dbc);
        }

        public AutoMidClass(string sqldoc, string tablename, int mode)
        {
            AutoMidClassBySqlFU(sqldoc, tablename, mode, DBCL.MainDBCL);
        }
        public AutoMidClass(string sqldoc, string tablename, int mode,DBCLACT dbc)
        {
            AutoMidClassBySqlFU(sqldoc, tablename, mode, dbc);
        }
        /// <summary>
        /// Replaces DataApp with an empty copy of its schema, calls Add on it and moves Index back
        /// to row 0; TypeApp and AutoSqlApp are left as they are.
        /// </summary>
        public void Clear()
        {
            DataApp = (TableLoad)DataApp.Clone();
            DataApp.Add();
            Index = 0;
        }
        /// <summary>
        /// Guards SQL built from the current row: true when the table has no key, false when Index
        /// is past the last row, otherwise decided by PkAuToMode.
        /// </summary>
        private bool CheckPk()
        {
            //检查加载表是否有主键
            if (TypeApp.PrimaryKey.Length == 0)
            {
                return true;
            }
            //检查加载表是否有行
            if (DataApp.Rows.Count <= Index)
            {
                return false;
            }
            // Auto-key mode succeeds only while the first key column is still DBNull.
            if (PkAuToMode)
            {
                if (DBCL.Fu_Cstype(DataApp.Rows[Index][TypeApp.PrimaryKey[0].Caption]) != "DBNull")
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                // Manual-key mode needs every key column filled, because the where clause is built
                // from them. For key (A,B) with B DBNull this returns false.
                for (int i = 0; i <= TypeApp.PrimaryKey.Length - 1; i++)
                {
                    if (DBCL.Fu_Cstype(DataApp.Rows[Index][TypeApp.PrimaryKey[i].Caption]) == "DBNull")
                    {
                        return false;
                    }
                }
                return true;
            }
        }
        
        /// <summary>
        /// Runs the key-based select and reports whether any row came back; returns false without
        /// querying when CheckPk fails or the table has no key.
        /// </summary>
        public bool M_CheckExist(DBCLACT dbc)
        {
            string SqlChar = M_GetPkSelectSql();
            if (SqlChar == "")
            {
                return false;
            }
            TableLoad exesql = new TableLoad();
            exesql.Autoitem(SqlChar, AutoSqlApp.M_TableName, dbc);
            if (exesql.Get_Count() > 0)
            {
                return true;
            }
            return false;
        }
        public bool M_CheckExist()
        {
            return M_CheckExist(DBCL.MainDBCL);
        }
        /// <summary>
        /// DataApp is replaced before the row count is checked, so a false result still discards
        /// the previous rows.
        /// </summary>
        public bool M_AllSelect(DBCLACT dbc)
        {
            string SqlChar = M_Get_AllSelectSql();
            if (SqlChar=="")
            {
                return false;
            }
            DataApp = new TableLoad();
            DataApp.Autoitem(SqlChar, AutoSqlApp.M_TableName, dbc);
            if (DataApp.Get_Count() <= 0)
            {
                return false;
            }
            Index = 0;
            return true;
        }
        public bool M_AllSelect()
        {
            return M_AllSelect(DBCL.MainDBCL);
        }
        /// <summary>
        /// Refreshes the current row from the database by its key values. Without a key it falls
        /// back to M_DataSelect, which replaces DataApp instead of filling the current row.
        /// </summary>
        public bool M_CodeSelect(DBCLACT dbc)
        {
            if (TypeApp.PrimaryKey.Length == 0)
            {
                return M_DataSelect(dbc);
            }
            //建立Sql主键查询语句
            string SqlChar = M_GetPkSelectSql();
            if (SqlChar == "")
            {
                return false;
            }
             //开始查询
            TableLoad exesql = new TableLoad();
            exesql.Autoitem(SqlChar, AutoSqlApp.M_TableName, dbc);
            if (exesql.Get_Count() <= 0)
            {
                return false;
            }
            //把查询结果送回当前输入，找到正确的行
            for (int jj = 0; jj <= DataApp.Columns.Count - 1; jj++)
            {
                // Copies by column position, relying on the query's column order matching
                // DataApp's; only the first returned row is used.
                DataApp.Set_Value(Index, jj, exesql.Get_Value(0, jj));
            }
            return true;
        }
        public bool M_CodeSelect()
        {
            return M_CodeSelect(DBCL.MainDBCL);
        }
        //插入
        public string M_Get_InsertSql() //根据当前输入行生成insert语句
        {
            // Returns "" when CheckPk fails; otherwise lists only non-DBNull columns. Example: Id
            // auto-keyed and DBNull, Name "a", Age DBNull gives fields [Name] and values ["a"].
            if (!CheckPk()) return "";
            AutoSqlApp.Clear();
            for (int i = 0; i <= TypeApp.Columns.Count - 1; i++)
            {
                if (DBCL.Fu_Cstype(DataApp.Rows[Index][i])!= "DBNull")//不为空则插入
                {
                    AutoSqlApp.M_FelidList.Add(TypeApp.Columns[i].Caption);
                    AutoSqlApp.M_ValueList.Add(DataApp.Rows[Index][i]);
                }
            }
            return AutoSqlApp.M_InsertSqlDoc();
        }
        /// <summary>
        /// Lists every column with an empty-string value, independent of the current row and of
        /// CheckPk.
        /// </summary>
        public string M_Get_AllInsertSql()  //插入模式使用的Insert语句生成
        {
            AutoSqlApp.Clear();
            for (int i = 0; i <= TypeApp.Columns.Count - 1; i++)
            {
                AutoSqlApp.M_FelidList.Add(TypeApp.Columns[i].Caption);
                AutoSqlApp.M_ValueList.Add("");
            }
            return AutoSqlApp.M_InsertSqlDoc();
        }
        //更新
        public string M_Get_UpdateSql()
        {//主要是用于修改表时使用的Update语句生成
            
            // LoadupdateSql also succeeds for a table without a key, because CheckPk passes in
            // that case; the key check after it turns that case into "".
            if (!LoadupdateSql()) return "";
            if (TypeApp.PrimaryKey.Length == 0)
            {
                return "";
            }
            return AutoSqlApp.M_UpdateSqlDoc();
        }
        /// <summary>
        /// The SET part takes every non-DBNull column of the current row, key columns included; the
        /// WHERE part takes every key column with its current value.
        /// </summary>
        private bool LoadupdateSql()
        {
             if (!CheckPk()) return false;
            AutoSqlApp.Clear();
            for (int i = 0; i <= TypeApp.Columns.Count - 1; i++)
            {
                if (DBCL.Fu_Cstype(DataApp.Rows[Index][i])!= "DBNull")
                {
                    AutoSqlApp.M_FelidList.Add(TypeApp.Columns[i].Caption);
                    AutoSqlApp.M_ValueList.Add(DataApp.Rows[Index][i]);
                }
            }
            for (int i = 0; i <= TypeApp.PrimaryKey.Length - 1; i++)
            {
                AutoSqlApp.M_WhereFelidList.Add(TypeApp.PrimaryKey[i].Caption);
                AutoSqlApp.M_WhereValueList.Add(DataApp.Get_Value(Index, TypeApp.PrimaryKey[i].Caption));
            }
            return true;
        }
        /// <summary>
        /// Same shape as M_Get_AllInsertSql: all columns and all key columns with empty-string
        /// values, independent of DataApp.
        /// </summary>
        public string M_GetAllUpDateSql()
        {
            AutoSqlApp.Clear();
            for (int i = 0; i <= TypeApp.Columns.Count - 1; i++)
            {
                AutoSqlApp.M_FelidList.Add(TypeApp.Columns[i].Caption);
                AutoSqlApp.M_ValueList.Add("");
            }
            for (int i = 0; i <= TypeApp.PrimaryKey.Length - 1; i++)
            {
                AutoSqlApp.M_WhereFelidList.Add(TypeApp.PrimaryKey[i].Caption);
                AutoSqlApp.M_WhereValueList.Add("");
            }
            return AutoSqlApp.M_UpdateSqlDoc();
        }
        //查询
        private bool LoadselectSql()
        {
            // Adds every column with a placeholder taken from its type: "" for String and
            // unrecognised categories, 0 for Number, the current time for Date, and a one-byte
            // array for Byte[]. DataApp is never read here, and the method always returns true.
            for (int i = 0; i <= TypeApp.Columns.Count - 1; i++)
            {
                AutoSqlApp.M_FelidList.Add(TypeApp.Columns[i].Caption);
                if (DBCL.Fu_Cstype(TypeApp.Columns[i].DataType) == "String")
                {
                    AutoSqlApp.M_ValueList.Add("");
                }
                else if (DBCL.Fu_Cstype(TypeApp.Columns[i].DataType) == "Number")
                {
                    AutoSqlApp.M_ValueList.Add(0);
                }
                else if (DBCL.Fu_Cstype(TypeApp.Columns[i].DataType) == "Date")
                {
                    AutoSqlApp.M_ValueList.Add(DateTime.Now);
                }
                else if (DBCL.Fu_Cstype(TypeApp.Columns[i].DataType) == "Byte[]")
                {//预留位置
                    byte[] by = new byte[1];
                    AutoSqlApp.M_ValueList.Add(by);
                }
                else
                {
                    AutoSqlApp.M_ValueList.Add("");
                }
            }
            return true;
        }
        public string M_Get_AllSelectSql()
        {
            AutoSqlApp.Clear();
            LoadselectSql();
            return AutoSqlApp.M_SelectSqlDoc();
        }
        /// <summary>
        /// Selects all columns filtered on the current row's key values; returns "" when CheckPk
        /// fails or there is no key.
        /// </summary>
        public string M_GetPkSelectSql()
        {
            if (!CheckPk()) return "";
            if (TypeApp.PrimaryKey.Length == 0) return "";
            AutoSqlApp.Clear();
            LoadselectSql();
            for (int i = 0; i <= TypeApp.PrimaryKey.Length - 1; i++)
            {
                AutoSqlApp.M_WhereFelidList.Add(TypeApp.PrimaryKey[i].Caption);
                AutoSqlApp.M_WhereValueList.Add(DataApp.Get_Value(Index, TypeApp.PrimaryKey[i].Caption));
            }
            return AutoSqlApp.M_SelectSqlDoc();
        }
        /// <summary>
        /// The where pairs are added only when both lists have the same count; on a mismatch the
        /// select comes back with no conditions at all.
        /// </summary>
        public string M_GetSelectSqlBy(AutoLoad wheref, AutoLoad wherev)
        {
            AutoSqlApp.Clear();
            LoadselectSql();
            if (wheref.Count == wherev.Count)
            {
                for (int i = 0; i <= wheref.Count - 1; i++)
                {
                    AutoSqlApp.M_WhereFelidList.Add(wheref[i]);
                    AutoSqlApp.M_WhereValueList.Add(wherev[i]);
                }
            }
            return AutoSqlApp.M_SelectSqlDoc();
        }
        //删除
        public string M_GetDeleteSql()
        {
            // Builds a delete keyed on every key column's current value; returns "" when CheckPk
            // fails or there is no key.
            if (!CheckPk()) return "";
            if (TypeApp.PrimaryKey.Length == 0)
            {
                return "";
            }
            AutoSqlApp.Clear();
            for (int i = 0; i <= TypeApp.PrimaryKey.Length - 1; i++)
            {
                AutoSqlApp.M_WhereFelidList.Add(TypeApp.PrimaryKey[i].Caption);
                AutoSqlApp.M_WhereValueList.Add(DataApp.Get_Value(Index, TypeApp.PrimaryKey[i].Caption));
            }
            return AutoSqlApp.M_DeleteSqlDoc();
        }

        /// <summary>
        /// Delete with all key columns and empty-string values, independent of the current row.
        /// </summary>
        public string M_GetAllDeleteSql()
        {
            AutoSqlApp.Clear();
            for (int i = 0; i <= TypeApp.PrimaryKey.Length - 1; i++)
            {
                AutoSqlApp.M_WhereFelidList.Add(TypeApp.PrimaryKey[i].Caption);
                AutoSqlApp.M_WhereValueList.Add("");
            }
            return AutoSqlApp.M_DeleteSqlDoc();
        }

        /// <summary>
        /// Like M_GetSelectSqlBy, mismatched list lengths drop every condition; the field list is
        /// also filled through LoadselectSql.
        /// </summary>
        public string M_GetDelSqlBy(AutoLoad wheref, AutoLoad wherev)
        {
            AutoSqlApp.Clear();
            LoadselectSql();
            if (wheref.Count == wherev.Count)
            {
                for (int i = 0; i <=wheref.Count - 1; i++)
                {
                    AutoSqlApp.M_WhereFelidList.Add(wheref[i]);
                    AutoSqlApp.M_WhereValueList.Add(wherev[i]);
                }
            }
            return AutoSqlApp.M_DeleteSqlDoc();
        }
        //执行
        public int M_RunInsertOrUpDate(DBCLACT dbc)
        {
            // Returns 1 when the key already exists and the update ran, 0 when the insert ran, and
            // -1 when SQLCOM reports failure; dbc is used for both the existence check and the
            // statement.
            string SqlChar = "";
            int es = 0;
            if (M_CheckExist(dbc))
            {
                es = 1;
                SqlChar = M_Get_UpdateSql();
            }
            else
            {
                es = 0;
                SqlChar = M_Get_InsertSql();
            }
            if (dbc.SQLCOM(SqlChar))
            {
                return es;
            }
            else
            {
                return -1;
            }
        }
        public int M_RunInsertOrUpDate()
        {
            return M_RunInsertOrUpDate(DBCL.MainDBCL);
        }

        /// <summary>
        /// Appends the caller's condition verbatim: sqldoc "Id=5" on table T gives "Delete From T
        /// where Id=5".
        /// </summary>
        public string M_GetDeleteSqlBy(string sqldoc)
        {
            return "Delete From " + AutoSqlApp.M_TableName + " where " + sqldoc;
        }

        /// <summary>
        /// Every non-DBNull column of the current row becomes a where condition with its value; a
        /// row with only Name set to "a" filters on Name alone.
        /// </summary>
        public string M_GetWhereSql()
        {
            AutoSqlApp.Clear();
            LoadselectSql();
            for (int i = 0; i <= TypeApp.Columns.Count - 1; i++)
            {
                if (DBCL.Fu_Cstype(DataApp.Rows[Index][i])!= "DBNull")
                {
                    AutoSqlApp.M_WhereFelidList.Add(TypeApp.Columns[i].Caption);
                    AutoSqlApp.M_WhereValueList.Add(DataApp.Rows[Index][i]);
                }
            }
            return AutoSqlApp.M_SelectSqlDoc();
        }
        /// <summary>
        /// Replaces DataApp with the rows matching the current row's filled fields, so the filter
        /// row is gone afterwards even when nothing matched; Index resets only on success.
        /// </summary>
        public bool M_DataSelect(DBCLACT dbc)
        { 
            string SqlChar = M_GetWhereSql();
            if (SqlChar == "")
            {
                return false;
            }
             //开始查询
            DataApp = new TableLoad();
            DataApp.Autoitem(SqlChar, AutoSqlApp.M_TableName, dbc);
            if (DataApp.Get_Count() <= 0)
            {
                return false;
            }
            Index = 0;
            return true;
        }
        public bool M_DataSelect()
        {
            return M_DataSelect(DBCL.MainDBCL);
        }

        /// <summary>
        /// Same conditions as M_GetWhereSql, rendered by M_ObWhrere; M_GetSelectObscure appends
        /// that text after a select.
        /// </summary>
        public string M_GetWhereSqlObscure()
        {
            AutoSqlApp.Clear();
            LoadselectSql();
            for (int i = 0; i <= TypeApp.Columns.Count - 1; i++)
            {
                if (DBCL.Fu_Cstype(DataApp.Rows[Index][i]) != "DBNull")
                {
                    AutoSqlApp.M_WhereFelidList.Add(TypeApp.Columns[i].Caption);
                    AutoSqlApp.M_WhereValueList.Add(DataApp.Rows[Index][i]);
                }
            }
            return AutoSqlApp.M_ObWhrere();
        }

        /// <summary>
        /// For each term, writes "%term%" into every column through M_SetValue and collects the
        /// rendered fragment. Number and Date columns keep the pattern only if M_SetValue accepts
        /// it, otherwise they become DBNull and drop out. The current row ends up holding the last
        /// term's patterns.
        /// </summary>
        public string M_GetSelectObscure(string[] Slist)
        {
            string Slistr = "";
            for (int m = 0; m <= Slist.Length-1; m++)
            {
                for (int i = 0; i <= DataApp.Columns.Count - 1; i++)
                {
                    M_SetValue(DataApp.Columns[i].Caption, "%" + Slist[m] + "%");
                }
                Slistr += M_GetWhereSqlObscure();
            }
            // M_Get_AllSelectSql clears the builder, so it must run after the loop, once every
            // fragment is already captured as a string; fragments follow term order.
            string SqlChar = M_Get_AllSelectSql() + Slistr;
            return SqlChar;
        }

        /// <summary>
        /// Replaces DataApp even when nothing matches; Index resets to 0 only on success.
        /// </summary>
        public bool M_DataSelectObscure(string[] Slist, DBCLACT dbc)
        {
            string SqlChar = M_GetSelectObscure(Slist);
            if (SqlChar == "")
            {
                return false;
            }
            //开始查询
            DataApp = new TableLoad();
            DataApp.Autoitem(SqlChar, AutoSqlApp.M_TableName, dbc);
            if (DataApp.Get_Count() <= 0)
            {
                return false;
            }
            Index = 0;
            return true;
        }
        public bool M_DataSelectObscure(string[] Slist)
        {
            return M_DataSelectObscure(Slist, DBCL.MainDBCL);
        }

        /// <summary>
        /// Wraps a single term into a one-element array and uses the main connection.
        /// </summary>
        public bool M_DataSelectObscure(string str)
        {
            string[] strs = new string[1];
            strs[0] = str;
            return M_DataSelectObscure(strs, DBCL.MainDBCL);
        }

        /// <summary>
        /// Returns the live DataApp, not a copy; a later select replaces DataApp and leaves the
        /// caller holding the old table.
        /// </summary>
        public TableLoad M_GetTableload()
        {
            return DataApp;
        }
        public TableLoad M_GetTabletype()
        {
            return TypeApp;
        }
        /// <summary>
        /// The view belongs to the DataApp current at call time; once a select replaces DataApp, an
        /// earlier view keeps showing the old rows.
        /// </summary>
        public DataView M_GetItemSource()
        {
            return DataApp.DefaultView;
        }
        public object M_GetMaxPk()
        {
            return M_GetMaxPk(DBCL.MainDBCL);
        }
        /// <summary>
        /// Takes Max of the first key column only, aliased to its own name so Fu_DATALOAD can read
        /// it back by that name; returns -1 when there is no key.
        /// </summary>
        public object M_GetMaxPk(DBCLACT dbc)
        {
            if (TypeApp.PrimaryKey.Length > 0)
            {
                String SqlChar = "select Max(" + TypeApp.PrimaryKey[0].Caption + ") As " + TypeApp.PrimaryKey[0].Caption + " From " + AutoSqlApp.M_TableName;
                return dbc.Fu_DATALOAD(SqlChar, TypeApp.PrimaryKey[0].Caption);
            }
            else
            {
                return -1;
            }
        }
        public object M_GetAnyFieldMaxBy(string Field, string sqlwhere)
        {
            return M_GetAnyFieldMaxBy(Field, sqlwhere, DBCL.MainDBCL);
        }
        /// <summary>
        /// The fixed '1'='1' lets sqlwhere follow an And, so sqlwhere must be a condition. Field
        /// Qty, sqlwhere "Kind='A'", table T gives "select Max(Qty) As Qty From T Where '1'='1' And
        /// Kind='A'".
        /// </summary>
        public object M_GetAnyFieldMaxBy(string Field, string sqlwhere,DBCLACT dbc)
        {
                String SqlChar = "select Max(" + Field + ") As " +
                    Field +
                    " From " + AutoSqlApp.M_TableName +" ";
                SqlChar = SqlChar + "Where '1'='1' And " + sqlwhere;
                return dbc.Fu_DATALOAD(SqlChar, Field);
        }

        /// <summary>
        /// Rejects the table when DataCompare against the current DataApp returns 701, 702 or 703;
        /// otherwise DataApp becomes a copy with its own rows, and Index is left unchanged.
        /// </summary>
        public bool M_SetTableLoad(TableLoad table)
        {
            string compare = table.DataCompare(DataApp);
            if ((!(compare == "701")) && (!(compare == "702")) && (!(compare == "703")))
            {
                DataApp = (TableLoad)table.Copy();
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Takes a copy without any comparison and rebuilds TypeApp as a schema-only clone of it,
        /// so columns and key now come from the given table.
        /// </summary>
        public void M_SetTableLoad_Force(TableLoad table)
        {
                DataApp = (TableLoad)table.Copy();
                TypeApp = (TableLoad)DataApp.Clone();
        }
        /// <summary>
        /// For Number columns, null or a value Fu_IsM rejects becomes DBNull; for Date columns,
        /// empty text or a value Convert.ToDateTime cannot parse becomes DBNull. fieldname must
        /// name a TypeApp column.
        /// </summary>
        public bool M_SetValue(string fieldname, object value)
        {
            if (DBCL.Fu_Cstype(TypeApp.Columns[fieldname].DataType) == "Number")
            {
                if (value == null)
                {
                    value = DBNull.Value;
                }
                else if (!DBCL.Fu_IsM(value))
                {
                    value = DBNull.Value;
                }
            }
            if (DBCL.Fu_Cstype(TypeApp.Columns[fieldname].DataType) == "Date")
            {
                if (DBCL.Fu_All2String(value) == "")
                {
                    value = DBNull.Value;
                }
                else
                {
                    try
                    {
                        // Only a parse test; the original value is stored, not the converted
                        // DateTime.
                        Convert.ToDateTime(value);
                    }
                    catch
                    {
                        value = DBNull.Value;
                    }
                }
            }
            return DataApp.Set_Value(Index, fieldname, value);
        }
        /// <summary>
        /// Int64 values up to 99999999 come back as Int32, so 42L returns 42 while 100000000L stays
        /// Int64. A DBNull in a Date column reads as 1900-01-01 00:00:00.
        /// </summary>
        public object M_GetValue(string fieldname)
        {
            if (DataApp.Get_Value(Index, fieldname).GetType().ToString() == "System.Int64")
            {
                if (Convert.ToInt64(DataApp.Get_Value(Index, fieldname)) <= 99999999)
                {
                    return Convert.ToInt32(DataApp.Get_Value(Index, fieldname));
                }
                else
                {
                    return DataApp.Get_Value(Index, fieldname);
                }
            }
            if (DBCL.Fu_Cstype(TypeApp.Columns[fieldname].DataType) == "Date")
            {
                if (DBCL.Fu_Cstype(DataApp.Rows[Index][fieldname]) == "DBNull")
                { 
                    return Convert.ToDateTime("1900-01-01 00:00:00");
                }
            }
            return DataApp.Get_Value(Index, fieldname);
        }

        /// <summary>
        /// Converts the value to text with Fu_All2String and writes it into the first key column
        /// only.
        /// </summary>
        public bool M_SetPkValue(object value)
        {
            string newvalue = DBCL.Fu_All2String(value);
            return M_SetValue(TypeApp.PrimaryKey[0].Caption, newvalue);
        }
        /// <summary>
        /// Returns false without writing when the value count differs from the key column count;
        /// otherwise sets each key column in key order and returns true whatever each M_SetValue
        /// returned.
        /// </summary>
        public bool M_SetPkValue(object[] value)
        {
            if (TypeApp.PrimaryKey.Length != value.Length)
            {
                return false;
            }
            for (int i = 0; i <= TypeApp.PrimaryKey.Length - 1; i++)
            {
                string newvalue = DBCL.Fu_All2String(value[i]);
                M_SetValue(TypeApp.PrimaryKey[i].Caption, newvalue);
            }
            return true;
        }
    }
}
