/*
 * String constants naming the four map marker kinds.
 */
namespace VxMap.VxAPI.Models
{
    public static class MarkerTypes
    {
        public const string DATASOURCE = "DataSource";
        public const string DRAWING = "Drawing";
        public const string ACCESSPOINT = "AccessPoint";
        public const string ALARMINPUT = "AlarmInput";
    }
}
