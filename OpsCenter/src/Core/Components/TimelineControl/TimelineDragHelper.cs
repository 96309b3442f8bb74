using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Dranetia.Phoenix.Common.Extensions;

namespace Dranetia.Phoenix.UI.Core.Components.TimelineControl
{
    /// <summary>
    /// Drags the timeline under the knob: a left-button drag on the viewport scrolls the timeline,
    /// and the time that ends under the knob is sought on release. Otherwise it keeps the current
    /// time under the knob.
    /// </summary>
    public class TimelineDragHelper
    {
        private readonly TimelineScrollViewer _timelineScrollViewer;
        private Canvas _canvas;
        private bool _isLoaded;
        private bool _isDragging;
        private double _dragStartX;
        private double _dragStartOffset;

        public TimelineDragHelper(TimelineScrollViewer timelineScrollViewer)
        {
            _timelineScrollViewer = timelineScrollViewer;
        }

        internal void Initialize(Canvas canvas)
        {
            if (_canvas != null && _isLoaded)
            {
                Detach();
            }

            _canvas = canvas;
            if (_isLoaded)
            {
                Attach();
            }
        }

        internal void Loaded()
        {
            _isLoaded = true;
            Attach();
        }

        internal void Unloaded()
        {
            _isLoaded = false;
            Detach();
        }

        /// <summary>
        /// Places the knob and scrolls so that CurrentTime stands under it. While a drag is under
        /// way only an explicit request (force) moves the timeline.
        /// </summary>
        internal void SyncKnobToPosition(bool force)
        {
            if (_canvas == null || (_isDragging && !force))
            {
                return;
            }

            _timelineScrollViewer.PlaceKnob();
            var offset = _timelineScrollViewer.DateTimeToPixel(_timelineScrollViewer.CurrentTime) - _timelineScrollViewer.KnobCenter;
            _timelineScrollViewer.ScrollToHorizontalOffset(System.Math.Max(0, offset));
        }

        private void Attach()
        {
            if (_canvas == null)
            {
                return;
            }

            Detach();
            _canvas.MouseLeftButtonDown += OnMouseLeftButtonDown;
            _canvas.MouseMove += OnMouseMove;
            _canvas.MouseLeftButtonUp += OnMouseLeftButtonUp;
            _canvas.LostMouseCapture += OnLostMouseCapture;
        }

        private void Detach()
        {
            if (_canvas == null)
            {
                return;
            }

            _canvas.MouseLeftButtonDown -= OnMouseLeftButtonDown;
            _canvas.MouseMove -= OnMouseMove;
            _canvas.MouseLeftButtonUp -= OnMouseLeftButtonUp;
            _canvas.LostMouseCapture -= OnLostMouseCapture;
            _isDragging = false;
        }

        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _isDragging = _canvas.CaptureMouse();
            _dragStartX = e.GetPosition(_canvas).X;
            _dragStartOffset = _timelineScrollViewer.HorizontalOffset;
        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (_isDragging)
            {
                _timelineScrollViewer.ScrollToHorizontalOffset(_dragStartOffset - (e.GetPosition(_canvas).X - _dragStartX));
            }
        }

        private void OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!_isDragging)
            {
                return;
            }

            _canvas.ReleaseMouseCapture();
            var knobTime = _timelineScrollViewer.PixelToDateTime(_timelineScrollViewer.NonFrozenColumnsViewportHorizontalOffset + _timelineScrollViewer.KnobCenter);
            _timelineScrollViewer.PlaybackManager?.Seek(knobTime).RunAsync();
        }

        private void OnLostMouseCapture(object sender, MouseEventArgs e)
        {
            _isDragging = false;
        }
    }
}
