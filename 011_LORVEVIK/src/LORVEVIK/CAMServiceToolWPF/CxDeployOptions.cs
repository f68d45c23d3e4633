/*
 * Holds the settings for a deploy run as settable properties with defaults: a primary and an
 * alternative set of net IDs and PLC IP, an FTP login, source and destination paths, timeouts, a
 * router mode switch and a log path.
 */
using System;

namespace LORVEVIK.CAMServiceToolWPF
{
    internal class CxDeployOptions
    {
        public bool DryRun { get; set; }
        public string LocalNetId { get; set; } = "10.0.0.1.1.1";
        public string RemoteNetId { get; set; } = "10.0.0.10.1.1";
        public string PlcIp { get; set; } = "10.0.0.10";

        public string LocalNetIdAlternative { get; set; } = "10.200.0.1.1.1";
        public string RemoteNetIdAlternative { get; set; } = "10.200.0.10.1.1";
        public string PlcIpAlternative { get; set; } = "10.200.0.10";
        public string FtpUser { get; set; } = "Administrator";
        public string FtpPass { get; set; } = "<FTP_PASSWORD>";
        /// <summary>
        /// Both paths default to empty, so they give no location until they are set.
        /// </summary>
        public string SourceDir { get; set; } = "";
        public string DestFtpRoot { get; set; } = "";
        public TimeSpan AdsTimeout { get; set; } = TimeSpan.FromSeconds(30);
        public TimeSpan RouterStartTimeout { get; set; } = TimeSpan.FromSeconds(5);
        public bool UseUserModeRouter { get; set; } = true;
        public string LogFilePath { get; set; } = "";
    }
}
