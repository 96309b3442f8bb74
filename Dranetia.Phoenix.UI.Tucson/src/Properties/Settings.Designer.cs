namespace Dranetia.Phoenix.UI.Tucson.Properties
{
    /// <summary>
    /// The video layer's settings (application scope; the defaults stand here and in the exe's config file).
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>Log a warning when a video is added twice to the local decoder.</summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool CheckForDuplicateVideo
        {
            get { return ((bool)(this["CheckForDuplicateVideo"])); }
        }

        /// <summary>When set, every video is played from this URI instead of its own (testing).</summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ForceURI
        {
            get { return ((string)(this["ForceURI"])); }
        }

        /// <summary>Upload the decoder firmware even when the decoder already has it.</summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ForceUpdate
        {
            get { return ((bool)(this["ForceUpdate"])); }
        }

        /// <summary>Seconds an immersive PTZ pan takes to cross the screen.</summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.5")]
        public double IPTZScreenCrossInSeconds
        {
            get { return ((double)(this["IPTZScreenCrossInSeconds"])); }
        }

        /// <summary>Buffer of live video.</summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:00")]
        public global::System.TimeSpan LiveBuffer
        {
            get { return ((global::System.TimeSpan)(this["LiveBuffer"])); }
        }

        /// <summary>Folder of the local decoder programs (Dbg.exe, StartSys.bat).</summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Decoder")]
        public string LocalDecodingSubDirectory
        {
            get { return ((string)(this["LocalDecodingSubDirectory"])); }
        }

        /// <summary>Log every graphic clear/set command sent to a decoder.</summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool LogGraphicClearSetCalls
        {
            get { return ((bool)(this["LogGraphicClearSetCalls"])); }
        }

        /// <summary>Log each video modify command.</summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool LogVideoModifyDebug
        {
            get { return ((bool)(this["LogVideoModifyDebug"])); }
        }

        /// <summary>Log the decoder processes when the local decoder connects.</summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool LogVxdProcessesOnConnected
        {
            get { return ((bool)(this["LogVxdProcessesOnConnected"])); }
        }

        /// <summary>Shortest time between two overlay updates of one source.</summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public double OverlayUpdateIntervalMs
        {
            get { return ((double)(this["OverlayUpdateIntervalMs"])); }
        }

        /// <summary>Save each rasterized overlay as a file (debugging).</summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool SaveGraphicsToFile
        {
            get { return ((bool)(this["SaveGraphicsToFile"])); }
        }

        /// <summary>Use a configuration manager that is already running instead of starting one.</summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShareCfgMgr
        {
            get { return ((bool)(this["ShareCfgMgr"])); }
        }

        /// <summary>Command port of the local decoder.</summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("43241")]
        public int SysPort
        {
            get { return ((int)(this["SysPort"])); }
        }
    }
}
