/*
 * Keeps one database connection per provider, for OLE DB (Access, SQL Server or a custom string),
 * ODBC (MySQL or a custom string), Oracle and SQLite, and sends every operation to one of them by
 * checking mode flags that the connect methods set. Each connect method opens its connection into
 * a public field, reports any error through DBCL and returns false on failure. SQLCOM runs a batch
 * of statements in its own transaction and commits it. Fu_LockData or Fu_OpenDataRun instead leave
 * a transaction open on a stored command. SQLCOMByOpenData then adds statements to that
 * transaction, and Fu_CommitData or Fu_UnLockData ends it.
 */
using System;
using System.Data;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Data.OracleClient;
using System.Data.SQLite;
using System.Data.SqlClient;

namespace Artemis
{
    /// <summary>
    /// Every routed method checks odbcmode first, then oraclemode, then sqlitemode, and uses the
    /// OLE DB connection dbConRead when none of them applies. Every connect method sets odbcmode.
    /// Nothing in this class ever sets oraclemode or sqlitemode back to false, so once an Oracle or
    /// SQLite connect has succeeded, that branch is still chosen after a later OLE DB connect
    /// clears odbcmode.
    /// </summary>
    public class DBCLACT
    {
        //*************一般用
        public OleDbConnection dbConRead;
        /// <summary>
        /// Holds the command whose Transaction Fu_LockData or Fu_OpenDataRun leave open on
        /// dbConRead. In OLE DB mode, SQLCOMByOpenData, Fu_CommitData and Fu_UnLockData all read
        /// this field, so one of those two methods has to run first.
        /// </summary>
        public OleDbCommand DbCmdTransaction;

        /// <summary>
        /// Becomes true when MySqlDbCon or OtherOdbc succeeds, and false when an OLE DB, Oracle or
        /// SQLite connect succeeds. A failed connect leaves it unchanged.
        /// </summary>
        public bool odbcmode=false;
        //*************ODBC用
        public OdbcConnection dbco;
        /// <summary>
        /// Does the same job as DbCmdTransaction, but for the ODBC connection dbco.
        /// </summary>
        public OdbcCommand OdbcCmdTransaction;

        /// <summary>
        /// Set to true only by OracleCon, and checked only after odbcmode is false.
        /// </summary>
        public bool oraclemode=false;
        //***********ORACLE 用
        public OracleConnection dbcoOracle;
        /// <summary>
        /// Does the same job as DbCmdTransaction, but for the Oracle connection dbcoOracle.
        /// </summary>
        public OracleCommand OracleCmdTransaction;

        //*************SQLITE用
        public bool sqlitemode = false;
        /// <summary>
        /// Opened by SqliteDbcon, which also sets sqlitemode. The SQLite branches run only when
        /// odbcmode and oraclemode are both false.
        /// </summary>
        public SQLiteConnection dbcoSQLite;
        /// <summary>
        /// Does the same job as DbCmdTransaction, but for the SQLite connection dbcoSQLite.
        /// </summary>
        public SQLiteCommand SQLiteCmdTransaction;

        /// <summary>
        /// ODBC(MYSQL)連線
        /// </summary>
        /// <param name="sServer"></param>
        /// <param name="sDbName"></param>
        /// <param name="sUser"></param>
        /// <param name="sPass"></param>
        /// <param name="OdbcVer"></param>
        /// <returns></returns>
        public bool MySqlDbCon(string sServer, string sDbName, string sUser, string sPass, string OdbcVer)
        {
            try
            {
                // dbco is replaced before Open is called. If Open throws, the field keeps the new,
                // unopened connection, and odbcmode keeps its previous value.
                dbco = new OdbcConnection();
                // The driver name is built from OdbcVer, so "5.1" gives {MySQL ODBC 5.1 Driver},
                // and that name has to match an installed ODBC driver. The port and the OPTION
                // value are fixed in this string and do not come from the parameters.
                dbco.ConnectionString = "DRIVER={MySQL ODBC " + OdbcVer + " Driver};SERVER=" + sServer + ";DATABASE=" + sDbName + ";UID=" + sUser + ";PWD=" + sPass + ";OPTION=71303168;port=3306";
                dbco.Open();

                odbcmode = true;

                return true;
            }
            catch (Exception ex)
            {
                // A failure is both logged and shown; the caller sees only false.
                DBCL.LogErrAdd(ex.Message);
                DBCL.FU_MsgShow(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// ODBC連線確認與重連
        /// </summary>
        /// <returns></returns>
        public bool ReOdbcDbcon()
        {
            // When DBCL.Aspmode is set, the method reports success without checking dbco at all.
            // The Oracle and SQLite reopen methods behave the same way.
            if (DBCL.Aspmode) return true;
            try
            {
                // Any state other than Open leads to a new Open call on the same connection
                // object. If dbco was never created, the null field throws, and the catch turns
                // that into false.
                if (dbco.State != ConnectionState.Open)
                {
                    dbco.Open();
                    return true;
                }

                return true;
            }
            catch (Exception ex)
            {
                // Reopen errors are shown but are not written through LogErrAdd.
                DBCL.FU_MsgShow(ex.Message);
                return false;
            }
        }


        /// <summary>
        /// Odbc關閉連線
        /// </summary>
        /// <returns></returns>
        public bool OdbcClose()
        {
            try
            {
                // If no ODBC connect ever ran, dbco is null. The exception that follows is logged,
                // and false is returned.
                dbco.Close();
                return true;
            }
            catch (Exception ex)
            {
                DBCL.LogErrAdd(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Oracle關閉連線
        /// </summary>
        /// <returns></returns>
        public bool OracleClose()
        {
            try
            {
                // If OracleCon never ran, the null field throws, and the catch turns that into
                // false.
                dbcoOracle.Close();
                return true;
            }
            catch (Exception ex)
            {
                DBCL.LogErrAdd(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Oracle 連線確認與重連
        /// </summary>
        /// <returns></returns>
        public bool ReOracleDbcon()
        {
            if (DBCL.Aspmode) return true;
            try
            {
                if (dbcoOracle.State != ConnectionState.Open)
                {
                    dbcoOracle.Open();
                    return true;
                }

                return true;
            }
            catch (Exception ex)
            {
                DBCL.FU_MsgShow(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// SqliteOnDbCon關閉連線
        /// </summary>
        /// <returns></returns>
        public bool SQLiteClose()
        {
            try
            {
                // If SqliteDbcon never ran, the null field throws, and the catch turns that into
                // false.
                dbcoSQLite.Close();
                return true;
            }
            catch (Exception ex)
            {
                DBCL.LogErrAdd(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// SqiteOnDbCon確認與重連
        /// </summary>
        /// <returns></returns>
        public bool ReSQLiteDbcon()
        {
            if (DBCL.Aspmode) return true;
            try
            {
                if (dbcoSQLite.State != ConnectionState.Open)
                {
                    dbcoSQLite.Open();
                    return true;
                }

                return true;
            }
            catch (Exception ex)
            {
                DBCL.FU_MsgShow(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// ADO(ACCESS)連線
        /// </summary>
        /// <param name="filesname"></param>
        /// <param name="pas"></param>
        /// <returns></returns>
        public bool AccessDbcon(string filesname, string pas)
        {
            try
            {
                dbConRead = new OleDbConnection();
                // pas is compared only with "". A null pas therefore takes the password branch,
                // and the concatenation writes an empty Database Password key.
                if(pas=="")
                    dbConRead.ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0 ; Data Source=" + filesname + ";Persist Security Info=False";
                else
                    dbConRead.ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0 ; Data Source=" + filesname + ";Jet OLEDB:Database Password="+pas+";";
                dbConRead.Open();
                // Only odbcmode is cleared here; oraclemode and sqlitemode keep whatever values
                // they had.
                odbcmode = false;
                return true;
            }
            catch (Exception ex)
            {
                DBCL.FU_MsgShow(ex.Message);
                DBCL.LogErrAdd(ex.Message);
                return false;
            }
        }


        /// <summary>
        /// Opens an Access file that has no database password.
        /// </summary>
        public bool AccessDbcon(string filesname)
        {
            return AccessDbcon(filesname, "");    
        }


        /// <summary>
        /// Works like AccessDbcon, but uses the ACE 12.0 provider, which can also open .accdb
        /// files. The password still goes into the Jet OLEDB:Database Password key.
        /// </summary>
        public bool Access2007Dbcon(string filesname, string pas)
        {
            try
            {
                dbConRead = new OleDbConnection();


                if (pas == "")
                    dbConRead.ConnectionString = "Provider= Microsoft.ACE.OLEDB.12.0 ; Data Source=" + filesname + ";Persist Security Info=False";
                else
                    dbConRead.ConnectionString = "Provider= Microsoft.ACE.OLEDB.12.0 ; Data Source=" + filesname + ";Jet OLEDB:Database Password=" + pas + ";";
 
                dbConRead.Open();
                odbcmode = false;
                return true;

            }
            catch (Exception ex)
            {
                DBCL.FU_MsgShow(ex.Message);
                DBCL.LogErrAdd(ex.Message);
                return false;
            }
        }


        public bool Access2007Dbcon(string filesname)
        {
            return Access2007Dbcon(filesname, "");
        }


        /// <summary>
        /// OLDDB檔確認連線
        /// </summary>
        /// <returns></returns>
        public bool ReOldDbDbcon()
        {
            try
            {

                if (DBCL.Aspmode) return true;
                if (dbConRead.State != ConnectionState.Open)
                {
                    // Msgmode is turned off only while the connection reopens. It is set to true
                    // both on success and in the catch, so it always ends as true, whatever its
                    // value was before.
                    DBCL.Msgmode = false;
                    dbConRead.Open();
                    DBCL.Msgmode = true;
                    return true;
                }

                return true;

            }
            catch (Exception ex)
            {
                DBCL.Msgmode = true;
                DBCL.FU_MsgShow(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// OLE關閉連線
        /// </summary>
        /// <returns></returns>
        public bool OleDBClose()
        {
            try
            {
                // If no OLE DB connect ever ran, dbConRead is null, and the method returns false
                // after logging.
                dbConRead.Close();
                return true;
            }
            catch (Exception ex)
            {
                DBCL.LogErrAdd(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// ADO(Sql)
        /// </summary>
        /// <param name="sServer"></param>
        /// <param name="sDbName"></param>
        /// <param name="sUser"></param>
        /// <param name="sPass"></param>
        /// <returns></returns>
        public bool SqlServerCon(string sServer, string sDbName, string sUser, string sPass)
        {
            try
            {
                dbConRead = new OleDbConnection();
                // The provider value SQLOLEDB in this string is what GetServerDataTime looks for
                // when it decides to query SQL Server for the time.
                dbConRead.ConnectionString = ("User ID=" + sUser + ";" + "Tag with column collation when possible=False;Data Source=" + sServer + ";Password=" + sPass + ";" + "Initial Catalog=" + sDbName + ";Use Procedure for Prepare=1;Auto Translate=True;Persist Security Info=True;" + "Provider=\"SQLOLEDB.1\";Workstation ID=Localhotst;Use Encryption for Data=False;Packet Size=4096");
                dbConRead.Open();
                odbcmode = false;
                return true;
            }
            catch (Exception ex)
            {
                DBCL.FU_MsgShow(ex.Message);
                // Errors from this method go straight into DBCL.ErrorList and do not pass through
                // LogErrAdd. OracleCon does the same.
                DBCL.ErrorList.Add(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// ADO(Oracle)
        /// </summary>
        /// <param name="sServer"></param>
        /// <param name="sUser"></param>
        /// <param name="sPass"></param>
        /// <returns></returns>
        public bool OracleCon(string sServer, string sUser, string sPass)
        {
            try
            {
                dbcoOracle = new OracleConnection();
                // sServer becomes the Data Source, which the Oracle client resolves as a net
                // service name.
                dbcoOracle.ConnectionString = ("Data Source=" + sServer + ";Persist Security Info=True;User ID=" + sUser + ";Password=" + sPass + ";Unicode=True");
                dbcoOracle.Open();
                odbcmode = false;
                // From now on the Oracle branch wins over the SQLite and OLE DB branches in every
                // routed method, as long as odbcmode stays false.
                oraclemode = true;
                return true;
            }
            catch (Exception ex)
            {
                DBCL.FU_MsgShow(ex.Message);
                DBCL.ErrorList.Add(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// ADO(Sqlite)
        /// </summary>
        /// <param name="filesname"></param>
        /// <param name="pas"></param>
        /// <returns></returns>
        public bool SqliteDbcon(string filesname, string pas)
        {
            try
            {
                dbcoSQLite = new SQLiteConnection();
                // FailIfMissing=True makes Open throw for a file that does not exist, instead of
                // creating a new empty database. As in AccessDbcon, a null pas takes the Password
                // branch.
                if(pas=="")
                    dbcoSQLite.ConnectionString = "Data Source=" + filesname + ";Pooling=true;FailIfMissing=True";
                else
                    dbcoSQLite.ConnectionString = "Data Source=" + filesname + ";Pooling=true;FailIfMissing=True;Password="+pas+";";
                dbcoSQLite.Open();
                odbcmode = false;
                sqlitemode = true;
                return true;
            }
            catch (Exception ex)
            {
                DBCL.FU_MsgShow(ex.Message);
                DBCL.LogErrAdd(ex.Message);
                return false;
            }
        }


        public bool SqliteDbcon(string filesname)
        {
            return SqliteDbcon(filesname, "");
        }


        /// <summary>
        /// 其他ODBC自訂連線字串
        /// </summary>
        /// <param name="constring"></param>
        /// <returns></returns>
        public bool OtherOdbc(string constring)
        {
            try
            {
                dbco = new OdbcConnection();
                // The caller's string is used exactly as given. GetServerDataTime asks this server
                // for the time only if the string contains MySQL.
                dbco.ConnectionString = constring;
                dbco.Open();
                odbcmode = true;
                return true;
            }
            catch (Exception ex)
            {
                DBCL.LogErrAdd(ex.Message);
                DBCL.FU_MsgShow(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 其他OLEDB自訂連線字串
        /// </summary>
        /// <param name="constring"></param>
        /// <returns></returns>
        public bool OtherOleDB(string constring)
        {
            try
            {
                dbConRead = new OleDbConnection();
                // GetServerDataTime treats a custom string that contains SQLOLEDB as SQL Server.
                dbConRead.ConnectionString = constring;
                dbConRead.Open();
                odbcmode = false;
                return true;
            }
            catch (Exception ex)
            {
                DBCL.LogErrAdd(ex.Message);
                DBCL.FU_MsgShow(ex.Message);
                return false;
            }
        }

        public DateTime GetServerDataTime()
        {
            try
            {
                string stmp = "";

                // In Oracle mode the method reads sysdate. In OLE DB mode, only a connection
                // string containing SQLOLEDB (case-sensitive) gets the getdate() query. In ODBC
                // mode, only one containing MySQL gets now(). Every other setup returns the local
                // clock. SQLite mode falls into the OLE DB test on dbConRead, and that throws when
                // dbConRead is null.
                if (odbcmode == false)
                {
                    if(oraclemode==true)
                    {
                        stmp = "select sysdate dates from dual";
                        return System.Convert.ToDateTime(Fu_DATALOAD(stmp, "dates"));
                    }
                    else 
                    {
                        if (dbConRead.ConnectionString.IndexOf("SQLOLEDB") != -1)   //Sql Server 
                        {
                            // Style 120 formats the date as yyyy-mm-dd hh:mi:ss text, which
                            // Convert.ToDateTime can parse.
                            stmp = "select convert(char(20),getdate(),120) as date ";
                            return System.Convert.ToDateTime(Fu_DATALOAD(stmp, "date"));
                        }
                        else
                            return DateTime.Now;
                    }
                }
                else
                {
                    if (dbco.ConnectionString.IndexOf("MySQL") != -1)   //MySQL
                    {
                        stmp = "select now() as date ";
                        return System.Convert.ToDateTime(Fu_DATALOAD(stmp, "date"));
                    }
                    else
                        return DateTime.Now;
                }

            }
            catch 
            {
                // Every failure ends here with the local clock. For example, when a load fails
                // Fu_DATALOAD returns the int -1, and Convert.ToDateTime throws on an int.
                return DateTime.Now;
            }
        }

        /// <summary>
        /// 快速查詢
        /// </summary>
        /// <param name="sqldoc">查詢參數</param>
        /// <param name="Field">回傳欄位</param>
        /// <returns></returns>
        public object Fu_DATALOAD(string sqldoc, string Field)
        {
            // TableLoad runs the query through this object into a table named table1, and
            // Get_Value then reads the named field. A failed load does not throw; it returns the
            // boxed int -1, so callers get -1 in place of a field value.
            TableLoad atb = new TableLoad();
            if (atb.Autoitem(sqldoc, "table1", this) == false)
                return -1;
            return atb.Get_Value(Field);
        }


        /// <summary>
        /// Command Text依次執行指定的SQL語法(Lock模式)
        /// </summary>
        /// <param name="sqldoc">Comman SQL GL</param>
        /// <returns>true=執行成功 flase=執行失敗</returns>
        public bool Fu_LockData(string sqldoc)
        {
            // Starts a transaction on a new stored command for the current mode and runs sqldoc
            // once. On success the transaction stays open; SQLCOMByOpenData can add statements to
            // it, and Fu_CommitData or Fu_UnLockData must end it. On failure the transaction is
            // rolled back, the message goes to DBCL.ErrorList and is shown, and false is returned.
            // No reconnect check runs first.
            if (odbcmode == false)
            {
                if (oraclemode == true)
                {
                    try
                    {
                        OracleCmdTransaction = dbcoOracle.CreateCommand();
                        OracleCmdTransaction.Transaction = dbcoOracle.BeginTransaction();
                        OracleCmdTransaction.CommandText = sqldoc;
                        OracleCmdTransaction.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        // If CreateCommand succeeded but BeginTransaction failed, the new command
                        // has no Transaction, so nothing is rolled back.
                        if (OracleCmdTransaction.Transaction != null) OracleCmdTransaction.Transaction.Rollback();
                        DBCL.ErrorList.Add(ex.Message);
                        DBCL.FU_MsgShow(ex.Message);
                        return (false);
                    }

                }
                else if (sqlitemode == true)
                {
                    try
                    {
                        SQLiteCmdTransaction = dbcoSQLite.CreateCommand();
                        SQLiteCmdTransaction.Transaction = dbcoSQLite.BeginTransaction();
                        SQLiteCmdTransaction.CommandText = sqldoc;
                        SQLiteCmdTransaction.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        if (SQLiteCmdTransaction.Transaction != null) SQLiteCmdTransaction.Transaction.Rollback();
                        DBCL.ErrorList.Add(ex.Message);
                        DBCL.FU_MsgShow(ex.Message);
                        return (false);
                    }
                }
                else
                {
                    try
                    {
                        DbCmdTransaction = dbConRead.CreateCommand();
                        DbCmdTransaction.Transaction = dbConRead.BeginTransaction();
                        DbCmdTransaction.CommandText = sqldoc;
                        DbCmdTransaction.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        if (DbCmdTransaction.Transaction != null) DbCmdTransaction.Transaction.Rollback();
                        DBCL.ErrorList.Add(ex.Message);
                        DBCL.FU_MsgShow(ex.Message);
                        return (false);
                    }
                }
            }
            else
            {
                try
                {
                    OdbcCmdTransaction = dbco.CreateCommand();
                    OdbcCmdTransaction.Transaction = dbco.BeginTransaction();
                    OdbcCmdTransaction.CommandText = sqldoc;
                    OdbcCmdTransaction.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    if (OdbcCmdTransaction.Transaction != null) OdbcCmdTransaction.Transaction.Rollback();
                    DBCL.ErrorList.Add(ex.Message);
                    DBCL.FU_MsgShow(ex.Message);
                    return (false);
                }
            }
            return (true);
        }


        /// <summary>
        /// Does the same setup as Fu_LockData but runs no statement. Afterwards the stored command
        /// for the current mode carries an open transaction for SQLCOMByOpenData, which
        /// Fu_CommitData or Fu_UnLockData must end. A second call replaces the stored command, and
        /// the class can no longer reach the earlier transaction.
        /// </summary>
        public bool Fu_OpenDataRun()
        {
            if (odbcmode == false)
            {
                if (oraclemode == true)
                {
                    try
                    {
                        OracleCmdTransaction = dbcoOracle.CreateCommand();
                        OracleCmdTransaction.Transaction = dbcoOracle.BeginTransaction();
                    }
                    catch (Exception ex)
                    {
                        if (OracleCmdTransaction.Transaction != null) OracleCmdTransaction.Transaction.Rollback();
                        DBCL.ErrorList.Add(ex.Message);
                        DBCL.FU_MsgShow(ex.Message);
                        return (false);
                    }

                }
                else if (sqlitemode == true)
                {
                    try
                    {
                        SQLiteCmdTransaction = dbcoSQLite.CreateCommand();
                        SQLiteCmdTransaction.Transaction = dbcoSQLite.BeginTransaction();
                    }
                    catch (Exception ex)
                    {
                        if (SQLiteCmdTransaction.Transaction != null) SQLiteCmdTransaction.Transaction.Rollback();
                        DBCL.ErrorList.Add(ex.Message);
                        DBCL.FU_MsgShow(ex.Message);
                        return (false);
                    }
                }
                else
                {
                    try
                    {
                        DbCmdTransaction = dbConRead.CreateCommand();
                        DbCmdTransaction.Transaction = dbConRead.BeginTransaction();
                    }
                    catch (Exception ex)
                    {
                        if (DbCmdTransaction.Transaction != null) DbCmdTransaction.Transaction.Rollback();
                        DBCL.ErrorList.Add(ex.Message);
                        DBCL.FU_MsgShow(ex.Message);
                        return (false);
                    }
                }
            }
            else
            {
                try
                {
                    OdbcCmdTransaction = dbco.CreateCommand();
                    OdbcCmdTransaction.Transaction = dbco.BeginTransaction();
                }
                catch (Exception ex)
                {
                    if (OdbcCmdTransaction.Transaction != null) OdbcCmdTransaction.Transaction.Rollback();
                    DBCL.ErrorList.Add(ex.Message);
                    DBCL.FU_MsgShow(ex.Message);
                    return (false);
                }
            }
            return (true);
        }


        /// <summary>
        /// Lockdata模式下結束交易，並且取消程式的修改
        /// </summary>
        /// <returns></returns>
        public bool Fu_UnLockData()
        {
            // Rolls back the transaction on the stored command that the current mode selects. Any
            // exception, such as a null field when no transaction was opened, is swallowed without
            // logging or a message, and the method returns false.
            try
            {
                if (odbcmode == false)
                {
                    if (oraclemode == true)
                        OracleCmdTransaction.Transaction.Rollback();
                    else if (sqlitemode == true)
                        SQLiteCmdTransaction.Transaction.Rollback();
                    else
                        DbCmdTransaction.Transaction.Rollback();
                }
                else
                    OdbcCmdTransaction.Transaction.Rollback();

                return true;
            }
            catch 
            {
                return (false);
            }
        }


        /// <summary>
        ///  Lockdata模式下確認提交程式的修改
        /// </summary>
        /// <returns></returns>
        public bool Fu_CommitData()
        {
            // Commits the stored transaction that the current mode selects. As in Fu_UnLockData,
            // every exception is swallowed silently and turned into false.
            try
            {
                if (odbcmode == false)
                {
                    if (oraclemode == true)
                        OracleCmdTransaction.Transaction.Commit();
                    else if (sqlitemode == true)
                        SQLiteCmdTransaction.Transaction.Commit();
                    else
                        DbCmdTransaction.Transaction.Commit();
                }
                else
                    OdbcCmdTransaction.Transaction.Commit();

                return true;
            }
            catch
            {
                return (false);
            }            

        }


        /// <summary>
        /// Fu_LockData的一次性交易模式
        /// </summary>
        /// <param name="comtext"></param>
        /// <returns></returns>
        public bool SQLCOM(AutoLoad comtext,bool imagemode,AutoLoad imagex)
        {
            // Runs every statement in comtext inside one transaction and commits only after the
            // last statement succeeds. The first failure rolls back everything the batch did,
            // shows the message and returns false; for example, if the second of three statements
            // fails, the database is left as it was before the call. An empty batch returns false
            // before any connection check.
            if (comtext.Count <= 0) return (false);
            if (odbcmode == false)
            {
                if (oraclemode == true)
                {
                    // Each branch first reopens a closed connection. It then uses a new local
                    // command, so the shared transaction fields are left untouched.
                    if (ReOracleDbcon() == false) return false;
                    OracleCommand DbCmOracletrans = new OracleCommand();
                    try
                    {
                        DbCmOracletrans = dbcoOracle.CreateCommand();
                        DbCmOracletrans.Transaction = dbcoOracle.BeginTransaction();
                        //*************依次把指令解析語法和指定值*************
                        for (int i = 0; i <= comtext.Count - 1; i++)
                        {
                            // Each item is converted to SQL text with DBCL.Fu_All2String before it
                            // runs.
                            DbCmOracletrans.CommandText = DBCL.Fu_All2String(comtext[i]);
                            DbCmOracletrans.Parameters.Clear();

                            // Statement i gets a single "?" parameter holding imagex[i] only when
                            // imagemode is on and both lists have the same length. With two
                            // statements and one value, neither statement gets a parameter.
                            // Parameters are cleared on every pass, so a value never carries over
                            // to the next statement.
                            if (imagemode == true && comtext.Count == imagex.Count)
                                DbCmOracletrans.Parameters.Add("?", SqlDbType.Image).Value = imagex[i]; 

                            DbCmOracletrans.ExecuteNonQuery();
                        }
                        DbCmOracletrans.Transaction.Commit();
                        return (true);
                    }
                    catch (Exception ex)
                    {
                        // Errors in SQLCOM are shown, but they are not logged or added to
                        // ErrorList.
                        if (DbCmOracletrans.Transaction != null) DbCmOracletrans.Transaction.Rollback();
                        DBCL.FU_MsgShow(ex.Message);
                        return (false);
                    }
                }
                else if (sqlitemode == true)
                {
                    if (ReSQLiteDbcon() == false) return false;

                    SQLiteCommand DbCmSQLiteTrans = new SQLiteCommand();
                    try
                    {
                        DbCmSQLiteTrans = dbcoSQLite.CreateCommand();
                        DbCmSQLiteTrans.Transaction = dbcoSQLite.BeginTransaction();
                        //*************依次把指令解析語法和指定值*************
                        for (int i = 0; i <= comtext.Count - 1; i++)
                        {
                            DbCmSQLiteTrans.CommandText = DBCL.Fu_All2String(comtext[i]);
                            DbCmSQLiteTrans.Parameters.Clear();

                            if (imagemode == true && comtext.Count == imagex.Count)
                                DbCmSQLiteTrans.Parameters.AddWithValue("?", imagex[i]); 

                            DbCmSQLiteTrans.ExecuteNonQuery();
                        }
                        DbCmSQLiteTrans.Transaction.Commit();
                        return (true);
                    }
                    catch (Exception ex)
                    {
                        if (DbCmSQLiteTrans.Transaction != null) DbCmSQLiteTrans.Transaction.Rollback();
                        DBCL.FU_MsgShow(ex.Message);
                        return (false);
                    }
                }
                else
                {
                    if (ReOldDbDbcon() == false) return false;
                    OleDbCommand DbCmOldDbtrans = new OleDbCommand();
                    try
                    {
                        DbCmOldDbtrans = dbConRead.CreateCommand();
                        DbCmOldDbtrans.Transaction = dbConRead.BeginTransaction();
                        //*************依次把指令解析語法和指定值*************
                        for (int i = 0; i <= comtext.Count - 1; i++)
                        {
                            DbCmOldDbtrans.CommandText = DBCL.Fu_All2String(comtext[i]);
                            DbCmOldDbtrans.Parameters.Clear();

                            if (imagemode == true && comtext.Count == imagex.Count)
                                DbCmOldDbtrans.Parameters.AddWithValue("?", SqlDbType.Image).Value = imagex[i]; 

                            DbCmOldDbtrans.ExecuteNonQuery();
                        }
                        DbCmOldDbtrans.Transaction.Commit();
                        return (true);
                    }
                    catch (Exception ex)
                    {
                        if (DbCmOldDbtrans.Transaction != null) DbCmOldDbtrans.Transaction.Rollback();
                        DBCL.FU_MsgShow(ex.Message);
                        return (false);
                    }
                }
            }
            else
            {
                if (ReOdbcDbcon() == false)return false;
                OdbcCommand DbCmdtrans = new OdbcCommand();
                try
                {
                    DbCmdtrans = dbco.CreateCommand();
                    DbCmdtrans.Transaction = dbco.BeginTransaction();
                    //*************依次把指令解析語法和指定值*************
                    for (int i = 0; i <= comtext.Count - 1; i++)
                    {
                        DbCmdtrans.CommandText = DBCL.Fu_All2String(comtext[i]);
                        DbCmdtrans.Parameters.Clear();

                        if (imagemode == true && comtext.Count==imagex.Count)
                            DbCmdtrans.Parameters.AddWithValue("?", SqlDbType.Image).Value = imagex[i]; 

                        DbCmdtrans.ExecuteNonQuery();
                    }
                    DbCmdtrans.Transaction.Commit();
                    return (true);
                }
                catch (Exception ex)
                {
                    if (DbCmdtrans.Transaction != null) DbCmdtrans.Transaction.Rollback();
                    DBCL.FU_MsgShow(ex.Message);
                    return (false);
                }
            }
        }

        /// <summary>
        /// Wraps one statement and its one value in lists of length 1, so the counts match and the
        /// value is always bound.
        /// </summary>
        public bool SQLCOM(String comtext, Object imagex)
        {
            AutoLoad COMTEXT = new AutoLoad();
            AutoLoad IMAGEX = new AutoLoad();

            COMTEXT.Add(comtext);
            IMAGEX.Add(imagex);

            return SQLCOM(COMTEXT, true, IMAGEX);

        }

        public bool SQLCOM(AutoLoad comtext)
        {
            // imagemode is false, so passing comtext again as imagex binds nothing.
            return SQLCOM(comtext, false, comtext);
        }


        public bool SQLCOM(String comtext)
        {
            AutoLoad COMTEXT = new AutoLoad();
            AutoLoad IMAGEX = new AutoLoad();

            COMTEXT.Add(comtext);
            // Runs one statement with no parameter.
            return SQLCOM(COMTEXT, false, IMAGEX);
        }

        /// <summary>
        ///Fu_OpenData後的交易模式批次執行SQL交易
        /// </summary>
        /// <param name="comtext">SQL字串陣列</param>
        /// <returns></returns>
        public bool SQLCOMByOpenData(AutoLoad comtext, bool imagemode, AutoLoad imagex)
        {
            // Runs the batch on the stored command that Fu_OpenDataRun or Fu_LockData left, inside
            // its open transaction, and does not commit; the caller decides with Fu_CommitData or
            // Fu_UnLockData. No reconnect check is made. Parameters are bound by the same rule as
            // in SQLCOM, and an empty batch returns false.
            if (comtext.Count <= 0) return (false);

            if (odbcmode == false)
            {
                if (oraclemode == true)
                {
                    try
                    {
                        //*************依次把指令解析語法和指定值*************
                        for (int i = 0; i <= comtext.Count - 1; i++)
                        {
                            OracleCmdTransaction.CommandText = DBCL.Fu_All2String(comtext[i]);
                            OracleCmdTransaction.Parameters.Clear();

                            if (imagemode == true && comtext.Count == imagex.Count)
                                OracleCmdTransaction.Parameters.Add("?", SqlDbType.Image).Value = imagex[i]; 

                            OracleCmdTransaction.ExecuteNonQuery();
                        }
                        return (true);
                    }
                    catch (Exception ex)
                    {
                        // A failure rolls back the whole open transaction. This undoes this batch
                        // and everything run earlier in that transaction, including Fu_LockData's
                        // statement and earlier SQLCOMByOpenData calls.
                        OracleCmdTransaction.Transaction.Rollback();
                        DBCL.FU_MsgShow(ex.Message);
                        return (false);
                    }
                }
                else if (sqlitemode == true)
                {
                    try
                    {
                        //*************依次把指令解析語法和指定值*************
                        for (int i = 0; i <= comtext.Count - 1; i++)
                        {
                            SQLiteCmdTransaction.CommandText = DBCL.Fu_All2String(comtext[i]);
                            SQLiteCmdTransaction.Parameters.Clear();

                            if (imagemode == true && comtext.Count == imagex.Count)
                                SQLiteCmdTransaction.Parameters.AddWithValue("?", imagex[i]); 

                            SQLiteCmdTransaction.ExecuteNonQuery();
                        }
                        return (true);
                    }
                    catch (Exception ex)
                    {
                        SQLiteCmdTransaction.Transaction.Rollback();
                        DBCL.FU_MsgShow(ex.Message);
                        return (false);
                    }
                }
                else
                {
                    try
                    {
                        //*************依次把指令解析語法和指定值*************
                        for (int i = 0; i <= comtext.Count - 1; i++)
                        {
                            DbCmdTransaction.CommandText = DBCL.Fu_All2String(comtext[i]);
                            DbCmdTransaction.Parameters.Clear();

                            if (imagemode == true && comtext.Count == imagex.Count) 
                                DbCmdTransaction.Parameters.AddWithValue("?", SqlDbType.Image).Value = imagex[i]; 
                            DbCmdTransaction.ExecuteNonQuery();
                        }
                        return (true);
                    }
                    catch (Exception ex)
                    {
                        DbCmdTransaction.Transaction.Rollback();
                        DBCL.FU_MsgShow(ex.Message);
                        return (false);
                    }
                }
            }
            else
            {
                
                try
                {
                    //*************依次把指令解析語法和指定值*************
                    for (int i = 0; i <= comtext.Count - 1; i++)
                    {
                        OdbcCmdTransaction.CommandText = DBCL.Fu_All2String(comtext[i]);
                        OdbcCmdTransaction.Parameters.Clear();

                        if (imagemode == true && comtext.Count == imagex.Count) 
                            OdbcCmdTransaction.Parameters.AddWithValue("?", SqlDbType.Image).Value = imagex[i]; 

                        OdbcCmdTransaction.ExecuteNonQuery();
                    }
                    return (true);
                }
                catch (Exception ex)
                {
                    OdbcCmdTransaction.Transaction.Rollback();
                    DBCL.FU_MsgShow(ex.Message);
                    return (false);
                }
            }
        }

        public bool SQLCOMByOpenData(String comtext, Object imagex)
        {
            AutoLoad COMTEXT = new AutoLoad();
            AutoLoad IMAGEX = new AutoLoad();

            COMTEXT.Add(comtext);
            IMAGEX.Add(imagex);

            // Both lists have length 1, so the value is always bound to the single statement.
            return SQLCOMByOpenData(COMTEXT, true, IMAGEX);

        }

        public bool SQLCOMByOpenData(AutoLoad comtext)
        {
            // imagemode is false, so passing comtext again as imagex binds nothing.
            return SQLCOMByOpenData(comtext, false, comtext);
        }


        public bool SQLCOMByOpenData(String comtext)
        {
            AutoLoad COMTEXT = new AutoLoad();
            AutoLoad IMAGEX = new AutoLoad();

            COMTEXT.Add(comtext);
            // Runs one statement in the open transaction with no parameter.
            return SQLCOMByOpenData(COMTEXT, false, IMAGEX);
        }



        public DBCLACT()
        {
            if (dbConRead != null) dbConRead.Close();
            if (dbco != null) dbco.Close();
            if (dbcoOracle != null) dbcoOracle.Close();
        }

        /// <summary>
        /// Closes the Access or SQL Server, ODBC, Oracle and SQLite connections if they exist.
        /// </summary>
        public void Dispose() 
        {            
            // Closes each connection that exists, but the fields keep their objects and the mode
            // flags keep their values. A later reopen method call therefore opens the same
            // connection objects again.
            if (dbConRead != null) dbConRead.Close();
            if (dbco != null) dbco.Close();
            if (dbcoOracle != null) dbcoOracle.Close();
            if (dbcoSQLite != null) dbcoSQLite.Close();
        }

    }

}
