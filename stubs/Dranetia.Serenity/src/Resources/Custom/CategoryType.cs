// Stand-in for the video server's client SDK (Dranetia.Serenity): an enum the client code reads.
namespace Dranetia.Serenity.Resources.Custom
{
    /// <summary>The category a tab or workspace list is grouped by.</summary>
    public enum CategoryType
    {
        None,
        System,
    }
}
