// Stand-in for the video server's client SDK (Dranetia.Serenity): an enum the client's saved settings hold.
namespace Dranetia.Serenity.Interfaces.Custom
{
    /// <summary>
    /// The groups of quick-launch buttons.
    /// </summary>
    public enum QuickLaunchGroupType
    {

    }
}
