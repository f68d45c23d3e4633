/*
 * Lists the computers the network reports and the shares of one computer, through netapi32.
 * NetServerEnum and NetShareEnum each fill a buffer that the system allocates. ReadBuffer copies
 * each fixed-size entry of that buffer into a struct and then frees the buffer, so a caller frees
 * a buffer itself only on the failure path. Each Share keeps the server name that GetShares was
 * given, and Root joins that name with the share name into a UNC path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace GALDEVIO.Zaldavex.WPFControlLib.ListNetworkComputers
{
    /// <summary>
    /// Share types as NetShareEnum reports them (STYPE_*): the base type in the low bits, plus the
    /// flags for administrative (special) and temporary shares.
    /// </summary>
    [Flags]
    public enum ShareType : uint
    {
        /// <summary>
        /// Being zero, the directory type cannot be found by a bit test; IsFileSystem masks off the
        /// flag bits and compares the rest with it.
        /// </summary>
        FileSystemDirectory = 0,
        PrintQueue = 1,
        Device = 2,
        IPC = 3,
        /// <summary>
        /// The two flags sit in the high bits, above the base type; an administrative disk share
        /// such as C$ comes as 0x80000000, whose base is 0 once masked.
        /// </summary>
        Temporary = 0x40000000,
        Special = 0x80000000,
    }

    internal static class NetApi32
    {
        /// <summary>
        /// Sequential layout with Unicode strings matches the level-100 record: a platform id, then
        /// a pointer to the name, which the marshaller reads into a string.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct SERVER_INFO_100
        {
            public int sv100_platform_id;
            public string sv100_name;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct SHARE_INFO_1
        {
            public string shi1_netname;
            public uint shi1_type;
            public string shi1_remark;
        }

        /// <summary>
        /// These are passed ORed together as the server type, so workstations and servers both come
        /// back.
        /// </summary>
        internal const uint SV_TYPE_WORKSTATION = 0x1;
        internal const uint SV_TYPE_SERVER = 0x2;
        /// <summary>
        /// -1 lets the API allocate as much as it needs; the callers make one call and read the
        /// entries it returns, with no resume loop.
        /// </summary>
        internal const int MAX_PREFERRED_LENGTH = -1;

        [DllImport("netapi32.dll", CharSet = CharSet.Unicode)]
        internal static extern int NetServerEnum(string servername, int level, out IntPtr bufptr, int prefmaxlen, out int entriesread, out int totalentries, uint servertype, string domain, IntPtr resume_handle);

        [DllImport("netapi32.dll", CharSet = CharSet.Unicode)]
        internal static extern int NetShareEnum(string servername, int level, out IntPtr bufptr, int prefmaxlen, out int entriesread, out int totalentries, ref int resume_handle);

        [DllImport("netapi32.dll")]
        internal static extern int NetApiBufferFree(IntPtr buffer);

        /// <summary>
        /// Copies the entries of a netapi32 buffer and frees it.
        /// </summary>
        internal static List<T> ReadBuffer<T>(IntPtr u_pBuffer, int u_inCount) where T : struct
        {
            List<T> list = new List<T>();
            try
            {
                // The stride is the marshalled size; for SERVER_INFO_100 in a 64-bit process this
                // is 4 for the int, 4 of padding and 8 for the pointer, 16 in all, so entry 2
                // starts at base + 32.
                int inSize = Marshal.SizeOf(typeof(T));
                for (int i = 0; i < u_inCount; i++)
                    list.Add(Marshal.PtrToStructure<T>(new IntPtr(u_pBuffer.ToInt64() + i * inSize)));
            }
            finally
            {
                // A zero pointer holds nothing to free.
                if (u_pBuffer != IntPtr.Zero)
                    NetApiBufferFree(u_pBuffer);
            }
            return list;
        }
    }

    /// <summary>
    /// The computers (workstations and servers) the network neighbourhood lists.
    /// </summary>
    public class ShellNetworkComputers
    {
        /// <summary>
        /// Gives an empty list, never null, when the enumeration fails; GetShares gives null
        /// instead.
        /// </summary>
        public List<string> GetList()
        {
            List<string> list = new List<string>();
            IntPtr pBuffer;
            int inRead, inTotal;
            // Any non-zero status goes to the else branch and yields an empty list.
            if (NetApi32.NetServerEnum(null, 100, out pBuffer, NetApi32.MAX_PREFERRED_LENGTH, out inRead, out inTotal,
                                       NetApi32.SV_TYPE_WORKSTATION | NetApi32.SV_TYPE_SERVER, null, IntPtr.Zero) == 0)
            {
                // ReadBuffer frees pBuffer, so this branch must not free it again.
                foreach (NetApi32.SERVER_INFO_100 info in NetApi32.ReadBuffer<NetApi32.SERVER_INFO_100>(pBuffer, inRead))
                    list.Add(info.sv100_name);
            }
            else if (pBuffer != IntPtr.Zero)
                NetApi32.NetApiBufferFree(pBuffer);
            return list;
        }
    }

    /// <summary>
    /// One share of a computer.
    /// </summary>
    public class Share
    {
        public Share(string u_strServer, string u_strNetName, ShareType u_eType, string u_strRemark)
        {
            Server = u_strServer;
            NetName = u_strNetName;
            ShareType = u_eType;
            Remark = u_strRemark;
        }

        public string Server { get; private set; }
        public string NetName { get; private set; }
        public ShareType ShareType { get; private set; }
        public string Remark { get; private set; }

        /// <summary>
        /// Disk shares, administrative ones (C$) included, hold files; printers, devices and IPC
        /// do not.
        /// </summary>
        public bool IsFileSystem
        {
            // Example: 0x80000000 masks to 0 and gives true; a print queue, 1, gives false.
            get { return (ShareType & ~(ShareType.Special | ShareType.Temporary)) == ShareType.FileSystemDirectory; }
        }

        /// <summary>
        /// The share as UNC folder, "\\SERVER\Share".
        /// </summary>
        public DirectoryInfo Root
        {
            // TrimStart lets Server come with or without leading backslashes: "PC1" and "\\PC1"
            // both give \\PC1\Share.
            get { return new DirectoryInfo(@"\\" + Server.TrimStart('\\') + @"\" + NetName); }
        }
    }

    /// <summary>
    /// The shares of one computer.
    /// </summary>
    public class ShareCollection : IEnumerable<Share>
    {
        private List<Share> m_Shares = new List<Share>();

        /// <summary>
        /// Returns null when the computer cannot be asked (not reachable, access denied).
        /// </summary>
        public static ShareCollection GetShares(string u_strServer)
        {
            IntPtr pBuffer;
            // inResume starts at 0 for a first call and is not read afterwards.
            int inRead, inTotal, inResume = 0;
            if (NetApi32.NetShareEnum(u_strServer, 1, out pBuffer, NetApi32.MAX_PREFERRED_LENGTH, out inRead, out inTotal, ref inResume) != 0)
            {
                if (pBuffer != IntPtr.Zero)
                    NetApi32.NetApiBufferFree(pBuffer);
                // Null keeps a computer that cannot be asked apart from one with no shares, which
                // gives an empty collection.
                return null;
            }
            ShareCollection shares = new ShareCollection();
            foreach (NetApi32.SHARE_INFO_1 info in NetApi32.ReadBuffer<NetApi32.SHARE_INFO_1>(pBuffer, inRead))
                shares.m_Shares.Add(new Share(u_strServer, info.shi1_netname, (ShareType)info.shi1_type, info.shi1_remark));
            return shares;
        }

        public int Count { get { return m_Shares.Count; } }

        public IEnumerator<Share> GetEnumerator() { return m_Shares.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return m_Shares.GetEnumerator(); }
    }
}
