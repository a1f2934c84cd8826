/*
 * Managed layout of the Win32 find-data record, laid out in declaration order with strings
 * marshaled as platform characters into fixed-size inline buffers.
 */
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
namespace Artemis
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public class WIN32_FIND_DATA
    {
        public uint dwFileAttributes;
        public System.Runtime.InteropServices.ComTypes.FILETIME ftCreationTme;
        public System.Runtime.InteropServices.ComTypes.FILETIME ftLastAccessTime;
        public System.Runtime.InteropServices.ComTypes.FILETIME ftLastWriteTime;
        /// <summary>
        /// The file size is split in two halves: size = nFileSizeHigh * 4294967296 + nFileSizeLow,
        /// so high 1 and low 0 mean 4294967296 bytes.
        /// </summary>
        public uint nFileSizeHigh;
        public uint nFileSizeLow;
        public uint dwReserved0;
        public uint dwReserved1;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string cFileName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 14)]
        public string cAlternateFileName;

    }
}
