/*
 * Shared string keys and numeric limits for the UI. They are static readonly fields rather than
 * const, so other assemblies read the current value at run time instead of copying it in when they
 * compile.
 */
namespace VxMap.UI.Utilities
{
    public static class Const
    {
        public static readonly string PluginId = "00000000-0000-0000-0000-000000000000";
        public static readonly string PluginKey = "PLUGIN_KEY_PLACEHOLDER";

        /// <summary>
        /// Region names are plain strings, so code that refers to a region by name must match these
        /// values exactly; the compiler cannot catch a mismatch.
        /// </summary>
        public static readonly string RegionShellWindow = "RegionShellWindow";
        public static readonly string RegionMapView = "RegionMapView";
        public static readonly string RegionPopupView = "RegionPopupView";
        public static readonly string RegionInfoPanel = "RegionInfoPanel";
        public static readonly string RegionDebugPrimeView = "RegionDebugPrimeView";

        public static readonly string PopupInitialLoadMapsView = "PopupInitialLoadMapsView";
        public static readonly string PopupAlarmLoadMapsView = "PopupAlarmLoadMapsView";

        public static readonly string CacheKeyPersistentModel = "CacheKeyPersistentModel";
        public static readonly string CacheKeyLogger = "CacheKeyLogger";
        /// <summary>
        /// Keeps navigation parameter keys in their own group, apart from the region, popup and
        /// cache keys.
        /// </summary>
        public static class NavigationParameterKeys
        {
            public static readonly string DataContext = "DataContext";
        }

        public static readonly string EsriClientId = "ESRI_CLIENT_ID_PLACEHOLDER";
        public static readonly double MaxCenterOnAlarmScale = 300000.0;
        public static readonly double MaxIconScale = 500;
    }
}
