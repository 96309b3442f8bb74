namespace VxMap.UI.Resources
{
    /// <summary>
    ///   Provides ApplicationResources for the application in addition to the default resources set provided by Phoenix.CommonResources.
    /// </summary>
    public abstract class ApplicationResources
    {
        /// <summary>
        ///   Default constructor - this is required for WPF to pass the XAML through the parser
        /// </summary>
        protected ApplicationResources()
        {
        }

        public abstract System.Collections.Generic.List<string> ResourceDictionaryUris { get; }

        public void Add()
        {
            foreach (string uri in ResourceDictionaryUris)
            {                          
                System.Windows.ResourceDictionary resourceDictionary = new System.Windows.ResourceDictionary { Source = new System.Uri(uri) };      
                System.Windows.Application.Current.Resources.MergedDictionaries.Add(resourceDictionary);
            }
        }
    }
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Images
    {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Images()
        {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VxMap.UI.Resources.Images", typeof(Images).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static System.Drawing.Bitmap no_snapshot
        {
            get
            {
                object obj = ResourceManager.GetObject("no_snapshot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Strings
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Strings()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VxMap.UI.Resources.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        public static string AutoSwitchAskWhichMapToLoad
        {
            get
            {
                return ResourceManager.GetString("AutoSwitchAskWhichMapToLoad", resourceCulture);
            }
        }

        public static string AutoSwitchMapForAlarm
        {
            get
            {
                return ResourceManager.GetString("AutoSwitchMapForAlarm", resourceCulture);
            }
        }

        public static string AutoSwitchSwitchToFirstMap
        {
            get
            {
                return ResourceManager.GetString("AutoSwitchSwitchToFirstMap", resourceCulture);
            }
        }

        public static string BaseLayersLabel
        {
            get
            {
                return ResourceManager.GetString("BaseLayersLabel", resourceCulture);
            }
        }

        public static string CallUpCannotFindFeatureError
        {
            get
            {
                return ResourceManager.GetString("CallUpCannotFindFeatureError", resourceCulture);
            }
        }

        public static string CallUpDialogEmptyTextError
        {
            get
            {
                return ResourceManager.GetString("CallUpDialogEmptyTextError", resourceCulture);
            }
        }

        public static string CallUpDialogNonNumericError
        {
            get
            {
                return ResourceManager.GetString("CallUpDialogNonNumericError", resourceCulture);
            }
        }

        public static string CameraFilterHintText
        {
            get
            {
                return ResourceManager.GetString("CameraFilterHintText", resourceCulture);
            }
        }

        public static string CameraNumberColorLabel
        {
            get
            {
                return ResourceManager.GetString("CameraNumberColorLabel", resourceCulture);
            }
        }

        public static string CameraNumberPlacementLabel
        {
            get
            {
                return ResourceManager.GetString("CameraNumberPlacementLabel", resourceCulture);
            }
        }

        public static string CancelButtonLabel
        {
            get
            {
                return ResourceManager.GetString("CancelButtonLabel", resourceCulture);
            }
        }

        public static string CenterOnAlarmLabel
        {
            get
            {
                return ResourceManager.GetString("CenterOnAlarmLabel", resourceCulture);
            }
        }

        public static string CenterOnAlarmScaleLabel
        {
            get
            {
                return ResourceManager.GetString("CenterOnAlarmScaleLabel", resourceCulture);
            }
        }

        public static string FeatureLayersLabel
        {
            get
            {
                return ResourceManager.GetString("FeatureLayersLabel", resourceCulture);
            }
        }

        public static string LastModifiedLabelFormat
        {
            get
            {
                return ResourceManager.GetString("LastModifiedLabelFormat", resourceCulture);
            }
        }

        public static string LoginInfoParseError
        {
            get
            {
                return ResourceManager.GetString("LoginInfoParseError", resourceCulture);
            }
        }

        public static string MapBackgroundColorLabel
        {
            get
            {
                return ResourceManager.GetString("MapBackgroundColorLabel", resourceCulture);
            }
        }

        public static string MapLoadError
        {
            get
            {
                return ResourceManager.GetString("MapLoadError", resourceCulture);
            }
        }

        public static string MapLoadOptionAskMe
        {
            get
            {
                return ResourceManager.GetString("MapLoadOptionAskMe", resourceCulture);
            }
        }

        public static string MapLoadOptionLoadLastUsed
        {
            get
            {
                return ResourceManager.GetString("MapLoadOptionLoadLastUsed", resourceCulture);
            }
        }

        public static string MapLoadOptionSpecific
        {
            get
            {
                return ResourceManager.GetString("MapLoadOptionSpecific", resourceCulture);
            }
        }

        public static string NoMapsErrorMessage
        {
            get
            {
                return ResourceManager.GetString("NoMapsErrorMessage", resourceCulture);
            }
        }

        public static string OkButtonLabel
        {
            get
            {
                return ResourceManager.GetString("OkButtonLabel", resourceCulture);
            }
        }

        public static string Online
        {
            get
            {
                return ResourceManager.GetString("Online", resourceCulture);
            }
        }

        public static string OnLoadLabel
        {
            get
            {
                return ResourceManager.GetString("OnLoadLabel", resourceCulture);
            }
        }

        public static string OnScreen
        {
            get
            {
                return ResourceManager.GetString("OnScreen", resourceCulture);
            }
        }

        public static string PtzLocked
        {
            get
            {
                return ResourceManager.GetString("PtzLocked", resourceCulture);
            }
        }

        public static string Recording
        {
            get
            {
                return ResourceManager.GetString("Recording", resourceCulture);
            }
        }

        public static string SelectionToolLabel
        {
            get
            {
                return ResourceManager.GetString("SelectionToolLabel", resourceCulture);
            }
        }

        public static string SelectionToolTooltip
        {
            get
            {
                return ResourceManager.GetString("SelectionToolTooltip", resourceCulture);
            }
        }

        public static string SelectMapPrompt
        {
            get
            {
                return ResourceManager.GetString("SelectMapPrompt", resourceCulture);
            }
        }

        public static string ShowThumbnailOnHoverOptionLabel
        {
            get
            {
                return ResourceManager.GetString("ShowThumbnailOnHoverOptionLabel", resourceCulture);
            }
        }

        public static string Unknown
        {
            get
            {
                return ResourceManager.GetString("Unknown", resourceCulture);
            }
        }

        public static string UserPreferenceChangeInfo
        {
            get
            {
                return ResourceManager.GetString("UserPreferenceChangeInfo", resourceCulture);
            }
        }

        public static string VxMapsAlarmTitle
        {
            get
            {
                return ResourceManager.GetString("VxMapsAlarmTitle", resourceCulture);
            }
        }

        public static string VxMapsLoadTitle
        {
            get
            {
                return ResourceManager.GetString("VxMapsLoadTitle", resourceCulture);
            }
        }

        public static string WatchedByUsersFormat
        {
            get
            {
                return ResourceManager.GetString("WatchedByUsersFormat", resourceCulture);
            }
        }
    }
}

namespace VxMap.UI.Resources
{
    /// <summary>
    ///   Provides ui project ApplicationResources for the application in addition to the default resources set provided by Phoenix.CommonResources.
    ///   Each entry refers to the Application resource dictionary merged uri for Phoenix project(s)
    /// </summary>
    public class UiResourcesAppResources : VxMap.UI.Resources.ApplicationResources
    {
        /// <summary>
        ///   Default constructor - this is required for WPF to pass the XAML through the parser
        /// </summary>
        public UiResourcesAppResources()
        {
            //  resourceDictionaryUris will contain pack uris for application resources obtained by looking at other 'projects' within
            //  this solution that implement the 'ApplicationResources' class as well as ApplicationResources from the Phoenix.CommonResources
            ResourceDictionaryUris = new System.Collections.Generic.List<string>{
				//  Dranetia.Phoenix.Common
				@"pack://application:,,,/Dranetia.Phoenix.Common;component/Resources/Converters.xaml",
				@"pack://application:,,,/Dranetia.Phoenix.Common;component/Resources/UXGGlobalStyles.xaml",
				@"pack://application:,,,/Dranetia.Phoenix.Common;component/Resources/Images.xaml",
				@"pack://application:,,,/Dranetia.Phoenix.Common;component/Resources/HoverImageButtonTheme.xaml",
				//  Dranetia.Phoenix.Shared
				@"pack://application:,,,/Dranetia.Phoenix.Shared;component/Resources/Converters.xaml",
				//  Dranetia.Phoenix.Common
				@"pack://application:,,,/Dranetia.Phoenix.Common;component/Themes/UXGScrollBarTheme.xaml",
				@"pack://application:,,,/Dranetia.Phoenix.Common;component/Themes/UXGControlsRegularTheme.xaml",
				@"pack://application:,,,/Dranetia.Phoenix.Common;component/Themes/UXGControlsHighVisibilityTheme.xaml",
				@"pack://application:,,,/Dranetia.Phoenix.Common;component/Themes/DeprecatedStyles.xaml",
				@"pack://application:,,,/Dranetia.Phoenix.Common;component/Resources/CommonStyles.xaml",
				@"pack://application:,,,/Dranetia.Phoenix.Common;component/Resources/WindowTheme.xaml",
				@"pack://application:,,,/Dranetia.Phoenix.Common;component/Resources/HoverImageToggleButtonTheme.xaml",
				@"pack://application:,,,/Dranetia.Phoenix.Common;component/Resources/HoverIconButtonTheme.xaml",
				@"pack://application:,,,/Dranetia.Phoenix.Common;component/Components/CellLoadingSpinnerTheme.xaml",
				@"pack://application:,,,/Dranetia.Phoenix.Common;component/Themes/UXGWindowTheme.xaml",
				@"pack://application:,,,/Dranetia.Phoenix.Common;component/Resources/GlobalScrollBarStyle.xaml",
				@"pack://application:,,,/Dranetia.Phoenix.Common;component/Resources/MenuItem.xaml",
				@"pack://application:,,,/Dranetia.Phoenix.Common;component/Components/SeComboBoxTheme.xaml",
				@"pack://application:,,,/Dranetia.Phoenix.Common;component/Components/ComboBoxes/MultiSelectFilterBoxTheme.xaml",
				@"pack://application:,,,/Dranetia.Phoenix.Common;component/Components/ComboBoxes/FilterSelectorBoxTheme.xaml",
				@"pack://application:,,,/Dranetia.Phoenix.Common;component/Components/TagSelector/TagSelectorTheme.xaml",
				@"pack://application:,,,/Dranetia.Phoenix.Common;component/Themes/AnimationExpanderTheme.xaml",
				@"pack://application:,,,/Dranetia.Phoenix.Common;component/Playback/Scrubber/View/PlaybackScrubberTheme.xaml",
				@"pack://application:,,,/Dranetia.Phoenix.Common;component/Components/ProgressSpinnerTheme.xaml",
				@"pack://application:,,,/Dranetia.Phoenix.Common;component/Dialogs/DialogWindowContentTheme.xaml",
				@"pack://application:,,,/Dranetia.Phoenix.Common;component/Components/NumericUpDownTheme.xaml",
				@"pack://application:,,,/Dranetia.Phoenix.Common;component/Components/CustomTabControl/CustomTabControlStyles.xaml",
				@"pack://application:,,,/Dranetia.Phoenix.Common;component/Resources/TabControlTheme.xaml",
				@"pack://application:,,,/Dranetia.Phoenix.Common;component/Components/Buttons/DropDownButtonTheme.xaml",
				@"pack://application:,,,/Dranetia.Phoenix.Common;component/Themes/Generic.xaml",
				@"pack://application:,,,/Dranetia.Phoenix.Common;component/Resources/Containers.xaml",
				@"pack://application:,,,/Dranetia.Phoenix.Common;component/Themes/PopupButtonStyles.xaml",
				@"pack://application:,,,/Dranetia.Phoenix.Common;component/Themes/UXGApplyRegularTheme.xaml",
				//  VxMap.UI
				@"pack://application:,,,/VxMap.UI;component/Resources/Colors.xaml",
				@"pack://application:,,,/VxMap.UI;component/Resources/ComboBoxStyles.xaml",
				@"pack://application:,,,/VxMap.UI;component/Resources/Global.xaml",
				@"pack://application:,,,/VxMap.UI;component/Resources/UxgImages.xaml",
				@"pack://application:,,,/VxMap.UI;component/Resources/DragDropImages.xaml",
				@"pack://application:,,,/VxMap.UI;component/Controls/TagSelector/TagSelectorTheme.xaml",
			};
        }

        /// <summary>
        ///   Returns the resource dictionary uri's
        /// </summary>
        public override System.Collections.Generic.List<string> ResourceDictionaryUris
        {
            get;
        }
    }
}
