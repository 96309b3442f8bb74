/*
 * Holds compile-time string and integer constants: UIConstants has the button captions, dialog
 * titles and message texts shown to users, and UtilConstants has file extension and file type
 * strings plus two camera size values.
 */
namespace Mapping.Util
{
    /// <summary>
    /// Being const, these values are compiled into each caller, so changing one means rebuilding
    /// the callers.
    /// </summary>
    public class UIConstants
    {
        public const string BUTTON_TEXT_OK = "OK";
        public const string BUTTON_TEXT_YES = "Yes";
        public const string BUTTON_TEXT_NO = "No";
        public const string BUTTON_TEXT_DISMISS_ALL = "Dismiss All";

        public const string TITLE_ERROR = "Error";
        public const string TITLE_MAPS = "Maps";
        public const string TITLE_PERMISSIONS = "Permissions";
        public const string TITLE_DWG_FILE = "DWG File";

        public const string MESSAGE_IMAGE_PATH_MISSING = "Unable to locate image path. Please make sure the plugin and all it's assets are installed correctly.";
        /// <summary>
        /// The embedded newline escape splits this message into two lines.
        /// </summary>
        public const string MESSAGE_NO_ACCESS = "There are no maps for this system to which you have access.\nPlease have your administrator create a map, or give you appropriate permissions to view maps.";
        public const string MESSAGE_NO_MAPS = "There are no maps for this system. Would you like to create one?";
        public const string MESSAGE_NO_MAP_FILE = "There is currently no map file to display.";
        public const string MESSAGE_NO_DRAWING = "There is no DWG file associated with this drawing. Please upload a DWG file.";
        public const string MESSAGE_CONNECTIVITY_ERROR = "Unable to connect to the server specified. Please check the network connectivity";
        public const string MESSAGE_VECTOR_TO_RASTER_RESTRICTION = "You can only update DWG-based maps with DWG files. If you want to use PNG or JPEG files, you must create a new map.";
    }

    public class UtilConstants
    {

        /// <summary>
        /// Extensions include the leading dot, while the FILE_TYPE_ values below omit it, so
        /// compare each value against the matching form.
        /// </summary>
        public const string FILE_EXTENSION_PNG = ".png";
        public const string FILE_EXTENSION_JPG = ".jpg";
        /// <summary>
        /// The jpg and jpeg spellings are kept as separate constants, so a check for JPEG images
        /// must test both.
        /// </summary>
        public const string FILE_EXTENSION_JPEG = ".jpeg";
        /// <summary>
        /// SVG has an extension constant but no FILE_TYPE_ counterpart.
        /// </summary>
        public const string FILE_EXTENSION_SVG = ".svg";
        public const string FILE_EXTENSION_DWG = ".dwg";

        public const string FILE_TYPE_PNG = "png";
        public const string FILE_TYPE_JPG = "jpg";
        public const string FILE_TYPE_JPEG = "jpeg";
        public const string FILE_TYPE_DWG = "dwg";

        /// <summary>
        /// Cam size threshold at 1
        /// </summary>
        public const int CamSizeAtThreshold1 = 8;

        /// <summary>
        /// Cam size threshold at 2
        /// </summary>
        public const int CamSizeAtThreshold2 = 16;
    }
}
