// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces.Transport;

    public interface ISerRepository
    {
        Task<bool> AddExport(ISerNewExport serNewExport);

        ISerBookmarks Bookmarks { get; }

        void ClearData();

        ISerenityConnectionStore ConnectionStore { get; }

        ISerEvents Events { get; }

        Dranetia.Serenity.Transport.ObservableResult<ISerDataSource> GetAllDataSourcesAsync();

        Dranetia.Serenity.Transport.ObservableResult<ISerDataSource> GetAllDataSourcesByTagAsync(List<string> tagTexts);

        Task<IList<ISerDataStorage>> GetAllDataStoragesAsync(bool arg0, bool arg1);

        Task<IList<ISerTag>> GetAllFolderTags();

        string GetAuthToken(string systemId);

        Task<ISerDataSource> GetDataSourceAsync(string dataSourceId = default, bool forceRefresh = default);

        Task<ISerDataSource> GetDataSourceAsync(string dataSourceId, string systemId, bool forceRefresh);

        Task<IList<ISerDataSource>> GetDataSourcesByTagAsync(IList<string> tags);

        Task<IList<ISerDataStorage>> GetDataStoragesAsync(object arg0 = default, bool includeEdge = default, bool restrictAggregatedDevices = default);

        Task<List<ISerMember>> GetMembersAsync();

        Task<IList<ISerSystemMonitorWalls>> GetMonitorWallsAsync();

        ISerSystem GetSystem(object wrappedSystem);

        Task<bool> HasAddExportPermission(string systemId = null);

        Task<bool> HasCollabTabPermission();

        Task<bool> HasAddClientEventPermission(string systemId);

        IList<ISerDataSource> LastDataSourceRequestResults { get; }

        ISerMonitors Monitors { get; }

        Dranetia.Serenity.Transport.ObservableResult<ISerDataSource> RefreshDataSources();

        ISerTags Tags { get; }

        /// <summary>Whether the user may play recorded video on any connected system.</summary>
        bool HasPlaybackPermission();

        /// <summary>The data sources that the event names.</summary>
        Task<IList<ISerDataSource>> GetAllAssociatedDataSources(ISerEvent serEvent);

        /// <summary>The exports of the system, or those moved to the trash.</summary>
        Task<List<ISerExport>> GetExportsAsync(bool trash = false);

        /// <summary>The devices of the connected systems.</summary>
        ISerDevices Devices { get; }
    }
}
