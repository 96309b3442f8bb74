/*
 * Holds shared string names for the attributes (layer, VxCameraNumber, reference name) and
 * geometry tables (polyline, polygon, point) in the SQLite data.
 */
namespace Dranetia.Phoenix.DrareDor.Tabs.ImportUtility.Services.Sqlite.Types
{
    internal static class Utilities
    {
        public const string LayerAttr = "Layer";
        public const string VxCameraNumberAttr = "VxCameraNumber";
        public const string RefNameAttr = "RefName";
        public const string PolylineTable = "Polyline";
        public const string PolygonTable = "Polygon";
        public const string PointTable = "Point";
    }
}
