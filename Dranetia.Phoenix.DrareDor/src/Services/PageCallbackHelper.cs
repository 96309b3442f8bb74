/*
 * Collects items one at a time and delivers them to a callback in pages of a set size, each
 * dispatched at the chosen priority. Add appends to the full list and to the current page. When
 * the page is full it is dispatched and a new one starts. Done flushes the partial last page and
 * returns the collected items, and Dispose clears both lists. For example, with pageCount 100, 250
 * Adds and then Done give callbacks of 100, 100 and 50 items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using Dranetia.Phoenix.Common.Threading;

namespace Dranetia.Phoenix.DrareDor.Services
{
    public class PageCallbackHelper<T> : IDisposable
    {
        private const int PAGE_ITEM_COUNT = 100;

        private readonly Action<IList<T>> _pageCallback;
        private IList<T> _currentPage;

        private readonly IDispatcher _dispatcher;
        private readonly int _pageCount;
        private readonly List<T> _items;
        private readonly DispatcherPriority _priority = DispatcherPriority.Normal;
        private readonly bool _holdEntireDetails = true;
        private bool _doneCalled;

        public PageCallbackHelper(
            IDispatcher dispatcher,
            Action<IList<T>> pageCallback,
            int pageCount = PAGE_ITEM_COUNT,
            DispatcherPriority priority = DispatcherPriority.Normal,
            bool holdEntireDetails = true)
        {
            _pageCallback = pageCallback;
            _dispatcher = dispatcher;
            _pageCount = pageCount;
            _priority = priority;
            _items = new List<T>();
            _holdEntireDetails = holdEntireDetails;
        }

        public void Dispose()
        {
            Clear();
        }

        internal void Add(T item)
        {
            _items.Add(item);
            AddToCurrentPage(item);
        }

        private void AddToCurrentPage(T item)
        {
            // With no callback, items are still kept in _items but no pages are built.
            if (_pageCallback == null)
                return;

            if (_currentPage == null)
                _currentPage = new List<T>();

            _currentPage.Add(item);
            // A pageCount of zero or less makes every Add dispatch a one-item page.
            if (_currentPage.Count >= _pageCount)
            {
                // The page is handed on as it is now: the dispatcher may run the callback later,
                // after the field is set to null below.
                var page = _currentPage;
                _dispatcher.Dispatch(() =>
                {
                    _pageCallback(page);
                }, _priority);

                // This also drops the items of the page just sent, so Done returns only items
                // added after the last full page.
                if (!_holdEntireDetails)
                {
                    _items.Clear();
                }
                _currentPage = null;
            }
        }

        internal IList<T> Done()
        {
            _doneCalled = true;
            // A null or empty page is not dispatched, so the callback never receives an empty
            // list.
            if (_pageCallback != null && _currentPage?.Any() == true)
            {
                var page = _currentPage;
                _dispatcher.Dispatch(() => 
                {
                    _pageCallback(page);
                }, _priority);
                _currentPage = null;
            }
            // Returns the live list, not a copy, so a later Dispose empties what the caller holds.
            return _items;
        }

        private void Clear()
        {
            // Pages already dispatched are separate lists, since _currentPage was reset after each
            // dispatch, so they are not emptied here.
            if (_currentPage?.Any() == true)
                _currentPage.Clear();
            if (_items?.Any() == true)
                _items.Clear();
        }
    }
}
