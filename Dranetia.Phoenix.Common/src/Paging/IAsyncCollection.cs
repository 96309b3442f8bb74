using System.Collections.Generic;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.Common.Paging
{
    /// <summary>
    /// A collection whose items are loaded asynchronously, page by page.
    /// </summary>
    public interface IAsyncCollection<T> : IReadOnlyCollection<T>
    {
        int PageSize { get; }

        /// <summary>Loads every page that is not loaded yet and returns all items.</summary>
        Task<IList<T>> GetAllAsync();
    }
}
