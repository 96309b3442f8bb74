/*
 * Exposes data source view models through an IAsyncCollection from the common paging namespace.
 */
using Dranetia.Phoenix.Common.Paging;
using Dranetia.Phoenix.UI.Cell.Models;
using Dranetia.Phoenix.UI.Prime.SourceList;

namespace Dranetia.Phoenix.UI.Util
{
    public interface IDataSourceManager
    {
        IAsyncCollection<DataSourceViewModel> DataSources { get; }
    }
}
