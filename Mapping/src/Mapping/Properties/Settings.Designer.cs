namespace Mapping.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.9.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string Setting {
            get {
                return ((string)(this["Setting"]));
            }
            set {
                this["Setting"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int UseAlternateIconPTZ {
            get {
                return ((int)(this["UseAlternateIconPTZ"]));
            }
            set {
                this["UseAlternateIconPTZ"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int UseAlternateIconFixed {
            get {
                return ((int)(this["UseAlternateIconFixed"]));
            }
            set {
                this["UseAlternateIconFixed"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("200")]
        public int StartingZoomLevelFor16x16CameraIcon {
            get {
                return ((int)(this["StartingZoomLevelFor16x16CameraIcon"]));
            }
            set {
                this["StartingZoomLevelFor16x16CameraIcon"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("500")]
        public int StartingZoomLevelFor32x32CameraIcon {
            get {
                return ((int)(this["StartingZoomLevelFor32x32CameraIcon"]));
            }
            set {
                this["StartingZoomLevelFor32x32CameraIcon"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5")]
        public int IconAdjustTimerInterval_InSecond {
            get {
                return ((int)(this["IconAdjustTimerInterval_InSecond"]));
            }
            set {
                this["IconAdjustTimerInterval_InSecond"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("50")]
        public int IconAdjustZoomDifference {
            get {
                return ((int)(this["IconAdjustZoomDifference"]));
            }
            set {
                this["IconAdjustZoomDifference"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowDeprecatedWarning {
            get {
                return ((bool)(this["ShowDeprecatedWarning"]));
            }
            set {
                this["ShowDeprecatedWarning"] = value;
            }
        }
    }
}
