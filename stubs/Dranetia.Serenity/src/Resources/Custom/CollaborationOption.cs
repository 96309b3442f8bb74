// Stand-in for the video server's client SDK (Dranetia.Serenity): an enum the client code reads.
namespace Dranetia.Serenity.Resources.Custom
{
    /// <summary>Whether a workspace tab follows the shared tab it was made from.</summary>
    public enum CollaborationOption
    {
        None,
        Synchronize,
    }
}
