/*
 * Holds the screen region that a layer occupies.
 */
namespace Dranetia.Phoenix.UI.Tucson.Transport
{
    public class Layer
    {
        public Region Region { get; set; }
    }
}
