using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace EsriImpl.Util
{
    internal static class BitmapExtensions
    {
        /// <summary>
        /// The bitmap as PNG bytes, the form a map image is made from.
        /// </summary>
        internal static byte[] ToBytes(this Bitmap bitmap)
        {
            using (var stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }
    }
}
