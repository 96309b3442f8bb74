// Stand-in for the video server's client SDK (Dranetia.Serenity): an enum the client code reads.
namespace Dranetia.Serenity.Resources.Custom
{
    /// <summary>The mode a tab list shows.</summary>
    public enum TabMode
    {
        Monitoring,
    }
}
