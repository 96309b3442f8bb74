/*
 * Bundles a recipient id with the overlay and video payloads sent to it.
 */
namespace Dranetia.Phoenix.UI.Tucson.Transport
{
    public class Message
    {
        public int RecipientId { get; set; }
        public Overlay Overlay { get; set; }
        public Video Video { get; set; }
    }
}
