/*
 * Deploys a local folder to a PLC's BOOT folder over FTP and restarts the PLC through ADS. Main
 * checks the arguments, adds two Windows Firewall rules for active-mode FTP when neither exists,
 * and can start an in-process AMS TCP/IP router with a route to the PLC. It then connects an
 * AdsClient, switches the PLC to Config, and uses FtpDeployer to back up BOOT into BOOT_BAK, clear
 * BOOT and upload the source folder before resetting the PLC to Run. FtpDeployer methods log
 * failures and return false, and Main turns failures into exit codes 0 to 3. Every message goes
 * through the static Logger to the Windows Application event log.
 */
using NetFwTypeLib;
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using TwinCAT.Ads;
using TwinCAT.Ads.TcpRouter;

namespace FenreRex
{
    /// <summary>
    /// Settings for one deployment run. SourceDir and DestFtpRoot have set accessors because Main
    /// fills them from the command line after construction. The other values are init-only
    /// defaults. When DryRun is true, Main skips every FTP step but still switches the PLC to
    /// Config and back to Run.
    /// </summary>
    internal class CxDeployOptions
    {
        // ADS/FTP defaults for your rig
        public string LocalNetId { get; init; } = "10.0.0.1.1.1";
        /// <summary>
        /// Used both for the router's route and for AdsClient.Connect, so both point at the same
        /// ADS target.
        /// </summary>
        public string RemoteNetId { get; init; } = "10.0.0.10.1.1";
        /// <summary>
        /// This is the TCP address the router route uses to reach RemoteNetId. FTP URLs are built
        /// only from DestFtpRoot, so the FTP host comes from the second argument, not from this
        /// value.
        /// </summary>
        public string PlcIp { get; init; } = "10.0.0.10";
        public string FtpUser { get; init; } = "Administrator";
        public string FtpPass { get; init; } = "<FTP_PASSWORD>";
        /// <summary>
        /// Filled from args[0]. DestFtpRoot comes from args[1] and is used as an FTP URL prefix,
        /// because FtpWebRequest.Create receives it with "/BOOT/" or "/BOOT_BAK/" appended.
        /// </summary>
        public string SourceDir { get; set; } = ""; // Required
        public string DestFtpRoot { get; set; } = ""; // Required
        public bool DryRun { get; init; } = false; // If true, no writes to FTP

        // Timeouts & router behavior
        public TimeSpan AdsTimeout { get; init; } = TimeSpan.FromSeconds(30);
        /// <summary>
        /// RouterStartTimeout limits WaitForRouterRunningAsync. AdsTimeout is used twice: as the
        /// client's per-request timeout in milliseconds, and as the limit for reaching Config.
        /// </summary>
        public TimeSpan RouterStartTimeout { get; init; } = TimeSpan.FromSeconds(5);
        /// <summary>
        /// When false, Main creates no router and later stops none. The AdsClient then connects
        /// without a router being started here.
        /// </summary>
        public bool UseUserModeRouter { get; init; } = true;
        
        public string LogFilePath { get; set; } = "";
    }

    public class Program
    {
        // ---------- Entry ----------
        private static async Task<int> Main(string[] args)
        {
            // Log Writer
            Logger.Initialize();

            // The arguments are checked first, so a call with too few arguments leaves the firewall as it is.
            if (args.Length < 2)
            {
                // Exit code 3 means missing arguments. The event source already exists at this
                // point because Initialize ran first.
                Logger.WriteToLog("Not enough arguments declared at command line.", TraceEventType.Error);
                return 3;
            }

            // RuleExists compares name, direction, action, protocol, local ports and application
            // name. The local ports string is compared exactly, so "*" matches only a rule whose
            // LocalPorts reads "*".
            var ruleExistsOut = FtpFWHelper.RuleExists(
                "FTP Control Outbound",
                NET_FW_RULE_DIRECTION_.NET_FW_RULE_DIR_OUT,
                NET_FW_ACTION_.NET_FW_ACTION_ALLOW,
                protocol: (int)NET_FW_IP_PROTOCOL_.NET_FW_IP_PROTOCOL_TCP,
                localPorts: "*",
                applicationName: null);

            var ruleExistsIn = FtpFWHelper.RuleExists(
                "FTP Data Inbound (Active)",
                NET_FW_RULE_DIRECTION_.NET_FW_RULE_DIR_IN,
                NET_FW_ACTION_.NET_FW_ACTION_ALLOW,
                protocol: (int)NET_FW_IP_PROTOCOL_.NET_FW_IP_PROTOCOL_TCP,
                localPorts: "1024-65535",
                applicationName: null);
            
            // Rules are added only when neither rule is found. If just one of them exists, neither
            // is added, so AddFTPFirewallRules never runs when one rule is already present.
            if (!ruleExistsOut && !ruleExistsIn)
            {
                FtpFWHelper.AddFTPFirewallRules();
            }
            
            // Only the two path settings come from the command line. Every other option keeps its
            // default.
            var optCxDeployOptions = new CxDeployOptions();            
            optCxDeployOptions.SourceDir = args[0];           
            optCxDeployOptions.DestFtpRoot = args[1];

            Logger.WriteToLog("Starting deployment ...", TraceEventType.Information);

            // These are declared outside the try so the shutdown code after it can reach them.
            // Both stay null when UseUserModeRouter is false.
            AmsTcpIpRouter? amsRouter = null;
            Task? routerTask = null;
            if (optCxDeployOptions.UseUserModeRouter)
            {
                // The router takes LocalNetId as its own net ID. The route named "PLC" maps
                // RemoteNetId to the TCP address PlcIp.
                amsRouter = new AmsTcpIpRouter(new AmsNetId(optCxDeployOptions.LocalNetId));
                amsRouter.AddRoute(new TwinCAT.Ads.Configuration.Route("PLC", new AmsNetId(optCxDeployOptions.RemoteNetId), optCxDeployOptions.PlcIp));
                // The task from StartAsync is kept and awaited after Stop at the end of Main.
                routerTask = amsRouter.StartAsync(CancellationToken.None);
                // If the router is not running within RouterStartTimeout (5 s by default), Main
                // returns 2 before any ADS or FTP work.
                if (!await WaitForRouterRunningAsync(amsRouter, optCxDeployOptions.RouterStartTimeout))
                {
                    Logger.WriteToLog("Router did not reach Running state.", TraceEventType.Warning);                   
                    return 2;
                }
            }

            try
            {
                // The client is disposed when the try block is left, on both success and failure.
                using var adsClient = new AdsClient();
                // TotalMilliseconds of the 30 s default gives 30000.
                adsClient.Timeout = (int)optCxDeployOptions.AdsTimeout.TotalMilliseconds;

                // The second argument is the AMS port on the target. The state changes below are
                // written to that port.
                adsClient.Connect(new AmsNetId(optCxDeployOptions.RemoteNetId), 10000);
                // Writing Reconfig and waiting for Config puts the PLC in config mode before its
                // boot files are replaced. The wait polls every 100 ms for up to AdsTimeout. A
                // TimeoutException lands in the catch below, returns 1, and no FTP step runs.
                await SwitchAndWaitStateAsync(adsClient, AdsState.Reconfig, AdsState.Config,
                                              optCxDeployOptions.AdsTimeout, TimeSpan.FromMilliseconds(100));

                // The constructor stores slash-terminated paths. The calls below still pass full
                // paths explicitly to each method.
                var deployer = new FtpDeployer(optCxDeployOptions.SourceDir, optCxDeployOptions.DestFtpRoot,
                                               optCxDeployOptions.FtpUser, optCxDeployOptions.FtpPass);

                
                // Order matters: the old backup is removed, BOOT is copied to BOOT_BAK, and only
                // then is BOOT deleted. The FtpDeployer methods return false instead of throwing;
                // a failed copy ends the deployment here, so BOOT is not deleted without a backup.
                if (!optCxDeployOptions.DryRun)
                {
                    // Delete BOOT_BAK folder (to free space) and copy existing BOOT to BOOT_BAK
                    deployer.DeleteFtpFolderRecursively(optCxDeployOptions.DestFtpRoot.TrimEnd('/') + "/BOOT_BAK/");
                    if (!deployer.CopyFtpFolderRecursively(optCxDeployOptions.DestFtpRoot.TrimEnd('/') + "/BOOT/", optCxDeployOptions.DestFtpRoot.TrimEnd('/') + "/BOOT_BAK/"))
                        throw new Exception("Backup of BOOT to BOOT_BAK failed, BOOT is left as it is.");

                    // Wipe FTP BOOT folder and push local contents
                    deployer.DeleteFtpFolderRecursively(optCxDeployOptions.DestFtpRoot.TrimEnd('/') + "/BOOT/");
                    // The result is ignored. If BOOT was not removed, the 550 reply counts as
                    // "already exists".
                    deployer.CreateFtpDirectory(optCxDeployOptions.DestFtpRoot.TrimEnd('/') + "/BOOT/");
                    // An upload failure ends the run with exit code 1. The reset below does not
                    // run on that path, so the PLC stays where the Reconfig step left it.
                    if (!deployer.UploadFolderToFtp(optCxDeployOptions.SourceDir, optCxDeployOptions.DestFtpRoot.TrimEnd('/') + "/BOOT/"))
                        throw new Exception("Upload of the source folder to BOOT failed.");
                }

                // Try to restart SPS couple of times ,because :
                // In some case the full restart doesnt happen properly!
                // Though it wont give any error outside but only two ways to know whethe full restart is
                // completed or not and rerunning the reset RUN again give cleat message.

                try
                {
                    // Reset is written once, then Run is awaited for up to 10 s. If that wait
                    // throws, the catch reads the state once more and repeats the reset only when
                    // the PLC is not yet in Run.
                    await SwitchAndWaitStateAsync(adsClient, AdsState.Reset, AdsState.Run,
                                                   TimeSpan.FromSeconds(10), TimeSpan.FromMilliseconds(100));
                }
                catch (Exception ex)
                {
                    // This is logged as an Error even when the second attempt then succeeds.
                    Logger.WriteToLog($"Trying to restart SPS 2nd time(non license case): {ex.Message}", TraceEventType.Error);

                    // check whether the FULL reset happened.
                    if (adsClient.ReadState().AdsState != AdsState.Run)
                    {
                        // A second timeout here is not caught locally. It reaches the outer catch
                        // and gives exit code 1.
                        await SwitchAndWaitStateAsync(adsClient, AdsState.Reset, AdsState.Run,
                                                      TimeSpan.FromSeconds(10), TimeSpan.FromMilliseconds(100));
                    }

                }

                
                // This final check covers every path above. Example: the first wait threw, but the
                // state read in the catch was already Run. No second reset is made, and this check
                // passes.
                var state = adsClient.ReadState();
                if (state.AdsState != AdsState.Run)
                    throw new Exception($"PLC not in RUN (state={state.AdsState}).");

                Logger.WriteToLog("Deployment successful.", TraceEventType.Information);
            }
            catch (Exception ex)
            {
                // The return inside this catch means the code after the try, including the router
                // stop, runs only after a successful deployment.
                Logger.WriteToLog($"Deployment failed: {ex.Message}", TraceEventType.Error);
                return 1;
            }

            Logger.Close();
            // The null-forgiving operator holds because routerTask is set only when amsRouter was
            // created. Stop is called first, and the awaited task then completes.
            if (routerTask is not null && amsRouter!.IsRunning)
            {
                amsRouter.Stop();
                await routerTask;
            }

            return 0;
        }

        // ---------- Helpers ----------
        static async Task<bool> WaitForRouterRunningAsync(AmsTcpIpRouter u_AMSTcpIpRouter, TimeSpan timeout)
        {
            // Fast path: no event subscription is needed when the router is already running.
            if (u_AMSTcpIpRouter.IsRunning)
                return true;

            // RunContinuationsAsynchronously keeps the awaiting code from running inline on the
            // router's event thread or on the timer callback that completes the source.
            var tcs = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);

            // The handler checks IsRunning instead of reading the event arguments. It unsubscribes
            // itself on the first running status, so later events leave the completed source
            // alone.
            void Handler(object? s, RouterStatusChangedEventArgs e)
            {
                if (u_AMSTcpIpRouter.IsRunning)
                {
                    u_AMSTcpIpRouter.RouterStatusChanged -= Handler;
                    tcs.TrySetResult(true);
                }
            }

            u_AMSTcpIpRouter.RouterStatusChanged += Handler;

            // The source cancels after the timeout, and the registration then completes with
            // false. Both paths use TrySetResult, so whichever comes first decides the result and
            // the other does nothing. The using declarations dispose the registration when the
            // method returns, so a late timer cannot fire it afterwards.
            using var cts = new CancellationTokenSource(timeout);
            using var _ = cts.Token.Register(() =>
            {
                u_AMSTcpIpRouter.RouterStatusChanged -= Handler;
                tcs.TrySetResult(false);
            });

            // ConfigureAwait(false) resumes without capturing a synchronization context.
            return await tcs.Task.ConfigureAwait(false);
        }

        /// <summary>
        /// Writes the requested state once, then polls ReadState until the target state appears or
        /// the timeout passes. The written state and the awaited state differ: Reconfig leads to
        /// Config, and Reset leads to Run. Example: a 10 s timeout with 100 ms polling gives at
        /// most about 100 reads. Errors from WriteControl or ReadState propagate unchanged.
        /// </summary>
        static async Task SwitchAndWaitStateAsync(
            AdsClient u_adsClient,
            AdsState u_adsStateToSwitch,
            AdsState u_adsStateToWaitFor,
            TimeSpan timeout,
            TimeSpan pollInterval)
        {
            Logger.WriteToLog($"Switching PLC/Ads State to: {u_adsStateToSwitch}", TraceEventType.Information);

            // The second StateInfo argument is the device state, written as 0.
            u_adsClient.WriteControl(new StateInfo(u_adsStateToSwitch, 0));

            // Wait for target state
            var sw = Stopwatch.StartNew();
            // The elapsed time is checked before each read. A zero timeout throws without reading;
            // any positive timeout reads at least once.
            while (sw.Elapsed < timeout)
            {
                var state = u_adsClient.ReadState();
                if (state.AdsState == u_adsStateToWaitFor)
                {
                    Logger.WriteToLog($"New PLC/Ads State: {u_adsStateToWaitFor}", TraceEventType.Information);
                    return;
                }
                await Task.Delay(pollInterval);
            }

            // Callers tell this timeout apart only through the message. Main catches it as a
            // general Exception.
            throw new TimeoutException($"Timeout waiting for state {u_adsStateToWaitFor}.");
        }
    }

    // ================= FTP Deploy =================

    class FtpDeployer
    {
        private readonly string m_strDestFolderPath;
        private readonly string m_strSourceFolderPath;
        /// <summary>
        /// CreateFtpRequest copies the user name and password into a new NetworkCredential for each
        /// request.
        /// </summary>
        private readonly System.Net.NetworkCredential m_ncCredentials;

        public FtpDeployer(string u_strSourceFolderPath, string u_strDestFolderPath, string u_strUsername, string u_strPassword)
        {
            m_strDestFolderPath = u_strDestFolderPath.EndsWith("/") ? u_strDestFolderPath : u_strDestFolderPath + "/";
            m_strSourceFolderPath = u_strSourceFolderPath.EndsWith("/") ? u_strSourceFolderPath : u_strSourceFolderPath + "/";
            m_ncCredentials = new System.Net.NetworkCredential(u_strUsername, u_strPassword);
        }

        /// <summary>
        /// Uploads the files of a folder first, then recurses into each subfolder. Each result is
        /// combined with &amp;=, so one failed file does not stop the rest but makes the method
        /// return false.
        /// </summary>
        public bool UploadFolderToFtp(string u_strSourceFolderPath, string u_strDestFolderPath)
        {
            try
            {
                bool boUploadedAll = true;
                // GetFiles is not recursive. Subfolders are handled by the recursion below.
                var files = Directory.GetFiles(u_strSourceFolderPath);

                foreach (string file in files)
                {
                    var fi = new FileInfo(file);

                    // A zero-length file is uploaded through a temp file of the same name holding
                    // one space. The remote name still matches, because UploadFileToFtp uses only
                    // the file name of the path it is given.
                    if (fi.Length == 0)
                    {
                        string tempFile = Path.Combine(Path.GetTempPath(), fi.Name);
                        File.WriteAllText(tempFile, " ");
                        boUploadedAll &= UploadFileToFtp(u_strDestFolderPath, tempFile);
                        File.Delete(tempFile);

                    }
                    else
                    {
                        boUploadedAll &= UploadFileToFtp(u_strDestFolderPath, file);
                    }
                }


                // For each subfolder, a remote folder "dest/name/" is created first, and its
                // result is ignored. The recursion then uploads into it.
                var folders = Directory.GetDirectories(u_strSourceFolderPath);
                foreach (string folder in folders)
                {
                    string folderName = Path.GetFileName(folder);
                    string newDestFolderPath = u_strDestFolderPath + folderName + "/";
                    CreateFtpDirectory(newDestFolderPath);
                    boUploadedAll &= UploadFolderToFtp(folder, newDestFolderPath);
                }

                return boUploadedAll;
            }
            catch (Exception ex)
            {
                // An exception here, for example from listing a missing source folder, returns
                // false. Files already uploaded stay on the server.
                Logger.WriteToLog($"Error in UploadFolderToFtp: {ex.Message}", TraceEventType.Error);
                return false;
            }
        }

        public bool UploadFileToFtp(string u_strFtpFolderPath, string u_strSourcePath)
        {
            try
            {
                string strFilename = u_strFtpFolderPath.EndsWith("/")
                    ? u_strFtpFolderPath + Path.GetFileName(u_strSourcePath)
                    : u_strFtpFolderPath + "/" + Path.GetFileName(u_strSourcePath);

                var request = CreateFtpRequest(strFilename, System.Net.WebRequestMethods.Ftp.UploadFile);
                // The whole file is read into memory so ContentLength can be set before the upload
                // starts.
                byte[] fileContent = File.ReadAllBytes(u_strSourcePath);
                request.ContentLength = fileContent.Length;

                // The stream is disposed when the try block is left, after the log line. Closing
                // the request stream finishes the FtpWebRequest upload, and an exception thrown
                // then is still caught here and gives false.
                using var requestStream = request.GetRequestStream();
                requestStream.Write(fileContent, 0, fileContent.Length);
                Logger.WriteToLog("Upload File Complete, " + strFilename);
                

                return true;
            }
            catch (Exception ex)
            {
                Logger.WriteToLog($"Error uploading file: {ex.Message}", TraceEventType.Error);
                return false;
            }
        }

        /// <summary>
        /// Creates one remote folder. Every 550 reply is treated as "already exists" and returns
        /// true, whatever its cause. That reply is logged with the Error level.
        /// </summary>
        public bool CreateFtpDirectory(string u_strFtpFolderPath)
        {
            try
            {
                var request = CreateFtpRequest(u_strFtpFolderPath, System.Net.WebRequestMethods.Ftp.MakeDirectory);
                using var response = (System.Net.FtpWebResponse)request.GetResponse();
                Logger.WriteToLog("Created directory " + u_strFtpFolderPath);
                return true;
            }
            catch (System.Net.WebException ex)
            {
                // 550 → directory already exists
                if (ex.Response is System.Net.FtpWebResponse response &&
                    response.StatusCode == System.Net.FtpStatusCode.ActionNotTakenFileUnavailable)
                {
                    Logger.WriteToLog($"Directory {u_strFtpFolderPath} already exists.", TraceEventType.Error);
                    return true; 
                }

                Logger.WriteToLog($"Error creating directory '{u_strFtpFolderPath}': {ex.Message}", TraceEventType.Error);
                return false;
            }
            catch (Exception ex)
            {
                Logger.WriteToLog($"Error creating directory '{u_strFtpFolderPath}': {ex.Message}", TraceEventType.Error);
                return false;
            }
        }

        /// <summary>
        /// Deletes a remote folder depth-first: it lists the folder, recurses into subfolders,
        /// deletes files, then removes the now-emptied folder itself. The path must end with "/",
        /// because entry names are appended directly. Results of the single deletes are not
        /// checked. Only an exception returns false, such as a failed listing or a short listing
        /// line.
        /// </summary>
        public bool DeleteFtpFolderRecursively(string u_strFtpFolderPath)
        {
            try
            {
                var request = CreateFtpRequest(u_strFtpFolderPath, System.Net.WebRequestMethods.Ftp.ListDirectoryDetails);
                using (var response = (System.Net.FtpWebResponse)request.GetResponse())
                using (var reader = new StreamReader(response.GetResponseStream()))
                {
                    while (!reader.EndOfStream)
                    {
                        var strLine = reader.ReadLine();
                        // The listing is parsed as whitespace-split tokens with the type in the
                        // third field and the name, spaces included, as the rest of the line; a
                        // line with fewer than four tokens throws and ends the whole delete for
                        // this folder.
                        var tokens = strLine.Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
                        string strObjName = tokens[3];
                        string strObjType = tokens[2];
                        string strDestPath = u_strFtpFolderPath + strObjName;

                        // Example: the MS-DOS style line "DATE TIME <DIR> My Folder" splits into
                        // four tokens, with tokens[2] "<DIR>" and tokens[3] "My Folder". Any other
                        // third token is treated as a file.
                        if (strObjType == "<DIR>")
                        {
                            strDestPath += "/";
                            DeleteFtpFolderRecursively(strDestPath);
                        }
                        else
                        {
                            DeleteFtpFile(strDestPath);
                        }
                    }
                }

                // The result is ignored. The method returns true once the listing was walked
                // without an exception.
                DeleteFtpDirectory(u_strFtpFolderPath);
                return true;
            }
            catch (Exception ex)
            {
                Logger.WriteToLog($"Error deleting FTP folder recursively '{u_strFtpFolderPath}': {ex.Message}", TraceEventType.Error);
                return false;
            }

        }

        public bool DeleteFtpFile(string u_strFtpFilePath)
        {
            try
            {
                var reqDel = CreateFtpRequest(u_strFtpFilePath, System.Net.WebRequestMethods.Ftp.DeleteFile);
                // The response is disposed right away; only the absence of an exception matters.
                using var _ = (System.Net.FtpWebResponse)reqDel.GetResponse();
                return true;
            }
            catch (Exception ex)
            {
                Logger.WriteToLog($"Error deleting file '{u_strFtpFilePath}': {ex.Message}", TraceEventType.Error);
                return false;
            }
        }

        /// <summary>
        /// Every failure returns false. A 550 reply is logged as Information, any other error as
        /// Error.
        /// </summary>
        public bool DeleteFtpDirectory(string u_strFtpFolderPath)
        {
            try
            {
                var reqDel = CreateFtpRequest(u_strFtpFolderPath, System.Net.WebRequestMethods.Ftp.RemoveDirectory);
                using var _ = (System.Net.FtpWebResponse)reqDel.GetResponse();
                return true;
            }
            catch (System.Net.WebException ex)
            {
                if (ex.Response is System.Net.FtpWebResponse response &&
                    response.StatusCode == System.Net.FtpStatusCode.ActionNotTakenFileUnavailable)
                {
                    Logger.WriteToLog($"Directory '{u_strFtpFolderPath}' does not exist or already deleted.");
                    return false;
                }

                Logger.WriteToLog($"WebException deleting directory '{u_strFtpFolderPath}': {ex.Message}", TraceEventType.Error);
                return false;
            }
            catch (Exception ex)
            {
                Logger.WriteToLog($"Error deleting directory '{u_strFtpFolderPath}': {ex.Message}", TraceEventType.Error);
                return false;
            }
        }

        /// <summary>
        /// Copies a remote folder to another remote path entry by entry. Each file is downloaded
        /// and uploaded as a stream, and subfolders are handled by recursion. File failures set the
        /// result to false while the loop continues. Main treats false as a failed backup and stops
        /// before BOOT is deleted.
        /// </summary>
        public bool CopyFtpFolderRecursively(string u_strSrcFtpFolderPath, string u_strFtpDestFolderPath)
        {

            try
            {
                bool boCopiedAll = true;
                // Create target folder first 
                CreateFtpDirectory(u_strFtpDestFolderPath);

                var request = CreateFtpRequest(u_strSrcFtpFolderPath, System.Net.WebRequestMethods.Ftp.ListDirectoryDetails);
                using var response = (System.Net.FtpWebResponse)request.GetResponse();
                using var reader = new StreamReader(response.GetResponseStream());

                while (!reader.EndOfStream)
                {
                    var strLine = reader.ReadLine();

                    // Some FTP servers return "-" permissions → handle both cases
                    // The name is the rest of the line (spaces included): after date, time and
                    // <DIR>/size in MS-DOS style, after eight fields in the "-"/"d" style.
                    var tokens = strLine.Split(new[] { ' ' }, (strLine.StartsWith("-") || strLine.StartsWith("d")) ? 9 : 4, StringSplitOptions.RemoveEmptyEntries);
                    // Example: "PERMS LINKS OWNER GROUP SIZE MON DAY TIME my file" splits into at
                    // most 9 tokens, so the last token is "my file".
                    string strObjName = tokens[^1]; // last element is always item name
                    // An entry counts as a folder if the lowercased line contains "<dir>"
                    // anywhere, or if the line starts with "d".
                    bool isDirectory = strLine.ToLower().Contains("<dir>") || strLine.StartsWith("d");

                    // TrimEnd followed by "/" gives exactly one separator, whether or not the
                    // caller's path ends with a slash.
                    string fullSource = u_strSrcFtpFolderPath.TrimEnd('/') + "/" + strObjName;
                    string fullDest = u_strFtpDestFolderPath.TrimEnd('/') + "/" + strObjName;

                    if (isDirectory)
                    {
                        // Recurse
                        boCopiedAll &= CopyFtpFolderRecursively(fullSource + "/", fullDest + "/");
                    }
                    else
                    {
                        // Files 
                        try
                        {
                            // Read from source
                            using var srcResponse = (System.Net.FtpWebResponse)CreateFtpRequest(fullSource, System.Net.WebRequestMethods.Ftp.DownloadFile).GetResponse();
                            // The download stream is piped straight into the upload stream with no
                            // local copy, so two FTP connections are open per file. Disposal runs
                            // in reverse order of declaration, so the upload stream is closed
                            // first.
                            using var srcStream = srcResponse.GetResponseStream();

                            // Write to destination
                            using var dstStream = CreateFtpRequest(fullDest, System.Net.WebRequestMethods.Ftp.UploadFile).GetRequestStream();
                            srcStream.CopyTo(dstStream);


                            Logger.WriteToLog($"Copied file: {fullSource} -> {fullDest}");
                        }
                        catch (Exception ex)
                        {
                            Logger.WriteToLog($"Error copying file '{fullSource}': {ex.Message}", TraceEventType.Error);
                            // Only this file counts as failed; the remaining entries are still
                            // copied.
                            boCopiedAll = false;
                        }
                    }
                }

                return boCopiedAll;
            }
            catch (System.Net.WebException ex) when (ex.Response is System.Net.FtpWebResponse response &&
                response.StatusCode == System.Net.FtpStatusCode.ActionNotTakenFileUnavailable)
            {
                // 550 on the listing: the folder does not exist (a first deploy has no BOOT), nothing to copy.
                Logger.WriteToLog($"Folder '{u_strSrcFtpFolderPath}' does not exist, nothing to copy.");
                return true;
            }
            catch (Exception ex)
            {
                // Any other error, including a failed download request, returns false for the
                // whole folder.
                Logger.WriteToLog($"Error copying folder '{u_strSrcFtpFolderPath}': {ex.Message}", TraceEventType.Error);
                return false;
            }


        }

        /// <summary>
        /// UsePassive false selects active mode, where the server opens the data connection back to
        /// this machine. That is the traffic the inbound rule on local ports 1024-65535 from remote
        /// port 20 admits. KeepAlive false closes the control connection after each request.
        /// </summary>
        private System.Net.FtpWebRequest CreateFtpRequest(string u_strUrl, string u_Method)
        {
            var request = (System.Net.FtpWebRequest)System.Net.FtpWebRequest.Create(u_strUrl);
            request.Method = u_Method;
            request.Credentials = new System.Net.NetworkCredential(m_ncCredentials.UserName, m_ncCredentials.Password);
            request.UsePassive = false;
            request.KeepAlive = false;
            return request;
        }
    }

    /// <summary>
    /// Writes messages to the Windows Application log under the fixed source "FenreRex". Each level
    /// has its own event ID.
    /// </summary>
    public class Logger
    {
        private const string m_strSource = "FenreRex";
        private const string m_strLogName = "Application";

        public static void Initialize()
        {            
            // The source is registered once per machine. Later runs find it and skip the creation.
            if (!EventLog.SourceExists(m_strSource))
            {
                EventLog.CreateEventSource(new EventSourceCreationData(m_strSource, m_strLogName));
            }
        }

        /// <summary>
        /// This function will write the message onto the Application log.
        /// Raise the message with write type Error to raise the error.
        /// </summary>
        public static void WriteToLog(string u_strMsg, TraceEventType type = TraceEventType.Information)
        {
            // Only Information, Warning and Error write an entry, with event IDs 1001, 2002 and
            // 3003. Other TraceEventType values, such as Critical or Verbose, write nothing.
            if (type == TraceEventType.Information)
            {
                EventLog.WriteEntry(m_strSource, u_strMsg, EventLogEntryType.Information, 1001);
            }

            if (type == TraceEventType.Warning)
            {
                EventLog.WriteEntry(m_strSource, u_strMsg, EventLogEntryType.Warning, 2002);
            }

            if (type == TraceEventType.Error)
            {
                EventLog.WriteEntry(m_strSource, u_strMsg, EventLogEntryType.Error, 3003);
            }
        }



        /// <summary>
        /// Trigger this function before closing the code.
        /// </summary>
        public static void Close()
        {
            
        }

    }

    /// <summary>
    /// Reads and adds Windows Firewall rules through the COM policy object. Main calls RuleExists
    /// first and adds rules only when neither named rule is found.
    /// </summary>
    public static class FtpFWHelper
    {
        public static int AddFTPFirewallRules()
        {

            // Allow to/from PLC subnet only (safer than "Any")
            var remote = "10.0.0.0/24"; // entire LAN range

            // 1) OUTBOUND CONTROL (PC → PLC, TCP 21)
            
            // Map FTP: Create rules programmatically (Windows .NET with COM interop)  
            INetFwPolicy2 fwPolicy2 = (INetFwPolicy2)Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FwPolicy2") ?? typeof(FwPolicy2));
            
            // The ProgID lookup creates the COM object. The interop type is used only when the
            // ProgID is not registered.
            INetFwRule fwRuleControl = (INetFwRule)Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FWRule") ?? typeof(FwRule));
            fwRuleControl.Name = "FTP Control Outbound";
            fwRuleControl.Description = "Allow outbound FTP control traffic to Beckhoff PLC subnet";
            fwRuleControl.Direction = NET_FW_RULE_DIRECTION_.NET_FW_RULE_DIR_OUT;
            fwRuleControl.Protocol = (int)NET_FW_IP_PROTOCOL_.NET_FW_IP_PROTOCOL_TCP;
            fwRuleControl.RemotePorts = "21";
            fwRuleControl.RemoteAddresses = remote;
            fwRuleControl.Action = NET_FW_ACTION_.NET_FW_ACTION_ALLOW;
            fwRuleControl.Enabled = true;
            // Firewall rule names need not be unique, so each call adds another rule even when one
            // with the same name exists.
            fwPolicy2.Rules.Add(fwRuleControl);


            // 2) INBOUND DATA (dynamic ports, PLC → PC)
            INetFwRule fwRuleData = (INetFwRule)Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FWRule") ?? typeof(FwRule));
            fwRuleData.Name = "FTP Data Inbound (Active)";
            fwRuleData.Description = "Allow inbound FTP data traffic from Beckhoff PLC subnet";
            fwRuleData.Direction = NET_FW_RULE_DIRECTION_.NET_FW_RULE_DIR_IN;
            fwRuleData.Protocol = (int)NET_FW_IP_PROTOCOL_.NET_FW_IP_PROTOCOL_TCP;
            fwRuleData.LocalPorts = "1024-65535";  // ephemeral ports (PLC opens),comma,separated expression
            fwRuleData.RemotePorts = "20";
            fwRuleData.RemoteAddresses = remote;
            fwRuleData.Action = NET_FW_ACTION_.NET_FW_ACTION_ALLOW;
            fwRuleData.Enabled = true;
            fwPolicy2.Rules.Add(fwRuleData);

            return 0;
        }


        
        /// <summary>
        /// Walks every firewall rule and returns true at the first rule that matches all criteria.
        /// Passing the ANY protocol skips the protocol check. For local ports and application name,
        /// null and empty count as equal. Example: a rule with no application name matches
        /// applicationName null.
        /// </summary>
        public static bool RuleExists(
            string name,
            NET_FW_RULE_DIRECTION_ direction, NET_FW_ACTION_ action, int protocol,
            string localPorts = null, string applicationName = null)
        {

            var fw2 = (INetFwPolicy2)Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FwPolicy2") ?? typeof(FwPolicy2));
            var rules = fw2.Rules;
            foreach (INetFwRule r in rules)
            {
                if (!string.Equals(r.Name, name, StringComparison.OrdinalIgnoreCase)) continue;
                if (r.Direction != direction) continue;
                if (r.Action != action) continue;
                // With protocol ANY, a rule of any protocol passes this check.
                if (protocol != (int)NET_FW_IP_PROTOCOL_.NET_FW_IP_PROTOCOL_ANY && r.Protocol != protocol) continue;
                if (!StringEquals(r.LocalPorts, localPorts)) continue;
                if (!StringEqualsIgnoreCase(r.ApplicationName, applicationName)) continue;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Treats null and empty as equal, then compares ordinally. Example: null and "" match, but
        /// "21" and "21,20" do not.
        /// </summary>
        static bool StringEquals(string a, string b)
        {
            // case-sensitive compare (port lists are case-sensitive because of dashes/commas)
            var aEmpty = string.IsNullOrEmpty(a);
            var bEmpty = string.IsNullOrEmpty(b);
            if (aEmpty && bEmpty) return true;
            if (aEmpty != bEmpty) return false;
            return string.Equals(a, b, StringComparison.Ordinal);
        }

        /// <summary>
        /// Works the same way as StringEquals, except that non-empty values are compared ignoring
        /// case, as needed for application paths.
        /// </summary>
        static bool StringEqualsIgnoreCase(string a, string b)
        {
            var aEmpty = string.IsNullOrEmpty(a);
            var bEmpty = string.IsNullOrEmpty(b);
            if (aEmpty && bEmpty) return true;
            if (aEmpty != bEmpty) return false;
            return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }
    }
}
