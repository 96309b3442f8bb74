// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Utils;

    public interface ISerExport
    {
        bool CanDelete { get; }

        System.DateTime Completed { get; set; }

        Task<bool> DeleteAsync();

        void DownloadExportAsync(string filePath, SerDownloadCallbacks downloadCallback);

        ISerExportEmbeddedResources EmbeddedResources { get; }

        IList<ISerExportClip> ExportClips { get; }

        Task<string> GetPassword();

        bool HasDownloadExportPermission { get; }

        System.DateTime Initiated { get; set; }

        string Name { get; set; }

        string Owner { get; }

        float PercentComplete { get; set; }

        int Remaining { get; set; }

        Task<bool> RestoreExportAsync();

        Task<bool> SaveAsync();

        long Size { get; }

        ExportStatus Status { get; set; }

        Task<System.Net.HttpStatusCode> TrashExportAsync();
    }
}
