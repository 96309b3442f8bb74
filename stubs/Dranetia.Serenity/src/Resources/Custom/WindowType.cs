// Stand-in for the video server's client SDK (Dranetia.Serenity): an enum the client code reads.
namespace Dranetia.Serenity.Resources.Custom
{
    /// <summary>The kind of a workspace window.</summary>
    public enum WindowType
    {
        Main,
        TabWindow,
        ActiveWindow,
        FullScreen,
    }
}
