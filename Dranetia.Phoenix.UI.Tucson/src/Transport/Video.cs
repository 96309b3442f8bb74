/*
 * Describes a video's id, display and crop regions, and window handle value.
 */
namespace Dranetia.Phoenix.UI.Tucson.Transport
{
    public class Video
    {
        public int Id { get; set; }
        public Region Region { get; set; }
        public Region CropRegion { get; set; }
        public int WindowHWND { get; set; }
    }
}
