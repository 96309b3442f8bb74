using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.Common.Paging
{
    /// <summary>
    /// A collection of a known count whose pages are loaded on first use through a page loader.
    /// </summary>
    public class AsyncVirtualizingCollection<T> : IAsyncCollection<T>
    {
        private readonly Func<int, int, Task<IList<T>>> _loadPage;
        private readonly Dictionary<int, IList<T>> _pages = new Dictionary<int, IList<T>>();

        /// <param name="count">The number of items.</param>
        /// <param name="pageSize">The number of items a page holds.</param>
        /// <param name="loadPage">Loads the items from an index (first argument), at most the given count (second).</param>
        public AsyncVirtualizingCollection(int count, int pageSize, Func<int, int, Task<IList<T>>> loadPage)
        {
            Count = count;
            PageSize = pageSize;
            _loadPage = loadPage;
        }

        public int Count { get; }

        public int PageSize { get; }

        public async Task<IList<T>> GetAllAsync()
        {
            var pageCount = (Count + PageSize - 1) / PageSize;
            for (var page = 0; page < pageCount; page++)
            {
                if (!_pages.ContainsKey(page))
                {
                    _pages[page] = await _loadPage(page * PageSize, Math.Min(PageSize, Count - page * PageSize));
                }
            }

            return _pages.OrderBy(p => p.Key).SelectMany(p => p.Value).ToList();
        }

        public IEnumerator<T> GetEnumerator() => GetAllAsync().GetAwaiter().GetResult().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
