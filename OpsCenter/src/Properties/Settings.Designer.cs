namespace Dranetia.Phoenix.UI.Properties
{
    /// <summary>
    /// The client's settings: application-scoped tunables and the user-scoped window positions that
    /// it saves (the defaults stand here and in the exe's config file).
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>Milliseconds between two passes of the alert queue.</summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("500")]
        public int AlertProcessingIntervalInMilliseconds
        {
            get { return ((int)(this["AlertProcessingIntervalInMilliseconds"])); }
        }

        /// <summary>Most alerts the alert list keeps and the retroactive event queries fetch.</summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("200")]
        public int MaxAlerts
        {
            get { return ((int)(this["MaxAlerts"])); }
        }

        /// <summary>Most alarms a cell shows (capped at 50).</summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public int MaxAlarmsInCell
        {
            get { return ((int)(this["MaxAlarmsInCell"])); }
        }

        /// <summary>Log the device online and offline events.</summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool EnableDeviceOnlineOfflineLogging
        {
            get { return ((bool)(this["EnableDeviceOnlineOfflineLogging"])); }
        }

        /// <summary>Time the work queued on the UI dispatcher.</summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool EnabledDispatcherTiming
        {
            get { return ((bool)(this["EnabledDispatcherTiming"])); }
        }

        /// <summary>Open the components test window (DEBUG builds).</summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool EnableComponentsTestWindow
        {
            get { return ((bool)(this["EnableComponentsTestWindow"])); }
        }

        /// <summary>Validate layouts against the test schema.</summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool EnableCustomTestLayout
        {
            get { return ((bool)(this["EnableCustomTestLayout"])); }
        }

        /// <summary>Show the alarm sequence tab's diagnostics.</summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool EnableAlarmSequenceDiagnostics
        {
            get { return ((bool)(this["EnableAlarmSequenceDiagnostics"])); }
        }

        /// <summary>Allow one export of several investigation clips.</summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool CanCreateAggregatedExports
        {
            get { return ((bool)(this["CanCreateAggregatedExports"])); }
        }

        /// <summary>Apply the last used source list filter after login.</summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool LoadLastUsedFilterOnLogin
        {
            get { return ((bool)(this["LoadLastUsedFilterOnLogin"])); }
        }

        /// <summary>Skip the device registration checks of the debug workstation.</summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool Vxpddebug
        {
            get { return ((bool)(this["Vxpddebug"])); }
        }

        /// <summary>User name put into the login window.</summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string Username
        {
            get { return ((string)(this["Username"])); }
        }

        /// <summary>Password put into the login window.</summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string Password
        {
            get { return ((string)(this["Password"])); }
        }

        /// <summary>Size of a new tab window as a fraction of its screen.</summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.75")]
        public double DefaultTabAsPercentOfScreen
        {
            get { return ((double)(this["DefaultTabAsPercentOfScreen"])); }
        }

        /// <summary>Least clock divergence between a decoder and this workstation that is reported.</summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2000")]
        public int MinTimeDivergenceForNotificationInMilliseconds
        {
            get { return ((int)(this["MinTimeDivergenceForNotificationInMilliseconds"])); }
        }

        /// <summary>Seconds between two saves of the shared display workspace.</summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("60")]
        public int SaveSharedDisplayIntervalInSeconds
        {
            get { return ((int)(this["SaveSharedDisplayIntervalInSeconds"])); }
        }

        /// <summary>Live buffer while a camera is steered.</summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:00")]
        public global::System.TimeSpan PtzLowLatencyBuffer
        {
            get { return ((global::System.TimeSpan)(this["PtzLowLatencyBuffer"])); }
        }

        /// <summary>Milliseconds a mouse wheel zoom step lasts (0 means 250).</summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("250")]
        public int MouseWheelZoomDelay
        {
            get { return ((int)(this["MouseWheelZoomDelay"])); }
        }

        /// <summary>Seconds between two connection checks while the connection is lost (5 to 60).</summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("15")]
        public int ConnectionLostCheckIntervalInSeconds
        {
            get { return ((int)(this["ConnectionLostCheckIntervalInSeconds"])); }
        }

        /// <summary>Seconds before the connection restored message closes itself (-1: never).</summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int ConnectionReestablishedAutoDismissIntervalInSeconds
        {
            get { return ((int)(this["ConnectionReestablishedAutoDismissIntervalInSeconds"])); }
        }

        /// <summary>Seconds a playback request waits for the video.</summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public int VideoOutTimeoutSeconds
        {
            get { return ((int)(this["VideoOutTimeoutSeconds"])); }
        }

        /// <summary>Most sync playback streams at 16x.</summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("9")]
        public int MaxStreamsAt16x
        {
            get { return ((int)(this["MaxStreamsAt16x"])); }
        }

        /// <summary>Most sync playback streams at 32x.</summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("4")]
        public int MaxStreamsAt32x
        {
            get { return ((int)(this["MaxStreamsAt32x"])); }
        }

        /// <summary>Most sync playback streams at 64x.</summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        public int MaxStreamsAt64x
        {
            get { return ((int)(this["MaxStreamsAt64x"])); }
        }

        /// <summary>Most sync playback streams at 128x.</summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int MaxStreamsAt128x
        {
            get { return ((int)(this["MaxStreamsAt128x"])); }
        }

        /// <summary>Least distance from now of a playback anchor, in seconds.</summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5")]
        public int MinDistanceToNowInSeconds
        {
            get { return ((int)(this["MinDistanceToNowInSeconds"])); }
        }

        /// <summary>Bytes that must stay free on the local disk after an export download.</summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1073741824")]
        public long MinimumDiskSpaceToDownloadExport
        {
            get { return ((long)(this["MinimumDiskSpaceToDownloadExport"])); }
        }

        /// <summary>Bytes that must stay free on an external disk after an export download.</summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("104857600")]
        public long MinimumExternalDiskSpaceToDownloadExport
        {
            get { return ((long)(this["MinimumExternalDiskSpaceToDownloadExport"])); }
        }

        /// <summary>Saved left of the login window (int.MinValue: none saved).</summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-2147483648")]
        public double LoginWindowLeft
        {
            get { return ((double)(this["LoginWindowLeft"])); }
            set { this["LoginWindowLeft"] = value; }
        }

        /// <summary>Saved top of the login window (int.MinValue: none saved).</summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-2147483648")]
        public double LoginWindowTop
        {
            get { return ((double)(this["LoginWindowTop"])); }
            set { this["LoginWindowTop"] = value; }
        }

        /// <summary>Saved left of the mission control window.</summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double PrimeWindowLeft
        {
            get { return ((double)(this["PrimeWindowLeft"])); }
            set { this["PrimeWindowLeft"] = value; }
        }

        /// <summary>Saved top of the mission control window.</summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double PrimeWindowTop
        {
            get { return ((double)(this["PrimeWindowTop"])); }
            set { this["PrimeWindowTop"] = value; }
        }

        /// <summary>Saved height of the mission control window.</summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("800")]
        public double PrimeWindowHeight
        {
            get { return ((double)(this["PrimeWindowHeight"])); }
            set { this["PrimeWindowHeight"] = value; }
        }

        /// <summary>Width of the mission control window.</summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("400")]
        public double PrimeWindowWidth
        {
            get { return ((double)(this["PrimeWindowWidth"])); }
            set { this["PrimeWindowWidth"] = value; }
        }

        /// <summary>Saved left of the acknowledgeable alert banner (int.MinValue: none saved).</summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-2147483648")]
        public double AlertsBannerWindow1Left
        {
            get { return ((double)(this["AlertsBannerWindow1Left"])); }
            set { this["AlertsBannerWindow1Left"] = value; }
        }

        /// <summary>Saved top of the acknowledgeable alert banner (int.MinValue: none saved).</summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-2147483648")]
        public double AlertsBannerWindow1Top
        {
            get { return ((double)(this["AlertsBannerWindow1Top"])); }
            set { this["AlertsBannerWindow1Top"] = value; }
        }

        /// <summary>Saved left of the dismissable alert banner (int.MinValue: none saved).</summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-2147483648")]
        public double AlertsBannerWindow2Left
        {
            get { return ((double)(this["AlertsBannerWindow2Left"])); }
            set { this["AlertsBannerWindow2Left"] = value; }
        }

        /// <summary>Saved top of the dismissable alert banner (int.MinValue: none saved).</summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-2147483648")]
        public double AlertsBannerWindow2Top
        {
            get { return ((double)(this["AlertsBannerWindow2Top"])); }
            set { this["AlertsBannerWindow2Top"] = value; }
        }
    }
}
