// Stand-in for gong-wpf-dragdrop's DefaultDragHandler and DefaultDropHandler: a drag carries the selected items,
// and a drop moves or copies them into the target list at the insert index.
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace GongSolutions.Wpf.DragDrop
{
    public class DefaultDragHandler
    {
        /// <summary>Carries the one item, or the list of selected items, and allows copy and move.</summary>
        public virtual void StartDrag(IDragInfo dragInfo)
        {
            var items = dragInfo.SourceItems.Cast<object>().ToList();
            dragInfo.Data = items.Count == 1 ? items[0] : items.Count > 1 ? items : null;
            dragInfo.Effects = dragInfo.Data != null ? DragDropEffects.Copy | DragDropEffects.Move : DragDropEffects.None;
        }

        public virtual void Dropped(IDropInfo dropInfo)
        {
        }

        public virtual void DragCancelled()
        {
        }
    }

    public class DefaultDropHandler : IDropTarget
    {
        /// <summary>
        /// True when the drag started in this library and each dragged item can go into the target list:
        /// a list that can grow, whose element type takes the items, and not a list of the dragged items' own children.
        /// </summary>
        public static bool CanAcceptData(IDropInfo dropInfo)
        {
            if (dropInfo?.DragInfo == null || !(dropInfo.TargetCollection is IList list) || list.IsReadOnly || list.IsFixedSize)
                return false;
            if (dropInfo.DragInfo.SourceCollection == dropInfo.TargetCollection)
                return true;
            var elementType = list.GetType().GetInterfaces()
                .Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IList<>))
                .Select(i => i.GetGenericArguments()[0]).FirstOrDefault() ?? typeof(object);
            return ExtractData(dropInfo.Data).All(item => elementType.IsInstanceOfType(item));
        }

        /// <summary>The dragged items: the elements of a dragged list, or the one dragged object.</summary>
        public static List<object> ExtractData(object data) =>
            data is IEnumerable enumerable && !(data is string) ? enumerable.Cast<object>().ToList() : new List<object> { data };

        public virtual void DragOver(IDropInfo dropInfo)
        {
            if (CanAcceptData(dropInfo))
            {
                dropInfo.Effects = DragDropEffects.Move;
                dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;
            }
        }

        /// <summary>
        /// Inserts the dragged items at the insert index; a move within one list first takes them out. A target list that
        /// tells no one of its changes is shown afresh, so the control shows the new order and the next drop's index.
        /// </summary>
        public virtual void Drop(IDropInfo dropInfo)
        {
            if (!CanAcceptData(dropInfo))
                return;
            var target = (IList)dropInfo.TargetCollection;
            var items = ExtractData(dropInfo.Data);
            var index = dropInfo.InsertIndex;
            if (dropInfo.DragInfo.SourceCollection == dropInfo.TargetCollection)
            {
                foreach (var item in items)
                {
                    var at = target.IndexOf(item);
                    if (at < 0)
                        continue;
                    if (at < index)
                        index--;
                    target.RemoveAt(at);
                }
            }
            foreach (var item in items)
                target.Insert(index++, item);
            if (!(target is INotifyCollectionChanged))
                (dropInfo.VisualTarget as ItemsControl)?.Items.Refresh();
        }
    }
}
