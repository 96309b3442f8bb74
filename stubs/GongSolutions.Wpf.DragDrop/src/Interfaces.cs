// Stand-in for gong-wpf-dragdrop's contracts: what a drag carries (IDragInfo), where it would land (IDropInfo),
// and the drop target a handler implements.
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace GongSolutions.Wpf.DragDrop
{
    [Flags]
    public enum RelativeInsertPosition
    {
        BeforeTargetItem = 0,
        AfterTargetItem = 1,
        TargetItemCenter = 2
    }

    public interface IDragInfo
    {
        /// <summary>What the drag carries; a handler's StartDrag sets it.</summary>
        object Data { get; set; }

        DragDropEffects Effects { get; set; }

        object SourceItem { get; }

        IEnumerable SourceItems { get; }

        IEnumerable SourceCollection { get; }

        UIElement VisualSource { get; }
    }

    public interface IDropInfo
    {
        /// <summary>The dragged data: the drag's own data, or the IDataObject of a drag from elsewhere.</summary>
        object Data { get; }

        IDragInfo DragInfo { get; }

        object TargetItem { get; }

        IEnumerable TargetCollection { get; }

        int InsertIndex { get; }

        RelativeInsertPosition InsertPosition { get; }

        UIElement VisualTarget { get; }

        UIElement VisualTargetItem { get; }

        Orientation VisualTargetOrientation { get; }

        /// <summary>The mouse position in the drop target.</summary>
        Point DropPosition { get; }

        /// <summary>The adorner type to show over the target, e.g. one of <see cref="DropTargetAdorners"/>.</summary>
        Type DropTargetAdorner { get; set; }

        DragDropEffects Effects { get; set; }
    }

    public interface IDropTarget
    {
        void DragOver(IDropInfo dropInfo);

        void Drop(IDropInfo dropInfo);
    }
}
