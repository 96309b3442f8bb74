/*
 * Pairs an overlay id with the image to show and the region where it appears.
 */
namespace Dranetia.Phoenix.UI.Tucson.Transport
{
    public class Overlay
    {
        public int Id { get; set; }
        public Region Region { get; set; }
        public Image Image { get; set; }
    }
}
