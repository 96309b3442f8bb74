// Stand-in for the video server's client SDK (Dranetia.Serenity): an enum the client code reads.
namespace Dranetia.Serenity.Resources.Custom
{
    /// <summary>A saved window's state, in the order of System.Windows.WindowState (the client casts one to the other).</summary>
    public enum WindowState
    {
        Normal,
        Minimized,
        Maximized,
    }
}
