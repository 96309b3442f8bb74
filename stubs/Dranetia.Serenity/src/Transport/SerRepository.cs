// Stand-in for the video server's client SDK (Dranetia.Serenity): what the client reads across all connected systems.
namespace Dranetia.Serenity.Transport
{
    using System.Reactive.Linq;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Interfaces.Transport;
    using Dranetia.Serenity.Utils;

    /// <summary>Answers from the systems in its connection store; what it does not hold is refused (other part).</summary>
    public partial class SerRepository : ISerRepository
    {
        /// <summary>One public constructor, so that every container (some register no connection store) can make it.</summary>
        public SerRepository()
        {
            ConnectionStore = new SerenityConnectionStore();
            Events = new SerEvents(ConnectionStore);
            Tags = new SerTags(ConnectionStore);
        }

        public ISerenityConnectionStore ConnectionStore { get; }

        /// <summary>The data sources of every connected system, one page per system.</summary>
        public ObservableResult<ISerDataSource> GetAllDataSourcesAsync()
        {
            var systems = ConnectionStore.GetConnectedSystems();
            return new ObservableResult<ISerDataSource>(Observable.Create<PageData<ISerDataSource>>(async observer =>
            {
                var retrieved = 0;
                var results = new System.Collections.Generic.List<ISerDataSource>();
                foreach (var system in systems)
                {
                    var page = await system.GetAllDataSourcesAsync(null, false, null, null);
                    retrieved += page.Count;
                    results.AddRange(page);
                    observer.OnNext(new PageData<ISerDataSource>(page, retrieved, null));
                }

                LastDataSourceRequestResults = results;
                observer.OnCompleted();
            }));
        }

        public ObservableResult<ISerDataSource> RefreshDataSources() => GetAllDataSourcesAsync();

        public async Task<ISerDataSource> GetDataSourceAsync(string dataSourceId = null, bool forceRefresh = false)
        {
            foreach (var system in ConnectionStore.GetConnectedSystems())
            {
                var dataSource = await system.GetDataSourceAsync(dataSourceId);
                if (dataSource != null)
                {
                    return dataSource;
                }
            }

            return null;
        }

        /// <summary>The data source of one connected system (any connected system when systemId is empty).</summary>
        public async Task<ISerDataSource> GetDataSourceAsync(string dataSourceId, string systemId, bool forceRefresh)
        {
            foreach (var system in ConnectionStore.GetConnectedSystems())
            {
                if (string.IsNullOrEmpty(systemId) || system.ID == systemId)
                {
                    var dataSource = await system.GetDataSourceAsync(dataSourceId);
                    if (dataSource != null)
                    {
                        return dataSource;
                    }
                }
            }

            return null;
        }
    }
}
