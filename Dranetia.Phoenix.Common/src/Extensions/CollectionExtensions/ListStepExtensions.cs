using System.Collections.Generic;

namespace Dranetia.Phoenix.Common.Extensions.CollectionExtensions
{
    public static class ListStepExtensions
    {
        /// <summary>
        /// The item after <paramref name="current"/> in the list: the first item when current is not in it, the
        /// last when current is the last. E.g. the speeds {2, 4, 8}: 1 gives 2, 2 gives 4, 8 gives 8.
        /// </summary>
        public static T Next<T>(this IList<T> list, T current)
        {
            var index = list.IndexOf(current);
            return list[index < 0 ? 0 : System.Math.Min(index + 1, list.Count - 1)];
        }
    }
}
