/*
 * Carries a rasterized image's pixel bytes, row stride and DPI.
 */
namespace Dranetia.Phoenix.UI.Tucson.Transport
{
    public class Image
    {
        public byte[] Pixels { get; set; }
        public int Stride { get; set; }
        public int Dpi { get; set; }
    }
}
