// Stand-in for the video server's client SDK (Dranetia.Serenity): the user preference for streaming over a WAN
// link: video as usual, or the stream's data only.
namespace Dranetia.Serenity.Interfaces.Custom
{
    public enum WANStreamingOptions
    {
        Video,
        Data,
    }
}
