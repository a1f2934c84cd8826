/*
 * Static helpers shared by the rest of the program. A process-wide database handle, MainDBCL, is
 * set up by the connect methods and then used by the SQL, close and server-time helpers. A shared
 * ErrorList collects error messages. The rest are string, number, hash, file and date utilities.
 * Connect methods read a four-line config file, take the part after "]" on each line and pass the
 * values to MainDBCL. Most failures are caught and turned into a neutral return ("", 0, false or
 * null), often after the message is added to ErrorList. Aspmode and Msgmode decide whether log
 * entries get a timestamp and whether messages go to a message box or the console.
 */
using System;
using System.Text;
using System.Drawing;
using System.IO;
using System.Data;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Security.Cryptography;

namespace Artemis
{
    /// <summary>
    /// Declared abstract and holding only static members, so it is used as DBCL.Member and never
    /// instantiated; all state lives in static fields shared by every caller in the process.
    /// </summary>
    public abstract class DBCL
    {
        #region 构造函数
        /// <summary>
        /// 通用标准数据库操作函数库0.0.7
        /// </summary>
        #endregion

        #region 变量定义

        /// <summary>
        /// 程序运行模式是asp还是windows 方法:DBCL.Aspmode=true; 
        /// </summary>
        public static bool Aspmode = false;
        /// <summary>
        /// 错误数组，存放所有的错误消息
        /// </summary>
        public static AutoLoad ErrorList = new AutoLoad();
        /// <summary>
        /// 主DBCL操作类
        /// </summary>
        public static DBCLACT MainDBCL = new DBCLACT();
        /// <summary>
        /// 是否windows界面消息输出窗口发布消息 方法:DBCL.Msgmode=false;
        /// </summary>
        public static bool Msgmode = true;
        #endregion
        #region 系统
        /// <summary>
        /// 异常捕捉输出窗口以化
        /// </summary>
        /// <param name="str">异常触发指示消息</param>
        public static void LogErrAdd(object str)
        {
            // Any value is converted first, so a null or non-string message is logged as text,
            // with null becoming an empty string.
            string tmpstr = Fu_All2String(str);
            // In ASP mode entries are stored as they are; otherwise each is prefixed with the
            // local time and "::", e.g. "<now>::Disk full".
            if (Aspmode)
            {
                ErrorList.Add(tmpstr);
            }
            else
            {
                ErrorList.Add(System.DateTime.Now.ToString()+"::"+tmpstr);
            }
        }
        /// <summary>
        /// 显示消息框
        /// </summary>
        /// <param name="Msgstring">消息框内容-可任意类型</param>
        public static void FU_MsgShow(object Msgstring)
        {
            
            // A message box appears only when Msgmode is true and Aspmode is false; every other
            // combination writes to the console, so setting Aspmode also silences dialogs.
            if ((Msgmode && !Aspmode))
            {
                try
                {
                    System.Windows.Forms.MessageBox.Show(Fu_All2String(Msgstring));
                }
                catch (Exception ex)
                {
                    // If showing the box itself throws, the exception text is shown in a second
                    // box; an exception from that second call is not caught.
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                }
            }
            else
            {
                System.Console.WriteLine(Fu_All2String(Msgstring));
            }
           
        }
        /// <summary>
        /// 数据检测
        /// </summary>
        /// <param name="ty">$将检测的数据</param>
        /// <returns>Nunber，String，DBNull，Other之一</returns>
        public static string Fu_Cstype(object ty)
        {
            string tss;
            // When ty is itself a Type (its runtime type is System.RuntimeType), the described
            // type is classified instead, so Fu_Cstype(typeof(int)) and Fu_Cstype(5) both give
            // "Number". A null ty throws here, outside any try.
            if (ty.GetType().ToString() == "System.RuntimeType")
            {
                tss = ty.ToString();
            }
            else
            {
                tss = ty.GetType().ToString();
            }
            
            // Full type names map to "String", "Date", "Number", "DBNull" or "Byte[]"; any other
            // value returns its own full type name, e.g. a bool value gives "System.Boolean".
            switch (tss)
            {
                case "System.String":
                    return ("String");
                case "System.DateTime":
                    return ("Date");
                case "System.Int16":
                    return ("Number");
                case "System.Byte":
                    return ("Number");
                case "System.Int32":
                    return ("Number");
                case "System.Single":
                    return ("Number");
                case "System.Int64":
                    return ("Number");
                case "System.Double":
                    return ("Number");
                case "System.Decimal":
                    return ("Number");
                case "System.Short":
                    return ("Number");
                case "System.DBNull":
                    return ("DBNull");
                case "System.Byte[]":
                    return ("Byte[]");
                case "Byte[] Array":
                    return ("Byte[]");
                default:
                    string rtss;
                    try { rtss = ty.GetType().ToString(); }
                    catch { rtss = "Other"; }
                    return (rtss);

            }
        }
        #endregion


        #region DB

        /// <summary>
        /// 读入数据库配置文件并连结数据库
        /// 需要的数据库在文件中SQLconfig.txt必须顺序包含：源，库，用户名，密码即DataBase，Catalog，UserID，Password
        /// </summary>
        /// <param name="filesname">文件名</param>

        public static void Dbcon(string filesname)
        {
            try
            {
                AutoLoad config = new AutoLoad();
                config.FileAutoitem(filesname);
                string server;
                // Each line is split at "]" and element 1 is used, so a line "[DataBase]srv01"
                // yields "srv01"; a line with no "]" has no element 1 and throws
                // IndexOutOfRangeException.
                server = Fu_Stra(Fu_All2String(config[0]), "]")[1];
                string dbName;
                dbName = Fu_Stra(Fu_All2String(config[1]), "]")[1];
                string user;
                user = Fu_Stra(Fu_All2String(config[2]), "]")[1];
                string password;
                password = Fu_Stra(Fu_All2String(config[3]), "]")[1];
                MainDBCL.SqlServerCon(server, dbName, user, password);
            }
            catch (Exception ex)
            {
                // Failures are both added to ErrorList and passed to FU_MsgShow, so in window mode
                // a failed connect shows a message box.
                ErrorList.Add(ex.Message);
                FU_MsgShow(ex.Message);
            }
        }
        /// <summary>
        /// 标准OleDBCL01.mdb 访问数据库文件 并连接
        /// </summary>
        /// <param name="filesname">OldDBCL01.mdb地址</param>
        /// <param name="pas">密码</param>

        public static void Dbcon(string filesname, string pas)
        {
            // Delegates to MainDBCL for an Access file; unlike the config-file overload there is
            // no try here, so anything it throws reaches the caller.
            MainDBCL.AccessDbcon(filesname, pas);

        }
        /// <summary>
        /// Access2007数据库标准接入DBCL01.accdb
        /// </summary>
        /// <param name="filesname">数据库文件路径</param>
        /// <param name="pas">密码</param>

        public static void Dbconaccess2007(string filesname, string pas)
        {
            MainDBCL.Access2007Dbcon(filesname, pas);

        }
        /// <summary>
        /// 关闭数据库
        /// </summary>
        /// <returns>True/False</returns>
        public static bool DbClose()
        {
            // The close routine is picked from MainDBCL's mode flags: odbcmode is checked first,
            // then oraclemode, and the OleDB close is used when neither is set.
            if (!MainDBCL.odbcmode)
            {
                if (MainDBCL.oraclemode)
                {
                    return (MainDBCL.OracleClose());
                }
                else
                {
                    return (MainDBCL.OleDBClose());
                }
            }
            else
            {
                return (MainDBCL.OdbcClose());
            }

        }
        /// <summary>
        /// Mysql数据库标准接入
        /// </summary>
        /// <param name="filesname">配置文件mysql_con.txt位置</param>

        public static void mysqlDbcon(string filesname)
        {
            // This overload passes the fixed driver version string "3.5.1".
            mysqlDbcon(filesname, "3.5.1");
        }
        /// <summary>
        /// Mysql数据库标准接入初始版本1.7.1
        /// </summary>
        /// <param name="filesname">配置文件mysql_con.txt位置</param>
        /// <param name="ver">驱动程序版本号3.5.1</param>

        public static void mysqlDbcon(string filesname, string ver)
        {
            // Reads the same four-line, "]"-separated layout as Dbcon(string) and reports failures
            // the same way; only the final call differs, passing ver on to MySqlDbCon.
            try
            {
                AutoLoad config = new AutoLoad();
                config.FileAutoitem(filesname);
                string server;
                server = Fu_Stra(Fu_All2String(config[0]), "]")[1];
                string dbName;
                dbName = Fu_Stra(Fu_All2String(config[1]), "]")[1];
                string user;
                user = Fu_Stra(Fu_All2String(config[2]), "]")[1];
                string password;
                password = Fu_Stra(Fu_All2String(config[3]), "]")[1];
                MainDBCL.MySqlDbCon(server, dbName, user, password, ver);
            }
            catch (Exception ex)
            {
                ErrorList.Add(ex.Message);
                FU_MsgShow(ex.Message);
            }
        }

        #endregion
        #region SQL语句以及相关方法

        /// <summary>
        /// 执行sql存储过程程传入文本
        /// </summary>
        /// <param name="comtext">存储过程``分隔符</param>
        /// <returns>True/False</returns>
        public static bool SQLCOM(string comtext)
        {

            // The SQLCOM overloads pass straight through to MainDBCL, and their result is whatever
            // MainDBCL.SQLCOM reports.
            return (MainDBCL.SQLCOM(comtext));

        }

        /// <summary>
        /// 执行sql存储过程传入sql存储过程文件
        /// </summary>
        /// <param name="comtext">sql存储过程文件位置</param>
        /// <returns>True/False</returns>

        public static bool SQLCOM(AutoLoad comtext)
        {
            return MainDBCL.SQLCOM(comtext);
        }

        /// <summary>
        /// 执行sql存储过程程传入文本带with选项下传图片  language=zh-cn
        /// </summary>
        /// <param name="comtext">存储过程，其中图片项文本处添加[#数据传，#]表名[#数据传:#]其中放图片的数据行,[#主键值|主键列名#]</param>
        /// <param name="imagex">含有图片的数据库项</param>
        /// <returns>True/False</returns>

        public static bool SQLCOM(string comtext, object imagex)
        {
            return MainDBCL.SQLCOM(comtext, imagex);
        }
       

        /// <summary>
        /// SQL VIEW从数据库读入数据
        /// </summary>
        /// <param name="sqldoc">字符序列列间，隔号必须与SQL语句统一.</param>
        /// <param name="field">">字符序列列间，隔号必须与SQL语句统一.</param>
        /// <returns>Object</returns>

        public static object FU_Dbloads(string sqldoc, string field)
        {
            // The SQL text and field list go unchanged to MainDBCL.Fu_DATALOAD; the result is
            // typed object, so callers cast it to the type that method produces.
            return (MainDBCL.Fu_DATALOAD(sqldoc, field));
        }


        /// <summary>
        /// 在数据表中查找是否存在指定值
        /// </summary>
        /// <param name="obj">objcet将检测的文本请确保有值否则出错</param>
        /// <param name="fname">字段名称</param>
        /// <param name="tablename">字段所在的表名</param>
        /// <param name="mode">限制条件0不限制条件1=判定内容为空为非法</param>
        /// <returns>True/False</returns>

        public static bool Fu_IsExist(object obj, string fname, string tablename, int mode)
        {
            // A one-field check: table and mode go to the AutoMidClass constructor, the single
            // field/value pair is set, and M_CheckExist gives the answer.
            AutoMidClass test = new AutoMidClass(tablename, mode);
            test.M_SetValue(fname, obj);
            return (test.M_CheckExist());

        }
        /// <summary>
        /// 在数据表中查找是否存在指定值
        /// </summary>
        /// <param name="obj">objcet将检测的文本</param>
        /// <param name="fname">字段名称</param>
        /// <param name="tablename">字段所在的表名</param>
        /// <returns>True/False</returns>

        public static bool Fu_IsExist(object obj, string fname, string tablename)
        {
            return Fu_IsExist(obj, fname, tablename, 0);
        }


        /// <summary>
        /// 在数据表中查找是否存在指定值
        /// </summary>
        /// <param name="ObjControl">空控件集合注意顺序与数据库对应有值 var=控件名转字符，var.key列名</param>
        /// <param name="ColName">数据库列名字符集合</param>
        /// <param name="tablename">表名</param>
        /// <param name="mode">限制条件0不限制条件1=判定内容为空为非法通常为主键</param>
        /// <returns>True/False</returns>

        public static bool Fu_IsExistEx(AutoLoad ObjControl, AutoLoad ColName, string tablename, int mode)
        {
            // The same column and value lists serve as both the selected fields and the WHERE
            // pairs, so the query looks for rows matching all the given values together.
            AutoSql sql = new AutoSql();
            sql.M_Mode = mode;
            sql.M_TableName = tablename;
            sql.M_FelidList = ColName;
            sql.M_ValueList = ObjControl;
            sql.M_WhereFelidList = ColName;
            sql.M_WhereValueList = ObjControl;
            TableLoad result = new TableLoad();
            result.Autoitem(sql.M_SelectSqlDoc(), tablename);
            // Any returned row counts as existing; zero rows gives false.
            if (result.Get_Count() > 0)
            {
                return (true);
            }
            else
            {
                return (false);
            }

        }
        /// <summary>
        /// 在数据表中查找是否存在指定值
        /// </summary>
        /// <param name="ObjControl">空控件集合注意顺序与数据库对应有值 var=控件名转字符，var.key列名</param>
        /// <param name="ColName">数据库列名字符集合</param>
        /// <param name="tablename">表名</param>
        /// <returns>True/False</returns>

        public static bool Fu_IsExistEx(AutoLoad ObjControl, AutoLoad ColName, string tablename)
        {
            return Fu_IsExistEx(ObjControl, ColName, tablename, 0);
        }
        #endregion

        #region 计算

        /// <summary>
        /// 字符串切割C#
        /// </summary>
        /// <param name="Text">将要切割的字符薷</param>
        /// <param name="FORMATS">间隔字符</param>
        /// <returns>返回floatted的字符薷组</returns>
        public static string[] Fu_Stra(string Text, string FORMATS)
        {
            // A one-character separator uses String.Split, which keeps empty pieces and returns at
            // least one element: "a]]b" gives {"a", "", "b"}, and text without the separator gives
            // {Text}.
            if (FORMATS.Length==1)
            {
                return Text.Split(Convert.ToChar(FORMATS));
            }
            AutoLoad AutoReBak = new AutoLoad();
            int len = Text.Length;
            // Longer separators are cut by hand: with "::" and "a::b::c" the loop collects "a" and
            // "b", leaving "c", which is appended after the loop to give {"a", "b", "c"}.
            while (Text.IndexOf(FORMATS) != -1)
            {
                AutoReBak.Add(Text.Substring(0, Text.IndexOf(FORMATS)));
                // Substring(start, len - start) keeps everything after the separator; len is
                // refreshed each pass because Text shrinks.
                Text = Text.Substring(Text.IndexOf(FORMATS) + FORMATS.Length, len - Text.IndexOf(FORMATS) - FORMATS.Length);
                len = Text.Length;
            }
            // The remainder is added only if a separator was found, so a multi-character separator
            // that never occurs yields an empty array, unlike the one-character case.
            if (AutoReBak.Count > 0) { AutoReBak.Add(Text); }
            string[] AutoRec = new string[AutoReBak.Count];
            for (len = 0; len <= AutoReBak.Count - 1; len++)
            {
                AutoRec[len] = (string)AutoReBak[len];
            }
            return AutoRec;
        }

        /// <summary>
        /// 字符串右补充可改为FU_CodeL左补充
        /// </summary>
        /// <param name="str">补充字符串</param>
        /// <param name="cha">补充码</param>
        /// <param name="intx">补充后长度</param>
        /// <returns>返回补充后的字符串</returns>
        public static string FU_CodeR(string str, string cha, int intx)
        {
            // Convert.ToChar(string) needs exactly one character in cha or it throws; padding
            // never shortens, so a str already longer than intx comes back unchanged.
            return str.PadRight(intx, Convert.ToChar(cha));
        }
        /// <summary>
        /// 字符串左补充可改为FU_CodeR反补充
        /// </summary>
        /// <param name="str">补充字符串</param>
        /// <param name="cha">补充码</param>
        /// <param name="intx">补充后长度</param>
        /// <returns>返回补充后的字符串</returns>
        public static string FU_CodeL(string str, string cha, int intx)
        {
            return str.PadLeft(intx, Convert.ToChar(cha));
        }
        /// <summary>
        /// 字符串右补0可改为FU_CodeL左补充默认补充符为0
        /// </summary>
        /// <param name="str">补充字符串</param>
        /// <param name="intx">补充后长度</param>
        /// <returns>返回补充后的字符串</returns>
        public static string FU_CodeR(string str, int intx)
        {
            return str.PadRight(intx, Convert.ToChar("0"));
        }
        /// <summary>
        /// 字符串左补0可改为FU_CodeR右补充默认补充符为0
        /// </summary>
        /// <param name="str">补充字符串</param>
        /// <param name="intx">补充后长度</param>
        /// <returns>返回补充后的字符串</returns>
        public static string FU_CodeL(string str, int intx)
        {
            // Left padding with '0', e.g. FU_CodeL("7", 3) gives "007".
            return str.PadLeft(intx, Convert.ToChar("0"));
        }
        /// <summary>
        /// 主键文本加1
        /// </summary>
        /// <param name="Text">主键文本</param>
        /// <param name="Length">扩充长度</param>
        /// <returns>返回递增的字符串</returns>
        public static string Fu_AUTOADD(string Text, int Length)
        {
            // Text is rounded by Fu_Cint, incremented and zero padded: ("0041", 4) gives "0042".
            // Non-numeric text counts as 0, with the error going to ErrorList, giving "0001"; a
            // result longer than Length is not trimmed.
            return FU_CodeL(Convert.ToString(Fu_Cint(Text) + 1), Length);
        }
        /// <summary>
        /// 数字+1转字符
        /// </summary>
        /// <param name="inv">数字</param>
        /// <param name="Length">扩充长度</param>
        /// <returns>返回递增的字符串</returns>
        public static string Fu_AUTOADD(int inv, int Length)
        {
            inv += 1;
            return FU_CodeL(Convert.ToString(inv), Length);
        }
        /// <summary>
        /// 迅雷万能转码-万能的All
        /// </summary>
        /// <param name="Value">任意类型数据</param>
        /// <returns>返回字符串</returns>
        public static string Fu_All2String(object Value)
        {
            try
            {
                // Convert.ToString gives "" for null; only trailing spaces are trimmed, so tabs,
                // newlines and leading spaces remain.
                return Convert.ToString(Value).TrimEnd(" ".ToCharArray());
            }
            catch
            {
                // Used only if the conversion throws: the value's own ToString, and "" if that
                // fails too.
                try
                {
                    return Value.ToString().TrimEnd(" ".ToCharArray());
                }
                catch
                {
                    return "";
                }
            }
        }
        /// <summary>
        /// 取md5码
        /// </summary>
        /// <param name="str">正常字符串</param>
        /// <returns>返回md5结果</returns>
        public static string Fu_GetStrMd5(string str)
        {
            try
            {
                // Text is encoded with Encoding.Default, so the same string can hash differently
                // on systems with different default code pages.
                MD5CryptoServiceProvider getmd5 = new MD5CryptoServiceProvider(); byte[] fromData = System.Text.Encoding.Default.GetBytes(str);
                byte[] targetData = getmd5.ComputeHash(fromData);
                // Each of the 16 hash bytes becomes two uppercase hex digits; values below 0x10
                // get a leading "0" (10 gives "0A"), so a successful result is 32 characters.
                string byte2String = ""; for (int i = 0; i <= targetData.Length - 1; i++)
                {
                    if (Convert.ToString(targetData[i], 16).Length == 1)
                    {
                        byte2String = byte2String + "0" + Convert.ToString(targetData[i], 16).ToUpper();
                    }
                    else
                    {
                        byte2String += Convert.ToString(targetData[i], 16).ToUpper();
                    }
                }
                return byte2String;
            }
            catch
            { return ""; }
        }
        /// <summary>
        /// 字符串交叉加密
        /// </summary>
        /// <param name="str1">字符串</param>
        /// <param name="str2">字符串</param>
        /// <returns>返回交叉md5字符串</returns>
        public static string Fu_GetStrMd5(string str1, string str2)
        {
            try
            {
                string OneAdr;
                string TwoAdr;
                string md5w;
                OneAdr = Fu_GetStrMd5(str1);
                TwoAdr = Fu_GetStrMd5(str2);
                md5w = "";
                // Interleaves the two 32-character hashes position by position. The parity of
                // str2's length decides which hash supplies even positions: for an even length,
                // positions 0, 2, 4 come from str1's hash and odd positions from str2's; for an
                // odd length the roles swap. A null input ends in the catch and returns "".
                for (int i = 0; i <= OneAdr.Length - 1; i++)
                {
                    if (str2.Length % 2 == 0)
                    {
                        if (i % 2 == 0)
                        {
                            md5w += OneAdr.Substring(i, 1);
                        }
                        else
                        {
                            md5w += TwoAdr.Substring(i, 1);
                        }
                    }
                    else
                    {
                        if (i % 2 == 0)
                        {
                            md5w += TwoAdr.Substring(i, 1);
                        }
                        else
                        {
                            md5w += OneAdr.Substring(i, 1);
                        }

                    }
                }

                return md5w;
            }
            catch
            { return ""; }
        }
        /// <summary>
        /// 去除字符串中的回车，换行和退格以及tab
        /// </summary>
        /// <param name="str">将要去除尾部字符薷</param>
        /// <returns>返回清除后的薷串</returns>
        public static string Fu_NoChr(string str)
        {
            // Carriage return, line feed, backspace and tab are removed anywhere in the string,
            // not only at the end; spaces are kept.
            str = str.Replace(Fu_All2String('\r'), "");
            str = str.Replace(Fu_All2String('\n'), "");
            str = str.Replace(Fu_All2String('\b'), "");
            str = str.Replace(Fu_All2String('\t'), "");
            return str;

        }
        /// <summary>
        /// 将字符x从z中删除
        /// </summary>
        /// <param name="ogstring">原来的字符串</param>
        /// <param name="substring">要删除的子字符串</param>
        /// <returns>返回剩余的字符串</returns>
        public static string FU_DelSubString(string ogstring, string substring)
        {
            return ogstring.Replace(substring, "");
        }
        /// <summary>
        /// 获取字符串的真实长度
        /// </summary>
        /// <param name="str">将要检测的字符薷</param>
        /// <returns>返回长度</returns>
        public static int Fu_GetStringTureLength(string str)
        {
            try
            {
                // Counts bytes under Encoding.Default rather than characters, so with a
                // double-byte default code page a Chinese character counts as 2; a null string
                // returns -1.
                return System.Text.Encoding.Default.GetBytes(str).Length;
            }
            catch
            {
                return -1;
            }
        }
        /// <summary>
        /// 截取指定长度字符串
        /// </summary>
        /// <param name="str">原始字符串</param>
        /// <param name="nLength">默认0预定长度</param>
        /// <returns>截取的字符串不超过nlength</returns>
        public static string Fu_GetStringByTrueLength(string str, int nLength)
        {
            // Strings with fewer than nLength/2 characters are returned without encoding, e.g.
            // "abc" with nLength 10.
            if ((str.Length < nLength / 2))
            {
                return (str);
            }
            byte[] str_b = System.Text.Encoding.Default.GetBytes(str);
            if ((str_b.Length < nLength))
            {
                return (str);
            }
            // Otherwise the first nLength bytes are decoded back into text: "abcdefghijkl" with
            // nLength 10 gives "abcdefghij".
            return (System.Text.Encoding.Default.GetString(str_b, 0, nLength));
        }
        /// <summary>
        /// 烫平任意sql语句安全
        /// </summary>
        /// <param name="str">需要清除的字符薷</param>
        /// <returns>返回平滑的字符串</returns>
        public static string Fu_ToSqlString(object str)
        {
            string mystr;
            mystr = Fu_All2String(str);
            // Single quotes are doubled and percent signs dropped: "O'Neil 50%" becomes "O''Neil
            // 50"; all other characters pass through.
            mystr = mystr.Replace("'", "''");
            mystr = mystr.Replace("%", "");
            return mystr;
        }
        /// <summary>
        /// 切割字符串
        /// </summary>
        /// <param name="soustring">doc</param>
        /// <param name="lim">长度</param>
        /// <returns>返回切割后的薷数组</returns>
        public static string[] Fu_GetSstring(string soustring, int lim)
        {
            AutoLoad take = new AutoLoad();
            // Makes one more chunk than Length / lim. Every chunk except the last takes lim
            // characters and the last takes the rest. So "abcdef" with lim 4 gives "abcd", "ef",
            // while "abcd" with lim 2 gives "ab", "cd" and a final empty string. A lim of 0 throws
            // DivideByZeroException.
            int thetake = (soustring.Length / lim) + 1;
            int i = 0;
            for (i = 0; i <= thetake - 1; i++)
            {
                if (i != thetake - 1)
                {
                    take.Add(soustring.Substring(lim * i, lim));

                }
                else
                {
                    take.Add(soustring.Substring(lim * i));
                }


            }
            return take.GroupOutString(false);


        }

        /// <summary>
        /// 检查邮箱地址的合法
        /// </summary>
        /// <param name="Text">object将检查内容</param>
        /// <returns>True/False</returns>
        public static bool Fu_IsRightMailAdr(object Text)
        {
            // Commas are removed first. The pattern is anchored, so the whole text must be one
            // address.
            string idstring = Convert.ToString(Text).Replace(",", "");
            string formatvalue = @"^\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*$";
            return Regex.IsMatch(idstring, formatvalue);
        }

        /// <summary>
        /// 检查合法性
        /// </summary>
        /// <param name="Text">object将检查内容</param>
        /// <param name="formatvalue">允许字符集合A大写字母，a小写字母，9数字，+加减号，-减号,#$￥%？&!,*/乘除号，.符号 </param>
        /// <returns>True/False</returns>

        public static bool Fu_IsRight(object Text, string formatvalue)
        {
            try
            {
                // An empty or null format means no restriction, so any text passes.
                if (Fu_All2String(formatvalue) == "")
                {
                    return true;
                }
                // Commas are stripped first, so they are allowed whatever the format; a null Text
                // becomes "" and passes.
                string idstring = Convert.ToString(Text).Replace(",", "");



                // Builds "[^…]", one negated class that matches any character outside the chosen
                // sets, on any line. Finding one means a disallowed character, so the result is
                // negated.
                string regtex = "[^";
                //正则匹配式
                if (formatvalue.IndexOf("A") != -1)
                {
                    regtex += "A-Z";
                }
                if (formatvalue.IndexOf("a") != -1)
                {
                    regtex += "a-z";
                }
                if (formatvalue.IndexOf("9") != -1)
                {
                    regtex += "0-9";
                }
                if (formatvalue.IndexOf("+") != -1)
                {
                    // The "+" flag admits both '+' and '-'; the minus is escaped so it is not read
                    // as a range inside the class.
                    regtex += "+\\-";
                }
                if (formatvalue.IndexOf("#") != -1)
                {
                    regtex += ("#$&%?!");
                }
                if (formatvalue.IndexOf("*") != -1)
                {
                    regtex += ("*/");
                }
                if (formatvalue.IndexOf(".") != -1)
                {
                    regtex += (".");
                }
                // Newline, carriage return, backspace, tab and space are always allowed. For
                // format "A9" the class is "[^A-Z0-9" plus those characters and "]": "AB12" has
                // nothing outside it and returns true, while "ab" is rejected because lowercase
                // was not chosen.
                regtex += "\n\r\b\t" + Convert.ToChar(" ") + "]";

                return !Regex.IsMatch(idstring, regtex);
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// 常用数字四捨五入算法
        /// </summary>
        /// <param name="Text">将转换的文本</param>
        /// <returns>返回转换后的数字</returns>
        public static Int64 Fu_Cint(object Text)
        {
            try
            {
                // Convert.ToInt64(double) rounds halves to the nearest even number, so the small
                // offset pushes exact halves up: 2.5 becomes 2.500001 and gives 3 rather than 2.
                // For negatives, -2.5 becomes -2.499999 and gives -2. Strings are parsed with the
                // current culture.
                return Convert.ToInt64(Convert.ToDouble(Text) + 0.000001);
            }
            catch (Exception ex)
            {
                // Unparsable input is logged to ErrorList and counts as 0; null already converts
                // to 0 without an error.
                ErrorList.Add(ex.Message);
                return 0;
            }
        }
        /// <summary>
        /// 保留小数点后一定位数
        /// </summary>
        /// <param name="Text">要保留的object值</param>
        /// <param name="Length">小数点后长度</param>
        /// <returns>返回double</returns>
        public static double Fu_CDouble(object Text, int Length)
        {
            try
            {
                double res = Convert.ToDouble(Text);
                // Length 0 returns the parsed value without rounding.
                if (Length == 0)
                {
                    return res;
                }
                else
                {
                    System.Globalization.NumberFormatInfo numberFormat = new System.Globalization.NumberFormatInfo();
                    numberFormat.NumberDecimalDigits = Length;
                    return Convert.ToDouble(string.Format(res.ToString("N", numberFormat)));
                }

            }
            catch
            {
                return 0d;
            }
        }
        /// <summary>
        /// 保留小数点后一定位数如果设为0则相当于此函数无用
        /// </summary>
        /// <param name="Text">将要保留的值</param>
        /// <param name="Length">保留位数</param>
        /// <returns>返回框格式化后值同上</returns>
        public static double Fu_Cint(object Text, int Length)
        {
            // Length 0 rounds to a whole number through Fu_Cint, unlike Fu_CDouble, which leaves
            // the value as it is for 0; any other length rounds to that many decimals.
            if (Length == 0)
            {
                return Fu_Cint(Text);
            }
            else
            {
                return Fu_CDouble(Text, Length);
            }
        }
        /// <summary>
        /// OBJECT是否是数字类型
        /// </summary>
        /// <param name="Text">将测试的值</param>
        /// <returns>True/False</returns>
        public static bool Fu_IsM(object Text)
        {
            try
            {
                string idstring = Convert.ToString(Text).Replace(",", "");
                // Accepts an optional leading minus, then digits with an optional point and
                // decimals, or a point followed by digits: "-12", "3.", ".5" and "1,234.5" (commas
                // removed) pass; "+1", "1e5", "" and " 1" fail.
                string formatvalue = @"^[-]?(\d+\.?\d*|\.\d+)$";
                return Regex.IsMatch(idstring, formatvalue);
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// OBJECT是否是数字类型
        /// </summary>
        /// <param name="Text">将测试的值</param>
        /// <param name="Length">并包含长度检测</param>
        /// <returns>True/False</returns>

        public static bool Fu_IsM(object Text, int Length)
        {
            if (Fu_IsM(Text))
            {
                string idstring = Convert.ToString(Text).Replace(",", "");
                // Length is taken after commas are removed and includes any minus sign and point:
                // "12,345" with 5 is true, and "-1.5" has length 4.
                if (idstring.Length == Length)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 取随机数
        /// </summary>
        /// <param name="MinValue"> 最小值</param>
        /// <param name="MaxValue">最大值</param>
        /// <returns>int值</returns>

        public static int Fu_LoadRnd(int MinValue, int MaxValue)
        {
            int T = 0;
            // Reversed bounds are swapped, so (6, 1) behaves like (1, 6).
            if ((MinValue > MaxValue))
            {
                T = MinValue;
                MinValue = MaxValue;
                MaxValue = T;
            }
            // One shared generator, so calls in the same clock tick do not repeat a time seed.
            lock (Rnd)
            {
                // Random.Next excludes the upper bound: (1, 6) returns 1 to 5, and equal bounds
                // return that value.
                return Rnd.Next(MinValue, MaxValue);
            }
        }
        /// <summary>
        /// Shared by every caller; System.Random is not thread-safe, hence the lock in Fu_LoadRnd.
        /// </summary>
        private static readonly System.Random Rnd = new System.Random();
        #endregion
        #region 文件及数据库获取文件类
        /// <summary>
        /// 字节保存到文件
        /// </summary>
        /// <param name="filename">文件名</param>
        /// <param name="picb">字节数组</param>
        /// <returns>True/False</returns>
        public static bool Fu_FileSave(string filename, Byte[] picb)
        {
            try
            {
                // An empty array returns false before any existing file is touched; a null array
                // throws here and ends in the catch.
                if (picb.Length == 0)
                {
                    return (false);
                }
                // An existing file is deleted first because FileMode.CreateNew fails when the file
                // already exists.
                if ((File.Exists(filename)))
                {
                    File.Delete(filename);
                }

                FileStream fstr = new FileStream(filename, FileMode.CreateNew);
                BinaryWriter BinWriter = new BinaryWriter(fstr);
                BinWriter.Write(picb);
                BinWriter.Close();
                fstr.Close();
                return (true);
            }
            catch (Exception ex)
            {
                ErrorList.Add(ex.Message);
                return (false);
            }
        }
        /// <summary>
        /// 打开文件返回steam
        /// </summary>
        /// <param name="filename">文件物理路径及名称</param>
        /// <returns>返回stream</returns>
        public static Stream Fu_Openfile(string filename)
        {
            try
            {
                // Returns the reader's underlying stream, which the caller then owns and must
                // close; a missing or unreadable file gives null rather than an exception.
                StreamReader sr = new StreamReader(filename);
                return sr.BaseStream;
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// 将数据库中取出的StreamByte或者image对象转换成字节数组
        /// </summary>
        /// <param name="imagex">原有的图片对象层</param>
        /// <returns>返回byte字节</returns>
        public static Byte[] FU_Stream2Byte(Stream imagex)
        {
            try
            {
                // The buffer is sized from Length, so the stream must support Length, and reading
                // starts at the stream's current position.
                byte[] picb = new byte[imagex.Length];
                imagex.Read(picb, 0, Convert.ToInt32(imagex.Length));
                return picb;
            }
            catch (Exception ex)
            {
                // Failure is logged, shown through FU_MsgShow, and reported as null.
                ErrorList.Add(ex.Message);
                FU_MsgShow(ex.Message);
                return null;
            }
        }
        /// <summary>
        /// 将数据库中取出的StreamByte或者image对象转换成字节数组
        /// </summary>
        /// <param name="picb">二进制数据</param>
        /// <returns>返回Stream数据流</returns>
        public static System.IO.Stream FU_Byte2Stream(Byte[] picb)
        {
            // The MemoryStream wraps the given array rather than copying it, so later changes to
            // picb show through the stream.
            return new MemoryStream(picb);
        }
        /// <summary>
        /// byte字节读取为图形对象
        /// </summary>
        /// <param name="picb">字节数组</param>
        /// <returns>返回图形对象</returns>
        public static Image FU_B2PIC(Byte[] picb)
        {
            // The stream is not disposed here; GDI+ needs the source stream for as long as the
            // Image is in use.
            return System.Drawing.Image.FromStream(FU_Byte2Stream(picb));
        }
        /// <summary>
        /// 获取某文件的版本号
        /// </summary>
        /// <param name="FileName">文件名</param>
        /// <returns>返回版本号</returns>
        public static string Fu_GetVER(string FileName)
        {

            try
            {
                System.Diagnostics.FileVersionInfo v = System.Diagnostics.FileVersionInfo.GetVersionInfo(FileName);
                // FileVersion is null when the file has no version resource; a missing file ends
                // in the catch and returns "".
                return v.FileVersion;
            }
            catch
            { return ""; }
        }
        /// <summary>
        /// 计算文件的moed5值
        /// </summary>
        /// <param name="FileName">文件名</param>
        /// <returns>返回md5由Filename指定</returns>
        public static string Fu_GetFileMd5(string FileName)
        {
            try
            {
                System.IO.FileStream file = null; //需要取MD5值的文件  
                System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
                // OpenFile on a dialog whose FileName is set opens that file read-only; ShowDialog
                // is never called, so no window appears.
                OpenFileDialog fup = new OpenFileDialog();
                fup.FileName = FileName;
                file = (System.IO.FileStream)fup.OpenFile();
                byte[] hash = md5.ComputeHash(file);
                file.Close(); fup.OpenFile().Close(); fup.Dispose();
                // Same hex encoding as Fu_GetStrMd5: 32 uppercase digits on success, "" on any
                // failure.
                string byte2String = ""; for (int i = 0; i <= hash.Length - 1; i++)
                {
                    if (Convert.ToString(hash[i], 16).Length == 1)
                    {
                        byte2String = byte2String + "0" + Convert.ToString(hash[i], 16).ToUpper();
                    }
                    else
                    {
                        byte2String += Convert.ToString(hash[i], 16).ToUpper();
                    }
                }
                return byte2String;
            }
            catch
            { return ""; }
        }
        #endregion
        #region 数据处理函数

        /// <summary>
        /// 获取数据库服务器日期时间
        /// </summary>
        public static DateTime Fu_GetDateTime()
        {
            // Reads the database server's clock through MainDBCL, not the local clock.
            return MainDBCL.GetServerDataTime();
        }
        /// <summary>
        /// 推算日期几星期
        /// </summary>
        /// <param name="day">日期或字符串</param>
        /// <param name="addn">n周后</param>
        /// <returns>返回DateTime</returns>

        public static DateTime Fu_FindyDate(object day, int addn)
        {
            try
            {
                // Adds addn days, not weeks: 7 gives the same weekday a week later and -1 the day
                // before. Input Convert.ToDateTime cannot read returns the fixed fallback date in
                // the catch.
                DateTime date = Convert.ToDateTime(day);
                date = date.AddDays(Convert.ToDouble(addn));
                return date;
            }
            catch
            {
                return Convert.ToDateTime("1900-01-01");
            }
        }
        /// <summary>
        /// 返回某一天后一天的日期
        /// </summary>
        /// <param name="day">日期</param>
        /// <returns>返回DateTime</returns>
        public static DateTime Fu_OneDay_Add(DateTime day)
        {
            return Fu_FindyDate(day, 1);
        }

        /// <summary>
        /// 返回某一天前一天的日期
        /// </summary>
        /// <param name="day">日期</param>
        /// <returns>返回DateTime</returns>
        public static DateTime Fu_OneDay_Reduce(DateTime day)
        {
            return Fu_FindyDate(day, -1);
        }
            


        /// <summary>
        /// 取两个日期之间相差多少天，正数表示day2在day1后，否则在day1之前
        /// </summary>

        public static int Fu_GetDateDiff(object day1, object day2)
        {
            try
            {
                DateTime da1 = Convert.ToDateTime(day1);
                DateTime da2 = Convert.ToDateTime(day2);
                // TimeSpan.Days counts whole days and truncates toward zero, so 36 hours gives 1
                // and -36 hours gives -1. Unreadable input returns 0, the same as two times on the
                // same day.
                TimeSpan sub = da2.Subtract(da1);
                return sub.Days;

            }
            catch
            { return 0; }

        }
        #endregion




    }
}
