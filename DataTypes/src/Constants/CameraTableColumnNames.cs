/*
 * Column names for the camera table, kept as exact strings whose casing is mixed: objectid and
 * angle in lower case, MARKERICON and VXRESOURCEID in upper case, Color capitalised.
 */
namespace DataTypes.Constants
{
    public static class CameraTableColumnNames
    {
        public const string OBJECT_ID = "objectid";
        public const string LAYER = "layer";
        public const string ANGLE = "angle";
        public const string MARKER_ICON = "MARKERICON";
        public const string VX_CAMERA_NUMBER = "VXCAMERANUMBER";
        public const string COLOR = "Color";
        public const string VX_CAMERA_TYPE = "VXCAMERATYPE";
        public const string VX_RESOURCE_NAME = "VXRESOURCENAME";
        public const string VX_RESOURCE_IP = "VXRESOURCEIP";
        public const string VX_RESOURCE_ID = "VXRESOURCEID";
    }
}
