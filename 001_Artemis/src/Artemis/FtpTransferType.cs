namespace Artemis
{
    /// <summary>
    /// WinINet transfer types passed by FTPClass to FtpGetFile and FtpPutFile.
    /// </summary>
    public enum FtpTransferType
    {
        FTP_TRANSFER_TYPE_ASCII = 1,
        FTP_TRANSFER_TYPE_BINARY = 2
    }
}
