using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.Common.Extensions.CollectionExtensions
{
    public static class ListExtensions
    {
        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            if (items == null)
            {
                return;
            }
            if (collection is List<T> list)
            {
                list.AddRange(items);
                return;
            }
            foreach (T item in items.ToList())
            {
                collection.Add(item);
            }
        }

        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (T item in source.ToList())
            {
                action(item);
            }
        }

        /// <summary>Runs the async action for one item after the other.</summary>
        public static async Task ForEachAsync<T>(this IEnumerable<T> source, Func<T, Task> action)
        {
            foreach (T item in source.ToList())
            {
                await action(item);
            }
        }

        public static void ForEachAsync<T>(this IEnumerable<T> source, Action<T> action) => source.ForEach(action);

        /// <summary>Runs the async action for all items at once.</summary>
        public static Task ParallelForEachAsync<T>(this IEnumerable<T> source, Func<T, Task> action) => Task.WhenAll(source.Select(action).ToList());

        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> source) => new ObservableCollection<T>(source ?? Enumerable.Empty<T>());

        /// <summary>Inserts the item at the front.</summary>
        public static void AddHead<T>(this IList<T> list, T item) => list.Insert(0, item);

        /// <summary>A new list with the same items.</summary>
        public static List<T> Copy<T>(this IEnumerable<T> source) => source.ToList();

        /// <summary>Removes every item that matches; the number removed.</summary>
        public static int RemoveAll<T>(this ICollection<T> collection, Func<T, bool> match)
        {
            List<T> doomed = collection.Where(match).ToList();
            foreach (T item in doomed)
            {
                collection.Remove(item);
            }
            return doomed.Count;
        }

        public static IEnumerable<T> WhereNotNull<T>(this IEnumerable<T> source) where T : class => source.Where(item => item != null);

        public static bool IsValidIndex<T>(this ICollection<T> collection, int index) => index >= 0 && index < collection.Count;

        public static string ToDelimitedString(this IEnumerable<string> source, string delimiter = ", ") => string.Join(delimiter, source);

        public static bool Any(this System.Collections.IEnumerable source, Func<object, bool> predicate) => source.Cast<object>().Any(predicate);
        /// <summary>
        /// The check state of a parent over its items: true when every item is selected, false when none is (or there
        /// are no items), null when some are.
        /// </summary>
        public static bool? GetSelectionState<T>(this IEnumerable<T> items, System.Func<T, bool> isSelected)
        {
            bool any = false, all = true;
            foreach (var item in items)
            {
                if (isSelected(item))
                {
                    any = true;
                }
                else
                {
                    all = false;
                }
            }

            return any && all ? true : any ? (bool?)null : false;
        }

        /// <summary>Runs the action on every item, at most maxDegree at a time.</summary>
        public static async Task ParallelForEachAsync<T>(this IEnumerable<T> source, Func<T, Task> action, int maxDegree)
        {
            using (var gate = new System.Threading.SemaphoreSlim(Math.Max(1, maxDegree)))
            {
                await Task.WhenAll(source.Select(async item =>
                {
                    await gate.WaitAsync();
                    try
                    {
                        await action(item);
                    }
                    finally
                    {
                        gate.Release();
                    }
                }).ToList());
            }
        }

        /// <summary>The first item of type T that matches, in an untyped collection (a collection view).</summary>
        public static T FirstOrDefault<T>(this System.Collections.IEnumerable source, Func<T, bool> predicate) => source.OfType<T>().FirstOrDefault(predicate);
    }
}
