using System.Windows;
using System.Windows.Controls;
using Dranetia.Phoenix.UI.Tab.Investigation;

namespace Dranetia.Phoenix.UI.Core.Components.TimelineControl
{
    /// <summary>
    /// Draws the export clip being edited, and its last saved range, over the timeline.
    /// </summary>
    public class TimelineExportHelper
    {
        private readonly TimelineScrollViewer _timelineScrollViewer;
        private Canvas _canvas;
        private ExportClipEditAdornerControl _savedAdorner;
        private ExportClipEditAdornerControl _editAdorner;
        private ExportClipEditInfo _exportClipEdit;

        public TimelineExportHelper(TimelineScrollViewer timelineScrollViewer)
        {
            _timelineScrollViewer = timelineScrollViewer;
        }

        internal void Initialize(Canvas canvas, ExportClipEditAdornerControl savedAdorner, ExportClipEditAdornerControl editAdorner)
        {
            _canvas = canvas;
            _savedAdorner = savedAdorner;
            _editAdorner = editAdorner;
            DrawAdorners();
        }

        public ExportClipEditInfo ExportClipEdit
        {
            get { return _exportClipEdit; }
            set
            {
                _exportClipEdit = value;
                DrawAdorners();
            }
        }

        /// <summary>
        /// The one-pixel widening on each side keeps the clip edges inside the drawn adorner; the
        /// saved range is shown only when the edit has one.
        /// </summary>
        private void DrawAdorners()
        {
            if (_canvas == null || _editAdorner == null || _savedAdorner == null)
            {
                return;
            }

            _savedAdorner.Visibility = Visibility.Hidden;
            var edit = _exportClipEdit;
            if (edit == null)
            {
                _editAdorner.Visibility = Visibility.Hidden;
                return;
            }

            _editAdorner.DrawAdorner(edit.ExportClipControl, _canvas,
                _timelineScrollViewer.DateTimeToPixel(edit.Start) - 1, _timelineScrollViewer.DateTimeToPixel(edit.End) + 1, edit.EditType);
            if (edit.SavedStart.HasValue && edit.SavedEnd.HasValue)
            {
                _savedAdorner.DrawAdorner(edit.ExportClipControl, _canvas,
                    _timelineScrollViewer.DateTimeToPixel(edit.SavedStart.Value) - 1, _timelineScrollViewer.DateTimeToPixel(edit.SavedEnd.Value) + 1);
            }
        }
    }
}
