using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using NetFwTypeLib;
using Xunit;

namespace Zaldavex.Tests.FenreRex
{
    /// <summary>
    /// FenreRex started as a user starts it (Program.Main with its command line), against the stand-ins: the simulated
    /// PLC (SIM_RESET_FAILURES), the in-memory firewall, the event log file (EVENTLOG_DIR), and a local FTP server
    /// (Debian's python3-pyftpdlib) on 127.0.0.1 that answers LIST in MS-DOS style as the PLC does.
    /// The tests share process-wide state (environment, firewall), so they stay in this one class (run one by one).
    /// </summary>
    public class FenreRexDeployTests : IDisposable
    {
        // the FTP account FenreRex logs in with (CxDeployOptions defaults)
        private const string FtpUser = "Administrator";
        private const string FtpPass = "<FTP_PASSWORD>";

        // ThreadedFTPServer: pyftpdlib's single-loop FTPServer stalls the BOOT -> BOOT_BAK copy in active mode
        // (closing the finished RETR session's data connector drops the STOR session's socket from the shared loop).
        private const string FtpLauncher = @"import os, stat, sys, time
from pyftpdlib.authorizers import DummyAuthorizer
from pyftpdlib.filesystems import AbstractedFS
from pyftpdlib.handlers import FTPHandler
from pyftpdlib.servers import ThreadedFTPServer

class DosFS(AbstractedFS):
    # LIST lines in MS-DOS style: '12-13-26  10:44AM       <DIR>          BOOT'
    def format_list(self, basedir, listing, ignore_err=True):
        for name in listing:
            try:
                st = self.lstat(os.path.join(basedir, name))
            except OSError:
                if ignore_err:
                    continue
                raise
            kind = '<DIR>' if stat.S_ISDIR(st.st_mode) else str(st.st_size)
            when = time.strftime('%m-%d-%y  %I:%M%p', time.localtime(st.st_mtime))
            yield ('%s %20s %s\r\n' % (when, kind, name)).encode('utf8')

root, user, password = sys.argv[1:4]
auth = DummyAuthorizer()
auth.add_user(user, password, root, perm='elradfmwMT')
for ro in sys.argv[4:]:
    auth.override_perm(user, os.path.join(root, ro), 'elr', recursive=True)
FTPHandler.authorizer, FTPHandler.abstracted_fs = auth, DosFS
server = ThreadedFTPServer(('127.0.0.1', 0), FTPHandler)
print(server.address[1], flush=True)
server.serve_forever()
";

        private readonly string m_strTemp;
        private readonly string m_strFtpRoot;
        private readonly string m_strSource;
        private Process m_ftpServer;

        public FenreRexDeployTests()
        {
            m_strTemp = Directory.CreateTempSubdirectory("fenrerex_").FullName;
            m_strFtpRoot = Directory.CreateDirectory(Path.Combine(m_strTemp, "plc")).FullName;
            m_strSource = Directory.CreateDirectory(Path.Combine(m_strTemp, "src")).FullName;
            Environment.SetEnvironmentVariable("EVENTLOG_DIR", m_strTemp);
            Environment.SetEnvironmentVariable("SIM_RESET_FAILURES", null);

            // the PLC's boot project as it is before the deploy, and the new one to deploy
            Write(m_strFtpRoot, "BOOT/CurrentConfig.xml", "old config");
            Write(m_strFtpRoot, "BOOT/Plc/Port_851.app", "old app");
            Write(m_strFtpRoot, "BOOT/Old Plc/Port 852.app", "older app");	// LIST names with spaces
            Write(m_strSource, "CurrentConfig.xml", "new config");
            Write(m_strSource, "Plc/Port_851.app", "new app");
        }

        public void Dispose()
        {
            if (m_ftpServer != null && !m_ftpServer.HasExited)
                m_ftpServer.Kill();
            m_ftpServer?.Dispose();
            Environment.SetEnvironmentVariable("SIM_RESET_FAILURES", null);
            Directory.Delete(m_strTemp, true);
        }

        // Deploy (with the firewall rules and the event log): BOOT is backed up to BOOT_BAK, replaced by the source tree, the
        // PLC is back in Run; the two FTP rules are in the firewall once; the steps are in the event log.
        [Fact]
        public void Deploy_SmallTree_ReplacesBoot_KeepsOldBootAsBackup_EndsZero()
        {
            Assert.Equal(0, RunFenreRex(m_strSource, StartFtpServer()));

            Assert.Equal("new config", Read("BOOT/CurrentConfig.xml"));
            Assert.Equal("new app", Read("BOOT/Plc/Port_851.app"));
            Assert.Equal("old config", Read("BOOT_BAK/CurrentConfig.xml"));
            Assert.Equal("old app", Read("BOOT_BAK/Plc/Port_851.app"));
            Assert.Equal("older app", Read("BOOT_BAK/Old Plc/Port 852.app"));
            Assert.False(Directory.Exists(Path.Combine(m_strFtpRoot, "BOOT", "Old Plc")));

            var rules = new FwPolicy2().Rules.Cast<INetFwRule>().ToList();
            var control = Assert.Single(rules, r => r.Name == "FTP Control Outbound");
            Assert.Equal(("21", "10.0.0.0/24", NET_FW_RULE_DIRECTION_.NET_FW_RULE_DIR_OUT), (control.RemotePorts, control.RemoteAddresses, control.Direction));
            var data = Assert.Single(rules, r => r.Name == "FTP Data Inbound (Active)");
            Assert.Equal(("1024-65535", "20", NET_FW_RULE_DIRECTION_.NET_FW_RULE_DIR_IN), (data.LocalPorts, data.RemotePorts, data.Direction));

            string strLog = EventLogText();
            Assert.Contains("Information\t1001\tFenreRex\tNew PLC/Ads State: Config", strLog);
            Assert.Contains("Information\t1001\tFenreRex\tDeployment successful.", strLog);
        }

        // Command line: fewer than two arguments end with 3, logged as error, before anything else is touched.
        [Fact]
        public void OneArgument_EndsThree_LeavesFirewallAsItIs()
        {
            int iRulesBefore = new FwPolicy2().Rules.Count;

            Assert.Equal(3, RunFenreRex(m_strSource));

            Assert.Equal(iRulesBefore, new FwPolicy2().Rules.Count);
            Assert.Contains("Error\t3003\tFenreRex\tNot enough arguments declared at command line.", EventLogText());
        }

        // Upload: a missing SourceDir has nothing to upload: the run ends with 1, the old project kept in BOOT_BAK.
        [Fact]
        public void MissingSourceDir_EndsOne_KeepsBackup()
        {
            Assert.Equal(1, RunFenreRex(Path.Combine(m_strTemp, "no_such_dir"), StartFtpServer()));

            Assert.Equal("old config", Read("BOOT_BAK/CurrentConfig.xml"));
            Assert.Contains("Deployment failed: Upload of the source folder to BOOT failed.", EventLogText());
        }

        // First deploy: a PLC without a BOOT folder has nothing to back up; the source tree becomes BOOT.
        [Fact]
        public void FirstDeploy_NoBootOnPlc_EndsZero()
        {
            Directory.Delete(Path.Combine(m_strFtpRoot, "BOOT"), true);

            Assert.Equal(0, RunFenreRex(m_strSource, StartFtpServer()));

            Assert.Equal("new config", Read("BOOT/CurrentConfig.xml"));
            Assert.Equal("new app", Read("BOOT/Plc/Port_851.app"));
        }

        // Restart: a reset that does not bring the PLC to Run is tried a second time.
        [Fact]
        public void OneFailedReset_IsRetried_EndsZero()
        {
            Environment.SetEnvironmentVariable("SIM_RESET_FAILURES", "1");

            Assert.Equal(0, RunFenreRex(m_strSource, StartFtpServer()));

            Assert.Contains("Trying to restart SPS 2nd time", EventLogText());
        }

        // Restart: when the second reset fails too, the deployment fails with 1.
        [Fact]
        public void TwoFailedResets_EndOne()
        {
            Environment.SetEnvironmentVariable("SIM_RESET_FAILURES", "2");

            Assert.Equal(1, RunFenreRex(m_strSource, StartFtpServer()));

            Assert.Contains("Deployment failed: Timeout waiting for state Run.", EventLogText());
        }

        // Backup: when BOOT cannot be copied to BOOT_BAK (here BOOT_BAK is read-only), BOOT is not deleted and
        // the run ends with 1.
        [Fact]
        public void FailedBackup_LeavesBoot_EndsOne()
        {
            Write(m_strFtpRoot, "BOOT_BAK/CurrentConfig.xml", "older config");

            Assert.Equal(1, RunFenreRex(m_strSource, StartFtpServer("BOOT_BAK")));

            Assert.Equal("old config", Read("BOOT/CurrentConfig.xml"));
            Assert.Equal("old app", Read("BOOT/Plc/Port_851.app"));
            Assert.Contains("Deployment failed: Backup of BOOT to BOOT_BAK failed", EventLogText());
        }

        // Upload: when the source tree cannot be written to BOOT (here BOOT is read-only), the run ends with 1.
        [Fact]
        public void FailedUpload_EndsOne()
        {
            Assert.Equal(1, RunFenreRex(m_strSource, StartFtpServer("BOOT")));

            Assert.Contains("Deployment failed: Upload of the source folder to BOOT failed.", EventLogText());
        }

        private static int RunFenreRex(params string[] u_astrArgs)
        {
            var main = typeof(global::FenreRex.Program).GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);
            var task = (Task<int>)main.Invoke(null, new object[] { u_astrArgs });
            Assert.True(task.Wait(TimeSpan.FromSeconds(90)), "FenreRex did not end within 90 s");
            return task.Result;
        }

        /// <summary>Starts the FTP server on a free port of 127.0.0.1 and gives ftp://127.0.0.1:port/.</summary>
        private string StartFtpServer(params string[] u_astrReadOnlyDirs)
        {
            string strScript = Path.Combine(m_strTemp, "dosftp.py");
            File.WriteAllText(strScript, FtpLauncher);
            var psi = new ProcessStartInfo(File.Exists("/usr/bin/python3") ? "/usr/bin/python3" : "python3")
            {
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
            };
            foreach (var strArg in new[] { strScript, m_strFtpRoot, FtpUser, FtpPass }.Concat(u_astrReadOnlyDirs))
                psi.ArgumentList.Add(strArg);
            m_ftpServer = Process.Start(psi);
            m_ftpServer.ErrorDataReceived += (s, e) => { };
            m_ftpServer.BeginErrorReadLine();
            var portLine = m_ftpServer.StandardOutput.ReadLineAsync();
            Assert.True(portLine.Wait(TimeSpan.FromSeconds(15)) && portLine.Result != null, "FTP server (python3-pyftpdlib) did not start");
            return $"ftp://127.0.0.1:{int.Parse(portLine.Result)}/";
        }

        private string EventLogText() => File.ReadAllText(Path.Combine(m_strTemp, "Application.log"));

        private string Read(string u_strPath) => File.ReadAllText(Path.Combine(m_strFtpRoot, u_strPath));

        private static void Write(string u_strRoot, string u_strPath, string u_strText)
        {
            string strFile = Path.Combine(u_strRoot, u_strPath);
            Directory.CreateDirectory(Path.GetDirectoryName(strFile));
            File.WriteAllText(strFile, u_strText);
        }
    }
}
