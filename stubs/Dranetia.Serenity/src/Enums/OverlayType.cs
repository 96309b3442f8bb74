// Stand-in for the video server's client SDK (Dranetia.Serenity): an enum the client code reads.
namespace Dranetia.Serenity.Enums
{
    /// <summary>A drawing the server can burn into a stream's pictures, such as the motion grid.</summary>
    public enum OverlayType
    {
        Motion
    }
}
