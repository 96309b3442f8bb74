// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System;
    using System.Threading.Tasks;

    public interface ISerBookmark
    {
        bool CanDelete { get; }

        bool CanEdit { get; }

        string DataSourceID { get; }

        Task<bool> DeleteAsync();

        string Description { get; set; }

        ISerDataSource EmbeddedDataSource { get; }

        Task<ISerDataSource> GetDataSourceAsync();

        string GroupID { get; }

        string Id { get; }

        ISerBookmarkLock Lock { get; }

        string Name { get; set; }

        Task<bool> SaveAsync();

        string SystemId { get; }

        string Time { get; }
    }
}
