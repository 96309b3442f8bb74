/*
 * Names the marker type strings used to categorize map markers, with Unknown as the fallback for
 * unrecognized types.
 */
namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.Types
{
    public static class MarkerTypes
    {
        public const string DATASOURCE = "DataSource";
        public const string DRAWING = "Drawing";
        public const string ACCESSPOINT = "AccessPoint";
        public const string ALARMINPUT = "AlarmInput";
        public const string UNKNOWN = "Unknown";
    }
}
