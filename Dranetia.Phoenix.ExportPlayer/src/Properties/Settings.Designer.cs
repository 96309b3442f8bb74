namespace Dranetia.Phoenix.ExportPlayer.Properties
{
    /// <summary>
    /// The export player's user settings: the overlay defaults of a new cell.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>Show the camera name and time over each cell's video.</summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowCameraInfo
        {
            get { return ((bool)(this["ShowCameraInfo"])); }
            set { this["ShowCameraInfo"] = value; }
        }

        /// <summary>Draw the analytics data recorded with the clip over its video.</summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowAnalyticsDrawingDataOverlay
        {
            get { return ((bool)(this["ShowAnalyticsDrawingDataOverlay"])); }
            set { this["ShowAnalyticsDrawingDataOverlay"] = value; }
        }

        /// <summary>Draw the simple motion recorded with the clip over its video.</summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowSimpleMotionOverlay
        {
            get { return ((bool)(this["ShowSimpleMotionOverlay"])); }
            set { this["ShowSimpleMotionOverlay"] = value; }
        }

        /// <summary>Show where the immersive view lies on an Optera panorama.</summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowOpteraImmersivePositionIndicator
        {
            get { return ((bool)(this["ShowOpteraImmersivePositionIndicator"])); }
            set { this["ShowOpteraImmersivePositionIndicator"] = value; }
        }
    }
}
