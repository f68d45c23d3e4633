// Stand-in for the Windows firewall: the NetFwTypeLib interop declarations (the type library of FirewallAPI.dll, the
// COM objects "HNetCfg.FwPolicy2" / "HNetCfg.FWRule") plus FwPolicy2 / FwRule, an in-memory firewall that the
// program creates where Type.GetTypeFromProgID finds no COM class (Linux). On Windows the ProgIDs give the real COM
// objects, which these interface declarations (vtable order of netfw.idl) reach unchanged.
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace NetFwTypeLib
{
    public enum NET_FW_RULE_DIRECTION_ { NET_FW_RULE_DIR_IN = 1, NET_FW_RULE_DIR_OUT = 2, NET_FW_RULE_DIR_MAX = 3 }

    public enum NET_FW_ACTION_ { NET_FW_ACTION_BLOCK = 0, NET_FW_ACTION_ALLOW = 1, NET_FW_ACTION_MAX = 2 }

    public enum NET_FW_IP_PROTOCOL_ { NET_FW_IP_PROTOCOL_TCP = 6, NET_FW_IP_PROTOCOL_UDP = 17, NET_FW_IP_PROTOCOL_ANY = 256 }

    [ComImport, Guid("98325047-C671-4174-8D81-DEFCD3F03186"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface INetFwPolicy2
    {
        int CurrentProfileTypes { get; }
        bool get_FirewallEnabled(int profileType);
        void put_FirewallEnabled(int profileType, bool enabled);
        object get_ExcludedInterfaces(int profileType);
        void put_ExcludedInterfaces(int profileType, object interfaces);
        bool get_BlockAllInboundTraffic(int profileType);
        void put_BlockAllInboundTraffic(int profileType, bool block);
        bool get_NotificationsDisabled(int profileType);
        void put_NotificationsDisabled(int profileType, bool disabled);
        bool get_UnicastResponsesToMulticastBroadcastDisabled(int profileType);
        void put_UnicastResponsesToMulticastBroadcastDisabled(int profileType, bool disabled);
        INetFwRules Rules { [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    [ComImport, Guid("9C4C6277-5027-441E-AFAE-CA1F542DA009"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface INetFwRules : IEnumerable
    {
        int Count { get; }
        void Add([MarshalAs(UnmanagedType.Interface)] INetFwRule rule);
        void Remove([MarshalAs(UnmanagedType.BStr)] string name);
        [return: MarshalAs(UnmanagedType.Interface)]
        INetFwRule Item([MarshalAs(UnmanagedType.BStr)] string name);
        [DispId(-4)]
        new IEnumerator GetEnumerator();
    }

    [ComImport, Guid("AF230D27-BABA-4E42-ACED-F524F22CFCE2"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface INetFwRule
    {
        string Name { get; set; }
        string Description { get; set; }
        string ApplicationName { get; set; }
        string serviceName { get; set; }
        int Protocol { get; set; }
        string LocalPorts { get; set; }
        string RemotePorts { get; set; }
        string LocalAddresses { get; set; }
        string RemoteAddresses { get; set; }
        string IcmpTypesAndCodes { get; set; }
        NET_FW_RULE_DIRECTION_ Direction { get; set; }
        object Interfaces { get; set; }
        string InterfaceTypes { get; set; }
        bool Enabled { get; set; }
        string Grouping { get; set; }
        int Profiles { get; set; }
        bool EdgeTraversal { get; set; }
        NET_FW_ACTION_ Action { get; set; }
    }

    /// <summary>In-memory firewall policy ("HNetCfg.FwPolicy2"): every instance sees the same rules, as on Windows.</summary>
    public class FwPolicy2 : INetFwPolicy2
    {
        private static readonly FwRules s_rules = new FwRules();

        /// <summary>
        /// Fixed at 7 (domain, private and public) in this stub, while Windows reports only the
        /// profiles that are active at the moment.
        /// </summary>
        public int CurrentProfileTypes => 7;
        public INetFwRules Rules => s_rules;

        /// <summary>
        /// Each getter here gives a fixed value for any profile, and each put_ method ignores its
        /// arguments. On Windows the put_ methods change the policy, which needs administrator
        /// rights, and the getters read it back.
        /// </summary>
        public bool get_FirewallEnabled(int profileType) => true;
        public void put_FirewallEnabled(int profileType, bool enabled) { }
        public object get_ExcludedInterfaces(int profileType) => null;
        public void put_ExcludedInterfaces(int profileType, object interfaces) { }
        public bool get_BlockAllInboundTraffic(int profileType) => false;
        public void put_BlockAllInboundTraffic(int profileType, bool block) { }
        public bool get_NotificationsDisabled(int profileType) => false;
        public void put_NotificationsDisabled(int profileType, bool disabled) { }
        public bool get_UnicastResponsesToMulticastBroadcastDisabled(int profileType) => false;
        public void put_UnicastResponsesToMulticastBroadcastDisabled(int profileType, bool disabled) { }

        private class FwRules : INetFwRules
        {
            private readonly List<INetFwRule> m_rules = new List<INetFwRule>();

            public int Count { get { lock (m_rules) return m_rules.Count; } }
            public void Add(INetFwRule rule) { lock (m_rules) m_rules.Add(rule); }
            public void Remove(string name) { lock (m_rules) m_rules.RemoveAll(r => string.Equals(r.Name, name, System.StringComparison.OrdinalIgnoreCase)); }
            public INetFwRule Item(string name)
            {
                lock (m_rules)
                    return m_rules.Find(r => string.Equals(r.Name, name, System.StringComparison.OrdinalIgnoreCase))
                        ?? throw new System.IO.FileNotFoundException(name);
            }
            public IEnumerator GetEnumerator() { lock (m_rules) return m_rules.ToArray().GetEnumerator(); }
        }
    }

    /// <summary>A firewall rule ("HNetCfg.FWRule"); unset ports and addresses read "*" (any), as on Windows.</summary>
    public class FwRule : INetFwRule
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string ApplicationName { get; set; }
        public string serviceName { get; set; }
        public int Protocol { get; set; } = (int)NET_FW_IP_PROTOCOL_.NET_FW_IP_PROTOCOL_ANY;
        /// <summary>
        /// Ports can be set here whatever Protocol holds. On Windows, setting ports while Protocol
        /// is ANY fails, so Protocol has to be set to TCP or UDP first.
        /// </summary>
        public string LocalPorts { get; set; } = "*";
        public string RemotePorts { get; set; } = "*";
        public string LocalAddresses { get; set; } = "*";
        public string RemoteAddresses { get; set; } = "*";
        public string IcmpTypesAndCodes { get; set; }
        public NET_FW_RULE_DIRECTION_ Direction { get; set; } = NET_FW_RULE_DIRECTION_.NET_FW_RULE_DIR_IN;
        public object Interfaces { get; set; }
        public string InterfaceTypes { get; set; } = "All";
        public bool Enabled { get; set; }
        public string Grouping { get; set; }
        public int Profiles { get; set; } = 0x7FFFFFFF;
        public bool EdgeTraversal { get; set; }
        public NET_FW_ACTION_ Action { get; set; } = NET_FW_ACTION_.NET_FW_ACTION_ALLOW;
    }
}
