// Stand-in for the video server's client SDK (Dranetia.Serenity): the data sources of the given tags, as a paged list.
namespace Dranetia.Serenity.Transport
{
    using System.Collections.Generic;
    using System.Reactive.Linq;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Utils;

    public partial class SerRepository
    {
        /// <summary>The data sources linked to any of the tags on every connected system, in one page.</summary>
        public ObservableResult<ISerDataSource> GetAllDataSourcesByTagAsync(List<string> tagTexts) =>
            new ObservableResult<ISerDataSource>(Observable.Create<PageData<ISerDataSource>>(async observer =>
            {
                var dataSources = await GetDataSourcesByTagAsync(tagTexts);
                observer.OnNext(new PageData<ISerDataSource>(dataSources, dataSources.Count, dataSources.Count));
                observer.OnCompleted();
            }));
    }
}
