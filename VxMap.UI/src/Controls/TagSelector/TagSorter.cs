/*
 * Orders tags by comparing their names with NaturalCompare; an object that doesn't implement
 * ISortableTag is compared with a null name.
 */
using Dranetia.Phoenix.Common.Extensions;
using System.Collections;


namespace VxMap.UI.Controls.TagSelector
{
    public interface ISortableTag
    {
        string Name { get; }
    }

    public class TagSorter : IComparer
    {
        public int Compare(object x, object y)
        {
            var t1 = x as ISortableTag;
            var t2 = y as ISortableTag;

            return (t1?.Name).NaturalCompare(t2?.Name);
        }
    }
}
