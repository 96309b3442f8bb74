using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Dranetia.Phoenix.ExportPlayer.DataTypes;
using Dranetia.Phoenix.ExportPlayer.Models;

namespace Dranetia.Phoenix.ExportPlayer.Controls.ExportPlayback
{
    /// <summary>
    /// The playlist's list of clips: a double click selects a clip, and a clip dragged out of the list can be
    /// dropped on a cell.
    /// </summary>
    class ExportPlaybackClipListView : ListView
    {
        private Point? _dragStart;

        /// <summary>Occurs when a clip is double-clicked.</summary>
        public event EventHandler<ClipSelectedEventArgs> ClipSelected;

        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            if (SelectedItem is ExportClipFileInfo clip)
            {
                ClipSelected?.Invoke(this, new ClipSelectedEventArgs(clip));
            }
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);
            _dragStart = e.GetPosition(this);
        }

        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            base.OnPreviewMouseMove(e);
            if (e.LeftButton != MouseButtonState.Pressed || _dragStart == null || !(SelectedItem is ExportClipModel clip))
            {
                return;
            }

            var moved = e.GetPosition(this) - _dragStart.Value;
            if (Math.Abs(moved.X) < SystemParameters.MinimumHorizontalDragDistance &&
                Math.Abs(moved.Y) < SystemParameters.MinimumVerticalDragDistance)
            {
                return;
            }

            // The cells accept the clip by its type (ExportCellViewModel.CellDropCommand).
            _dragStart = null;
            DragDrop.DoDragDrop(this, new DataObject(typeof(ExportClipModel), clip), DragDropEffects.Copy);
        }
    }
}
