// Stand-in for the video server's client SDK (Dranetia.Serenity): the state of an export job on the server (ISerExport.Status).
namespace Dranetia.Serenity.Interfaces
{
    public enum ExportStatus
    {
        Pending,
        Exporting,
        Completed,
        Failed,
    }
}
