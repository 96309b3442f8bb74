// Stand-in for the video server's client SDK (Dranetia.Serenity): an enum the client code reads.
// generated
namespace Dranetia.Serenity.Resources.Custom
{
    public enum WindowState
    {
        Minimized,
        Normal,
        Maximized,
    }
}
