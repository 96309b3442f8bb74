/*
 * Holds a raster image as a pixel byte array with its row stride, size and DPI; Empty returns one
 * shared instance with no pixels and every value zero.
 */
namespace Dranetia.Phoenix.UI.Tucson.Rasterizer
{
    public class ImageData
    {
        private static readonly ImageData _empty = new ImageData
        {
            Pixels = new byte[0],
            Stride = 0,
            Width = 0,
            Height = 0,
            Dpi = 0
        };
        public byte[] Pixels { get; set; }
        public int Stride { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public int Dpi { get; set; }
        public static ImageData Empty => _empty;
    }
}
