/*
 * Reorders a list on drop and then saves the new order. A listener on IDragDropListControl is
 * asked first and may cancel; the library's default drop then moves the items. The listener is
 * told afterwards, and the ids of the resulting collection are passed to SortingOrder.
 */
using System.Collections.Generic;
using System.Windows;
using GongSolutions.Wpf.DragDrop;
using Mapping.Serenity;
using Mapping.Util;

namespace Mapping.DragDropSortList
{
    public class ListControlDragDrop : DefaultDropHandler
    {

        public ListControlDragDrop(IDragDropListControl listControl, System.Type dropTargetAdornerType)
        {
            _listControl = listControl;
            _dropTargetAdornerType = dropTargetAdornerType;
        }

        public override void DragOver(IDropInfo dropInfo)
        {
            // Only data the base handler accepts is marked as Move and given the insert adorner.
            // Otherwise the effects are left untouched.
            if (CanAcceptData(dropInfo))
            {
                AcceptDragOver(dropInfo);
            }
        }

        public override void Drop(IDropInfo dropInfo)
        {
            // A listener that sets CancelDrop stops the move and the save.
            BeforeDropArgs arg = new BeforeDropArgs();
            _listControl.OnBeforeDrop(dropInfo, arg);
            if (arg.CancelDrop)
            {
                return;
            }
            base.Drop(dropInfo);
            _listControl.OnDropOccurred(dropInfo);

            listVieworder = new List<string>();
            // Every item in the target collection must be a DrawingAPI, because the foreach cast
            // fails on any other type.
            foreach(DrawingAPI drawing in dropInfo.TargetCollection)
            {
                listVieworder.Add(drawing.id);
            }
            SortingOrder.Instance.UpdateDrawingsOrders(listVieworder);
        }
        internal void AcceptDragOver(IDropInfo dropInfo)
        {
            dropInfo.Effects = DragDropEffects.Move;
            dropInfo.DropTargetAdorner = _dropTargetAdornerType;
        }

        private System.Type _dropTargetAdornerType;
        private IDragDropListControl _listControl;
        /// <summary>
        /// A new list is built on each drop.
        /// </summary>
        private List<string> listVieworder;
    }
}
