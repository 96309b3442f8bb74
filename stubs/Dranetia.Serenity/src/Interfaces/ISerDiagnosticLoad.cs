// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using Dranetia.Phoenix.Common.Model;

    /// <summary>How busy one part (processor, network, disk...) of a device is.</summary>
    public interface ISerDiagnosticLoad
    {
        LoadType LoadType { get; }

        double Percent { get; }
    }
}
