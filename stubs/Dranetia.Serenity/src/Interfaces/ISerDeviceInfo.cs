// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    /// <summary>What the server knows of the device behind a data source.</summary>
    public interface ISerDeviceInfo
    {
        bool IsImmersive { get; }
    }
}
