// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    /// <summary>How long a recorder keeps its recordings.</summary>
    public interface ISerDiagnosticRetention
    {
        double Retention { get; }
    }
}
