using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.Common.Extensions.CollectionExtensions
{
    public static class TupleListExtensions
    {
        /// <summary>Runs the action on each pair in turn, waiting for each before the next.</summary>
        public static async Task ForEachAsync<T1, T2>(this IEnumerable<Tuple<T1, T2>> source, Func<T1, T2, Task> action)
        {
            foreach (var item in source)
            {
                await action(item.Item1, item.Item2);
            }
        }
    }
}
