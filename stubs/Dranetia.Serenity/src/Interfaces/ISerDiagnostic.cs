// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    public interface ISerDiagnostic
    {
        System.Collections.Generic.IList<ISerDiagnosticLoad> DiagnosticLoad { get; }

        ISerDiagnosticRetention DiagnosticRetention { get; }
    }
}
