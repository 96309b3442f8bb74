// Stand-in for gong-wpf-dragdrop's DragInfo and DropInfo: the drag's source items, and the item, index and
// position under the mouse in the target ItemsControl.
using System;
using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using GongSolutions.Wpf.DragDrop.Utilities;

namespace GongSolutions.Wpf.DragDrop
{
    public class DragInfo : IDragInfo
    {
        /// <summary>Reads the item under <paramref name="position"/> and the selected items of the source ItemsControl.</summary>
        public DragInfo(UIElement visualSource, Point position)
        {
            VisualSource = visualSource;
            var itemsControl = visualSource as ItemsControl;
            var container = (visualSource.InputHitTest(position) as DependencyObject)?.GetItemContainer(itemsControl);
            SourceItem = container == null ? (visualSource as FrameworkElement)?.DataContext
                : itemsControl?.ItemContainerGenerator.ItemFromContainer(container);
            SourceCollection = itemsControl?.ItemsSource ?? itemsControl?.Items;
            var selected = (itemsControl as ListBox)?.SelectedItems ?? (itemsControl as MultiSelector)?.SelectedItems;
            SourceItems = selected != null && selected.Contains(SourceItem) ? selected.Cast<object>().ToList()
                : SourceItem == null ? Enumerable.Empty<object>() : new[] { SourceItem };
        }

        public object Data { get; set; }

        public DragDropEffects Effects { get; set; }

        public object SourceItem { get; }

        public IEnumerable SourceItems { get; }

        public IEnumerable SourceCollection { get; }

        public UIElement VisualSource { get; }
    }

    public class DropInfo : IDropInfo
    {
        public DropInfo(object sender, DragEventArgs e, IDragInfo dragInfo)
        {
            DragInfo = dragInfo;
            VisualTarget = sender as UIElement;
            Data = dragInfo != null && e.Data.GetDataPresent(DragDrop.DataFormat) ? dragInfo.Data : e.Data;
            if (VisualTarget != null)
                DropPosition = e.GetPosition(VisualTarget);
            var itemsControl = sender as ItemsControl;
            if (itemsControl == null || VisualTarget == null)
                return;
            TargetCollection = itemsControl.ItemsSource ?? itemsControl.Items;
            VisualTargetOrientation = itemsControl.GetItemsOrientation();
            var position = e.GetPosition(VisualTarget);
            var container = (VisualTarget.InputHitTest(position) as DependencyObject)?.GetItemContainer(itemsControl);
            if (container == null)
            {
                InsertIndex = itemsControl.Items.Count;
                InsertPosition = RelativeInsertPosition.AfterTargetItem;
                return;
            }
            VisualTargetItem = container;
            TargetItem = itemsControl.ItemContainerGenerator.ItemFromContainer(container);
            InsertIndex = itemsControl.ItemContainerGenerator.IndexFromContainer(container);
            var inItem = e.GetPosition(container);
            var size = container.RenderSize;
            var along = VisualTargetOrientation == Orientation.Vertical ? inItem.Y / size.Height : inItem.X / size.Width;
            InsertPosition = along > 0.5 ? RelativeInsertPosition.AfterTargetItem : RelativeInsertPosition.BeforeTargetItem;
            if (along > 0.25 && along < 0.75)
                InsertPosition |= RelativeInsertPosition.TargetItemCenter;
            if ((InsertPosition & RelativeInsertPosition.AfterTargetItem) != 0)
                InsertIndex++;
        }

        public object Data { get; }

        public IDragInfo DragInfo { get; }

        public object TargetItem { get; }

        public IEnumerable TargetCollection { get; }

        public int InsertIndex { get; }

        public RelativeInsertPosition InsertPosition { get; }

        public UIElement VisualTarget { get; }

        public UIElement VisualTargetItem { get; }

        public Orientation VisualTargetOrientation { get; }

        public Point DropPosition { get; }

        public Type DropTargetAdorner { get; set; }

        public DragDropEffects Effects { get; set; }
    }
}
