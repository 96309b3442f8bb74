using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Dranetia.Phoenix.UI.Tab.Investigation;

namespace Dranetia.Phoenix.UI.Core.Components.TimelineControl
{
    /// <summary>
    /// The frame drawn over the timeline around an export clip while its range is edited (and around its
    /// saved range): DrawAdorner places it on the edit canvas between two pixel positions and shows it.
    /// </summary>
    public class ExportClipEditAdornerControl : Border
    {
        public ExportClipEditAdornerControl()
        {
            BorderBrush = Brushes.Gold;
            BorderThickness = new Thickness(1);
            IsHitTestVisible = false;
        }

        /// <summary>The clip whose range is shown.</summary>
        public FrameworkElement ExportClipControl { get; private set; }

        /// <summary>The edge being moved (or the whole clip); the saved range has none.</summary>
        public ExportClipEditType? EditType { get; private set; }

        public void DrawAdorner(FrameworkElement exportClipControl, Canvas canvas, double left, double right,
            ExportClipEditType? editType = null)
        {
            ExportClipControl = exportClipControl;
            EditType = editType;
            // The edge being edited is drawn thicker than the others.
            BorderThickness = new Thickness(editType == ExportClipEditType.START || editType == ExportClipEditType.MOVE ? 3 : 1, 1,
                editType == ExportClipEditType.END || editType == ExportClipEditType.MOVE ? 3 : 1, 1);
            Canvas.SetLeft(this, left);
            Canvas.SetTop(this, 0);
            Width = System.Math.Max(0, right - left);
            Height = canvas.ActualHeight;
            Visibility = Visibility.Visible;
        }
    }
}
