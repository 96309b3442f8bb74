using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.Common.Paging
{
    /// <summary>An asynchronous collection whose items are all at hand already (no page is loaded from anywhere).</summary>
    public class LocalAsyncCollection<T> : IAsyncCollection<T>
    {
        private readonly IList<T> _items;

        public LocalAsyncCollection(IList<T> items, int pageSize)
        {
            _items = items ?? new List<T>();
            PageSize = pageSize;
        }

        public int Count => _items.Count;

        public int PageSize { get; }

        public Task<IList<T>> GetAllAsync() => Task.FromResult(_items);

        public IEnumerator<T> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
