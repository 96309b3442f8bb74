// Stand-in for the video server's client SDK (Dranetia.Serenity): the resources an export embeds.
namespace Dranetia.Serenity.Interfaces
{
    public interface ISerExportEmbeddedResources
    {
        /// <summary>The user who owns the export.</summary>
        ISerUser User { get; }
    }
}
