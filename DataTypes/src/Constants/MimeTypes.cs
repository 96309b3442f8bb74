/*
 * MIME type strings, plus a list of the ones treated as raster images.
 */
using System.Collections.Generic;

namespace DataTypes.Constants
{
    public static class MimeTypes
    {
        public const string JPG = "image/jpg";
        public const string JPEG = "image/jpeg";
        public const string GDB = "application/x-esri-gdb";
        public const string PNG = "image/png";

        /// <summary>
        /// Holds both image/jpg and image/jpeg; GDB is left out.
        /// </summary>
        public static IReadOnlyList<string> RasterMimeTypes = new List<string> {JPG, JPEG, PNG};
    }
}
