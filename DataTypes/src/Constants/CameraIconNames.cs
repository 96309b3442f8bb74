/*
 * Builds camera icon names from a camera type and state suffixes: constants hold the type names
 * and the suffix pieces, and the static readonly fields join them once when the class is first
 * used.
 */
namespace DataTypes.Constants
{
    public static class CameraIconNames
    {
        /// <summary>
        /// Suffixes follow the type name in the order alarmed then locked, so PTZ + -Alarmed +
        /// -Locked gives PTZ-Alarmed-Locked.
        /// </summary>
        public const string ALARMED_ID = "-Alarmed";
        public const string LOCKED_ID = "-Locked";
        public const string OFFLINE_ID = "-Offline";

        public const string CAMERA_TYPE_FIXED = "FIXED";
        public const string CAMERA_TYPE_PTZ = "PTZ";
        public const string CAMERA_TYPE_IMMERSIVE = "IMMERSIVE";
        public const string CAMERA_TYPE_UNKNOWN = "Unknown";
        public const string CAMERA_TYPE_NO_ACCESS = "No-Access";

        public const string DRAWING = "DRAWING";
        public const string ALARMED = "ALARMED";

        public static readonly string CAMERA_TYPE_FIXED_OFFLINE = $"{CAMERA_TYPE_FIXED}{OFFLINE_ID}";
        public static readonly string CAMERA_TYPE_PTZ_OFFLINE = $"{CAMERA_TYPE_PTZ}{OFFLINE_ID}";
        public static readonly string CAMERA_TYPE_IMMERSIVE_OFFLINE = $"{CAMERA_TYPE_IMMERSIVE}{OFFLINE_ID}";

        public static readonly string CAMERA_TYPE_FIXED_ALARMED = $"{CAMERA_TYPE_FIXED}{ALARMED_ID}";
        public static readonly string CAMERA_TYPE_PTZ_ALARMED = $"{CAMERA_TYPE_PTZ}{ALARMED_ID}";
        public static readonly string CAMERA_TYPE_PTZ_LOCKED = $"{CAMERA_TYPE_PTZ}{LOCKED_ID}";
        public static readonly string CAMERA_TYPE_PTZ_ALARMED_LOCKED = $"{CAMERA_TYPE_PTZ}{ALARMED_ID}{LOCKED_ID}";

        public static readonly string CAMERA_TYPE_IMMERSIVE_ALARMED = $"{CAMERA_TYPE_IMMERSIVE}{ALARMED_ID}";
        public static readonly string CAMERA_TYPE_UNKNOWN_ALARMED = $"{CAMERA_TYPE_UNKNOWN}{ALARMED_ID}";

        /// <summary>
        /// Unlike the dash suffixes above, this one starts with an underscore, matching the
        /// red-border names in the door and alarm input icon classes.
        /// </summary>
        public const string RED_BORDER_SUFFIX = "_red_border";
    }
}
