/*
 * Holds the state of one Burn bundle session for the setup UI and plans the engine action from it.
 * Install choices, folders and ports are Burn engine variables behind property accessors, while
 * uninstall choices, versions and volumes live only in this object, so App must be set before any
 * variable-backed property is touched. Pages fill in the properties. SaveInstallerConfigJson
 * writes ports and storage paths to a temp JSON file and publishes its path as an engine variable,
 * and PlanInstallAction hands the chosen LaunchAction to Engine.Plan. Logging wrappers and an
 * OpsCenter multi-site check, cached per process, complete the class.
 */
using System;
using System.IO;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Newtonsoft.Json;
using Microsoft.Win32;
using System.Xml;

namespace CustomBundleUI.Core
{
    /// <summary>
    /// Serialized by SaveInstallerConfigJson; the JsonProperty names become the JSON keys, e.g.
    /// {"exports_path":"...","http_port":9091,"https_port":443,"rtsp_port":5544,"volumes":["..."]}
    /// with the constructor's default ports.
    /// </summary>
    public class BundleConfig
    {
        [JsonProperty(PropertyName = "exports_path")]
        public string ExportsPath { get; set; }

        [JsonProperty(PropertyName = "http_port")]
        public int HttpPort { get; set; }

        [JsonProperty(PropertyName = "https_port")]
        public int HttpsPort { get; set; }

        [JsonProperty(PropertyName = "rtsp_port")]
        public int RtspPort { get; set; }

        [JsonProperty(PropertyName = "volumes")]
        public System.Collections.Generic.List<string> Volumes { get; set; }
    }

    public class BundleModel : ILogger
    {
        /// <summary>
        /// Static cache for CheckIfMSAModeIsUsed, shared by every BundleModel in the process; set
        /// only once a UseMultipleSites element has been read, so a config file without it is read
        /// again on each call.
        /// </summary>
        private static bool _readConfigFile = false;
        /// <summary>
        /// Cached result, meaningful only while _readConfigFile is true.
        /// </summary>
        private static bool _msaEnabled = false;

        public BundleModel(Bundle bundle, BootstrapperApplication app)
        {
            // Assigned first because the setters below write Burn engine variables through Engine,
            // which reads App.Engine.
            this.App = app;
            BundleInfo = bundle;
            InstallerExitCode = 0;
            RestartState = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.ApplyRestart.None;
            InstallInfo = new InstallationInfo();

            // Install Configuration
            ShouldInstallOpsCenter = false;
            ShouldInstallToolbox = false;
            ShouldInstallProServer = false;
            // Uninstall flags default to true, so every component is removed unless a page clears
            // its flag; unlike the install flags these are plain properties, not engine variables.
            ShouldUninstallOpsCenter = true;
            ShouldUninstallProServer = true;
            ShouldUninstallToolbox = true;

            // DB Cleanup Configuration
            ShouldDeleteDb = false;

            // Miscellaneous
            ProServerWasPreviouslyInstalled = false;

            // Written into engine variables, replacing any value already held for HttpPort,
            // HttpsPort and RtspPort.
            HttpPort = 9091;
            HttpsPort = 443;
            RtspPort = 5544;

            // Filled from the live properties only when SaveInstallerConfigJson runs.
            this.BundleConfig = new BundleConfig();
            // Computed from default install
            ProServerInstallFolder = GetProgramFilesFolder(Path.Combine("Dranetia", "ProServer"));
            OpsCenterInstallFolder = GetProgramFilesFolder("Dranetia\\VideoXpert\\VxOpsCenter");
            ToolboxInstallFolder = GetProgramFilesFolder(Path.Combine("Dranetia", "VxToolbox"));
            DatabaseFolder = GetProgramDataFolder(Path.Combine("Dranetia", "ProServer", "Database"));
            ExportsFolder = GetProgramDataFolder(Path.Combine("Dranetia", "ProServer", "Exports"));
            // Starts with a single recording folder; the storage page replaces this list on Next.
            Volumes = new System.Collections.Generic.List<string>();
            Volumes.Add(GetProgramDataFolder(Path.Combine("Dranetia", "ProServer", "Recordings")));
        }

        public Bundle BundleInfo { get; private set; }
        public BundleConfig BundleConfig { get; private set; }
        public InstallationInfo InstallInfo { get; private set; }

        // Upgrade Mode Indicator
        public InstallationMode InstallMode { get; set; }
        /// <summary>
        /// Any Display value other than Full counts as silent; PlanInstallAction then picks
        /// components without asking.
        /// </summary>
        public bool SilentInstallRequested { get { return App.Command.Display != Display.Full; } }

        // Installs
        public bool IsOpsCenterInstalled { get { return InstallInfo.IsOpsCenterInstalled; } }
        public bool IsProServerInstalled { get { return InstallInfo.IsVxProServerInstalled; } }
        public bool IsToolboxInstalled { get { return InstallInfo.IsVxToolboxInstalled; } }
        public bool ShouldInstallProServer
        {
            // Only exactly 1 reads as true; the setter stores 1 or 0, so the choice lives in the
            // engine's variable table rather than in this object.
            get { return Engine.NumericVariables["ShouldInstallProServer"] == 1; }
            set { Engine.NumericVariables["ShouldInstallProServer"] = value ? 1 : 0; }
        }
        public bool ShouldInstallToolbox
        {
            get { return Engine.NumericVariables["ShouldInstallToolbox"] == 1; }
            set { Engine.NumericVariables["ShouldInstallToolbox"] = value ? 1 : 0; }
        }
        public bool ShouldInstallOpsCenter
        {
            get { return Engine.NumericVariables["ShouldInstallOpsCenter"] == 1; }
            set { Engine.NumericVariables["ShouldInstallOpsCenter"] = value ? 1 : 0; }
        }

        // Info from Existing VxPro Installation
        public string VxProInstallationInfoFile
        {
            // Resolves under CommonApplicationData, e.g.
            // C:\ProgramData\Dranetia\VxPro\InstallationInfo.xml on a default Windows setup.
            get { return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), Path.Combine("Dranetia", "VxPro")), "InstallationInfo.xml"); }
        }

        // Install Folders
        public string ProServerInstallFolder
        {
            get { return Engine.StringVariables["VxProServerInstallFolder"]; }
            // Stored without a trailing separator, e.g. "C:\Program Files\Dranetia\ProServer\"
            // becomes "C:\Program Files\Dranetia\ProServer".
            set { Engine.StringVariables["VxProServerInstallFolder"] = SanitizePath(value); }
        }
        public string OpsCenterInstallFolder
        {
            get { return Engine.StringVariables["OpsCenterInstallFolder"]; }
            set { Engine.StringVariables["OpsCenterInstallFolder"] = SanitizePath(value); }
        }
        public string ToolboxInstallFolder
        {
            get { return Engine.StringVariables["VxToolboxInstallFolder"]; }
            set { Engine.StringVariables["VxToolboxInstallFolder"] = SanitizePath(value); }
        }
        public string DatabaseFolder
        {
            get { return Engine.StringVariables["DatabaseFolder"]; }
            set { Engine.StringVariables["DatabaseFolder"] = SanitizePath(value); }
        }
        /// <summary>
        /// Plain property, not an engine variable, like the version strings below.
        /// </summary>
        public string DatabaseBackupFolder { get; set; }
        //To display versions on the screen
        public string ProServerVersion { get; set; }
        public string OpsCenterVersion { get; set; }
        public string ToolboxVersion { get; set; }

        /// <summary>
        /// Held only in this object; SaveInstallerConfigJson serializes this same list reference.
        /// </summary>
        public System.Collections.Generic.List<string> Volumes { get; set; }

        public string ExportsFolder
        {
            get { return Engine.StringVariables["ExportsFolder"]; }
            set { Engine.StringVariables["ExportsFolder"] = SanitizePath(value); }
        }

        public int HttpPort
        {
            // Numeric engine variables are stored as long, so the value is cast down to int on
            // read; the int passed to the setter widens without loss.
            get { return (int)Engine.NumericVariables["HttpPort"]; }
            set { Engine.NumericVariables["HttpPort"] = value; }
        }
        public int HttpsPort
        {
            get { return (int)Engine.NumericVariables["HttpsPort"]; }
            set { Engine.NumericVariables["HttpsPort"] = value; }
        }
        public int RtspPort
        {
            get { return (int)Engine.NumericVariables["RtspPort"]; }
            set { Engine.NumericVariables["RtspPort"] = value; }
        }
        /// <summary>
        /// Fixed loopback address, not stored in the engine and not configurable.
        /// </summary>
        public string IpAddress { get { return "127.0.0.1"; } }

        // Database cleanup
        public bool ShouldDeleteDb
        {
            get;
            set; 
        }

        public bool ProServerWasPreviouslyInstalled
        {
            get;
            set;
        }

        public int InstallerExitCode
        {
            get;
            set;
        }

        public ApplyRestart RestartState
        {
            get;
            set;
        }

        public Boolean DefaultInstallationSelected{ get; set;}

        public bool IsRestartRequired
        {
            // True for both RestartRequired and RestartInitiated, false for None.
            get { return RestartState == ApplyRestart.RestartInitiated || RestartState == ApplyRestart.RestartRequired; }
        }

        public BootstrapperApplication App { get; private set; }
        /// <summary>
        /// Shortcut used by every variable-backed property; needs App to be set.
        /// </summary>
        public Engine Engine { get { return App.Engine; } }

        // Uninstalls
        public bool ShouldUninstallProServer
        {
            get;
            set;
        }
        public bool ShouldUninstallOpsCenter
        {
            get;
            set;
        }
        public bool ShouldUninstallToolbox
        {
            get;
            set;
        }

        public string NTPInstallerPath
        {
            get;
            set;
        }


        // ntp server address
        public string NtpServerAddress { get; set; }

        public string GetProgramFilesFolder(string relPath)
        {
            // %ProgramW6432% names the 64-bit Program Files folder even when this process runs as
            // 32-bit, so default install folders are not placed under Program Files (x86).
            var progFilesPath = Environment.ExpandEnvironmentVariables("%ProgramW6432%");
            return Path.Combine(progFilesPath, relPath);
        }

        public string GetProgramDataFolder(string relPath)
        {
            // Resolves under the machine-wide CommonApplicationData folder, so the database,
            // exports and recordings defaults are shared by all users.
            var localAppDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            return Path.Combine(localAppDataFolder, relPath);
        }

        string SanitizePath(string path)
        {
            // Null and empty pass through unchanged; otherwise every trailing separator is
            // removed, e.g. "D:\Data\\" becomes "D:\Data" and a bare root "C:\" becomes "C:". Only
            // Path.DirectorySeparatorChar is trimmed, so a trailing '/' stays.
            if (path == null || path == "")
                return path;
            else
                return path.TrimEnd(Path.DirectorySeparatorChar);
        }

        // Plans the appropriate action for the current InstallationMode
        public void PlanInstallAction()
        {
            // Downgrade and any mode not listed make no Engine.Plan call at all.
            switch (InstallMode)
            {
                case InstallationMode.Uninstall:
                    Engine.Plan(LaunchAction.Uninstall);
                    break;
                case InstallationMode.Repair:
                    Engine.Plan(LaunchAction.Repair);
                    break;
                case InstallationMode.Modify:
                    Engine.Plan(LaunchAction.Modify);
                    break;
                case InstallationMode.Upgrade:
                    // A silent upgrade has no page to choose components, so it reinstalls exactly
                    // what is present, e.g. Toolbox and ProServer installed but not OpsCenter
                    // gives 1, 1, 0; in an interactive upgrade the flags set by the pages are
                    // kept.
                    if (SilentInstallRequested)
                    {
                        ShouldInstallToolbox = IsToolboxInstalled;
                        ShouldInstallProServer = IsProServerInstalled;
                        ShouldInstallOpsCenter = IsOpsCenterInstalled;
                    }
                    Engine.Plan(LaunchAction.Install);
                    break;
                case InstallationMode.NewInstall:
                    if (SilentInstallRequested) // Install all components during silent install
                    {
                        ShouldInstallToolbox = true;
                        ShouldInstallProServer = true;
                        ShouldInstallOpsCenter = true;
                    }
                    Engine.Plan(LaunchAction.Install);
                    break;
                case InstallationMode.Downgrade:
                default:
                    break;
            }
        }

        public void Log(LogLevel level, String msg)
        {
            Engine.Log(level, msg);
        }

        public void LogEvent(LogLevel level, String eventName, EventArgs args = null)
        {
            // Event args are serialized with Json.NET, e.g. LogEvent(Standard, "Start", args) logs
            // "EVENT: Start ({...})", while null args give just "EVENT: Start".
            Engine.Log(level, args == null ? String.Format("EVENT: {0}", eventName)
                : String.Format("EVENT: {0} ({1})", eventName, JsonConvert.SerializeObject(args)));
        }

        // Functions to avoid passing around Engine all the time
        public void LogError(String msg) => Log(LogLevel.Error, msg);
        public void LogStandard(String msg) => Log(LogLevel.Standard, msg);
        public void LogDebug(String msg) => Log(LogLevel.Debug, msg);
        public void LogVerbose(String msg) => Log(LogLevel.Verbose, msg);
        public void LogStandardEvent(String eventName, EventArgs args = null) => LogEvent(LogLevel.Standard, eventName, args);
        public void LogDebugEvent(String eventName, EventArgs args = null) => LogEvent(LogLevel.Debug, eventName, args);
        public void LogVerboseEvent(String eventName, EventArgs args = null) => LogEvent(LogLevel.Verbose, eventName, args);

        public void OpenWebBrowser(string url)
        {
            // On .NET Framework, where UseShellExecute defaults to true, the string goes through
            // the shell, so a URL opens in the default browser and a file in its associated
            // program; OpenFile relies on this.
            System.Diagnostics.ProcessStartInfo sInfo = new System.Diagnostics.ProcessStartInfo(url);
            System.Diagnostics.Process.Start(sInfo);
        }

        public void OpenFile(string file)
        {
            OpenWebBrowser(file);
        }

        public void GetFileVersions()
        {
            // Each version variable is read once to log and once to store; an exception from any
            // read is logged at verbose level and swallowed, leaving any version property not yet
            // assigned at its previous value.
            try
            {
                Engine.Log(LogLevel.Verbose, "Proserver Version: " +  Engine.StringVariables["ProServerVersion"]);
                Engine.Log(LogLevel.Verbose, "OpsCenter Version: " + Engine.StringVariables["OpsCenterVersion"]);
                Engine.Log(LogLevel.Verbose, "ToolBox Version: " + Engine.StringVariables["ToolBoxVersion"]);
                OpsCenterVersion = Engine.StringVariables["OpsCenterVersion"];
                ToolboxVersion = Engine.StringVariables["ToolBoxVersion"];
                ProServerVersion = Engine.StringVariables["ProServerVersion"];
            }
            catch (Exception ex)
            {
                Engine.Log(LogLevel.Verbose, "GetVersionException: " + ex.Message);
            }
        }

        public string SaveInstallerConfigJson()
        {
            // Fixed file name in the user's temp folder, so each call overwrites the previous
            // file.
            string installerJsonPath = Path.Combine(Path.GetTempPath(), "installerConfig.json");

            // The path is stored as an engine variable as well as returned to the caller.
            Engine.StringVariables["InstallerConfigPath"] = installerJsonPath;

            this.BundleConfig.ExportsPath = ExportsFolder;
            this.BundleConfig.HttpPort = HttpPort;
            this.BundleConfig.HttpsPort = HttpsPort;
            this.BundleConfig.RtspPort = RtspPort;
            // Assigns the list reference, so later changes to Volumes also show in BundleConfig.
            this.BundleConfig.Volumes = Volumes;

            using (StreamWriter file = new StreamWriter(installerJsonPath))
            {
                // Written as one JSON line; a write failure throws out of this method after the
                // writer is disposed.
                file.WriteLine(JsonConvert.SerializeObject(this.BundleConfig));
            }

            return installerJsonPath;
        }

        public bool ShowMSAWarningView(bool shouldInstallOpsCenter = false)
        {
            var msaWarningShown = false;
            // The argument lets a caller ask before ShouldInstallOpsCenter is set; the check needs
            // OpsCenter installed and either flag true.
            if (IsOpsCenterInstalled && (ShouldInstallOpsCenter || shouldInstallOpsCenter))
            {
                var opsCenterVersion = InstallInfo.GetOpsCenterVersion();
                // A null or 0.0 version (new Version()) is treated as unknown and shows no
                // warning.
                if (opsCenterVersion != null && !opsCenterVersion.Equals(new Version()))
                {
                    // Only versions below 3.5 go on to the config lookup: 3.4 and 2.9 do, 3.5 and
                    // 4.0 return false.
                    if ((opsCenterVersion.Major < 3) ||
                        (opsCenterVersion.Major == 3 && opsCenterVersion.Minor < 5))
                    {
                        msaWarningShown = CheckIfMSAModeIsUsed();
                    }
                }
            }

            return msaWarningShown;
        }

        private bool CheckIfMSAModeIsUsed()
        {
            if (_readConfigFile)
            {
                return _msaEnabled;
            }

            _msaEnabled = false;

            // Opens the 64-bit registry view so the key is found even from a 32-bit process.
            using (var localMachineRegistrystore64 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
            using (var opsCenterRegistryKey = localMachineRegistrystore64.OpenSubKey(@"SOFTWARE\Dranetia\OpsCenter"))
            {
                // GetValue returns object, hence the ToString calls below; a missing key or value
                // falls back to CommonApplicationData\Dranetia\OpsCenter.
                var opsCenterDataDir = opsCenterRegistryKey?.GetValue("CommonDataDir") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Dranetia", "OpsCenter");
                // A missing directory or config file returns false without caching, so a later
                // call looks again.
                if (!Directory.Exists(opsCenterDataDir.ToString()))
                {
                    return false;
                }

                var opsCenterConfigPath = Path.Combine(opsCenterDataDir.ToString(), "Configuration.xml");
                if (!File.Exists(opsCenterConfigPath))
                {
                    return false;
                }

                XmlTextReader reader = new XmlTextReader(opsCenterConfigPath);
                // A null resolver keeps the reader from fetching external DTDs or entities while
                // parsing.
                reader.XmlResolver = null;

                // Read until end of file
                while (reader.Read())
                {
                    // Matches the first node named UseMultipleSites; the next Read moves to its
                    // text, e.g. <UseMultipleSites>true</UseMultipleSites> sets _msaEnabled to
                    // true, while empty or whitespace text reads as false.
                    if (reader.Name.Equals("UseMultipleSites"))
                    {
                        reader.Read();
                        // Convert.ToBoolean accepts "true" or "false" in any case; other text
                        // throws FormatException, which leaves this method with nothing cached.
                        _msaEnabled = !string.IsNullOrWhiteSpace(reader.Value) && Convert.ToBoolean(reader.Value);
                        _readConfigFile = true;
                        break;
                    }
                }
            }

            return _msaEnabled;
        }
    }
}
