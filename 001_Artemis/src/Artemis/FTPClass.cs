/*
 * Wraps the WinINet FTP API in static methods that share one session handle and one connection
 * handle. Fu_OpenFtp must run first: it opens a session, connects on port 21 and stores both
 * handles in static fields. The get, put, delete and directory methods then pass the connection
 * handle to WinINet, and Fu_CloseFtp releases both handles. Each wrapper returns the API's success
 * flag and turns a managed exception into a logged false. CheckPing needs no handles and tests
 * reachability with an ICMP echo. Because the handles are static, the class holds one connection
 * per process, and a second Fu_OpenFtp replaces the stored handles.
 */
using System;
using System.Text;
using System.Data;
using System.Runtime.InteropServices;


namespace Artemis
{
    public class FTPClass
    {
        /// <summary>
        /// Session handle from InternetOpen. On a failed connect Fu_OpenFtp closes it; otherwise
        /// Fu_CloseFtp does.
        /// </summary>
        private static IntPtr OpenReturn;//连接句柄
        /// <summary>
        /// Connection handle from InternetConnect that each file and directory method uses, so it
        /// must come from a successful Fu_OpenFtp.
        /// </summary>
        private static IntPtr ConnectReturn;
        #region 外挂引用

        /// <summary>
        /// These declarations bind WinINet entry points by name with ANSI strings. Win32 failures
        /// come back as false or a zero handle, not as exceptions.
        /// </summary>
        [DllImport("wininet.dll", CharSet = CharSet.Ansi,
                    EntryPoint = "InternetGetLastResponseInfo")]
        private static extern bool InternetGetLastResponseInfo(ref uint ulError,
                        [MarshalAs(UnmanagedType.LPTStr)] string strBuffer,
                        ref uint ulBufferLength);

        [DllImport("wininet.dll", SetLastError = true, CharSet = CharSet.Ansi,
                    EntryPoint = "InternetOpen")]
        private static extern IntPtr InternetOpen(string strAppName,
                    int ulAccessType, string strProxy, string strProxyBypass, int ulFlags);

        [DllImport("wininet.dll", CharSet = CharSet.Ansi,
                    EntryPoint = "InternetFindNextFile")]
        private static extern bool InternetFindNextFile(IntPtr hFind,
                        [In, Out] WIN32_FIND_DATA dirData);

        [DllImport("wininet.dll", CharSet = CharSet.Ansi,
                    EntryPoint = "InternetConnect")]
        private static extern IntPtr InternetConnect(IntPtr ulSession,
                        string strServer, uint ulPort, string strUser,
                        string strPassword, uint ulService, uint ulFlags, uint ulContext);

        [DllImport("wininet.dll", CharSet = CharSet.Ansi,
                    EntryPoint = "InternetGetConnectedState")]
        private static extern bool InternetGetConnectedState(ref uint ulFlags,
                                    uint ulReserved);

        [DllImport("wininet.dll", CharSet = CharSet.Ansi,
                    EntryPoint = "FtpSetCurrentDirectory")]
        private static extern bool FtpSetCurrentDirectory(IntPtr ulSession, string strPath
                       );

        [DllImport("wininet.dll", CharSet = CharSet.Ansi,
                    EntryPoint = "FtpCreateDirectory")]
        private static extern bool FtpCreateDirectory(IntPtr ulSession, string strPath);

        [DllImport("wininet.dll", CharSet = CharSet.Ansi,
                    EntryPoint = "FtpRemoveDirectory")]
        private static extern bool FtpRemoveDirectory(IntPtr ulSession, string strPath);

        [DllImport("wininet.dll", CharSet = CharSet.Ansi, EntryPoint = "FtpFindFirstFile")]
        private static extern IntPtr FtpFindFirstFile(IntPtr ulSession, string strPath,
                                        [In, Out] WIN32_FIND_DATA dirData, int ulFlags, int ulContext);

        /// <summary>
        /// Parameter order follows FtpGetFile: fail-if-exists flag, then local file attributes,
        /// then the transfer-type flags.
        /// </summary>
        [DllImport("wininet.dll", CharSet = CharSet.Ansi,
                    EntryPoint = "FtpGetFile")]
        private static extern bool FtpGetFile(IntPtr ulSession, string strRemoteFile,
                                    string strLocalFile, bool bolFailIfExist, int ulFlags,
                                    int ulInetFals, int ulContext);

        [DllImport("wininet.dll", CharSet = CharSet.Ansi,
                    EntryPoint = "FtpPutFile")]
        private static extern bool FtpPutFile(IntPtr ulSession, string strLocalFile,
                                    string strRemoteFile, int ulFlags, int ulContext);

        [DllImport("wininet.dll", CharSet = CharSet.Ansi,
                    EntryPoint = "FtpDeleteFile")]
        private static extern bool FtpDeleteFile(IntPtr ulSession, string strFileName);

        [DllImport("wininet.dll", CharSet = CharSet.Ansi,
                    EntryPoint = "InternetCloseHandle")]
        private static extern bool InternetCloseHandle(IntPtr ulSession);
        #endregion

        #region Ping检查
        /// 检查Ping
        public static bool CheckPing(string ip)
        {
            System.Net.NetworkInformation.Ping ping = new System.Net.NetworkInformation.Ping();
            System.Net.NetworkInformation.PingOptions Option = new System.Net.NetworkInformation.PingOptions();
            Option.DontFragment = true;
            //测试数据  
            string data = "mytest";
            //转换为byte格式  
            byte[] buffer = System.Text.Encoding.ASCII.GetBytes(data);
            int timeout = 120;//注意超时时间为120毫秒,也可以设置比这个更大  
            // Send waits up to 120 ms, and any status other than Success, including a timeout,
            // yields false. Exceptions from Send, such as a host name that cannot be resolved, are
            // not caught here and reach the caller.
            System.Net.NetworkInformation.PingReply pingreply = ping.Send(ip, timeout, buffer, Option);
            ping.Dispose();
            if (pingreply.Status == System.Net.NetworkInformation.IPStatus.Success)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion

        #region 连接

        public static bool Fu_OpenFtp(string FTPIPAddress, string Username, string Password)
        {
            try
            {
                // The session handle is kept so Fu_CloseFtp can release it later.
                OpenReturn = InternetOpen("FTP", 1, null, null, 1);
                // Connects on the standard FTP port 21 with the given credentials. A failed
                // connection or login returns a zero handle.
                ConnectReturn = InternetConnect(OpenReturn, FTPIPAddress, 21, Username, Password, 1, 0, 0);
                if (ConnectReturn.ToInt64() == 0)
                {
                    // On a failed connect the session is released here, so Fu_CloseFtp is not
                    // needed after a false result.
                    InternetCloseHandle(OpenReturn);
                    return false;
                }
                else return true;
            }
            catch (Exception e)
            {
                // Only managed exceptions arrive here, such as a failure to load the DLL. They are
                // logged as Source:Message and reported as false.
                DBCL.LogErrAdd(e.Source + ":" + e.Message);
                return false;
            }
        }
        #endregion

        #region  下载FTP文件

        public static bool Fu_GetFile(string FTProute, string Localroute)
        {
            try
            {
                // fail-if-exists is false, so an existing local file is overwritten. Binary mode
                // copies the bytes without line-ending conversion.
                return FtpGetFile(ConnectReturn, FTProute, Localroute, false, 0, (int)(FtpTransferType.FTP_TRANSFER_TYPE_BINARY), 0);
            }
            catch (Exception e)
            {
                DBCL.LogErrAdd(e.Source + ":" + e.Message);
                return false;
            }

        }
        #endregion

        #region 上传FTP文件

        public static bool Fu_PutFile(string Localroute, string FTProute)
        {
            try
            {
                // Uploads in binary mode over the connection that Fu_OpenFtp opened, and returns
                // WinINet's flag unchanged.
                return FtpPutFile(ConnectReturn, Localroute, FTProute, (int)(FtpTransferType.FTP_TRANSFER_TYPE_BINARY), 0);
            }
            catch (Exception e)
            {
                DBCL.LogErrAdd(e.Source + ":" + e.Message);
                return false;
            }
        }
        #endregion

        #region 删除FTP文件

        public static bool Fu_DeleteFile(string FTProute)
        {

            try
            {
                // Under FTP rules, a relative path resolves against the server's current directory
                // for this connection.
                return FtpDeleteFile(ConnectReturn, FTProute);
            }
            catch (Exception e)
            {
                DBCL.LogErrAdd(e.Source + ":" + e.Message);
                return false;
            }
        }

        #endregion

        #region 创建FTP文件夹

        public static bool Fu_CreateDirectory(string FTProute)
        {
            try
            {
                return FtpCreateDirectory(ConnectReturn, FTProute);
            }
            catch (Exception e)
            {
                DBCL.LogErrAdd(e.Source + ":" + e.Message);
                return false;
            }
        }
        #endregion

        #region 删除FTP文件夹

        public static bool Fu_DeleteDirectory(string FTProute)
        {
            try
            {
                return FtpRemoveDirectory(ConnectReturn, FTProute);
            }
            catch (Exception e)
            {
                DBCL.LogErrAdd(e.Source + ":" + e.Message);
                return false;
            }
        }
        #endregion

        #region 关闭FTP连接

        public static bool Fu_CloseFtp()
        {
            try
            {
                // True is returned whatever InternetCloseHandle reports. The static fields keep
                // their old values afterwards, so Fu_OpenFtp must run again before further
                // transfers.
                InternetCloseHandle(OpenReturn);
                InternetCloseHandle(ConnectReturn);
                return true;
            }
            catch (Exception e)
            {
                DBCL.LogErrAdd(e.Source + ":" + e.Message);
                return false;
            }
        }
        #endregion

    }
}
