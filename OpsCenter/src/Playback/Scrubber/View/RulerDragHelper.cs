using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Dranetia.Phoenix.UI.Playback.Scrubber.ViewModel;

namespace Dranetia.Phoenix.UI.Playback.Scrubber.View
{
    /// <summary>
    /// Drags the scrubber's ruler: while the mouse is held on the element the range scrolls with it (the knob stays
    /// put), the view model is told it is being dragged, and each move pushes the knob's time as the seek position.
    /// </summary>
    public class RulerDragHelper : ScrubberHelper
    {
        private readonly FrameworkElement _element;
        private Point? _dragStart;
        private double _startOffset;

        public RulerDragHelper(PlaybackScrubberBase playbackScrubber, FrameworkElement element) : base(playbackScrubber)
        {
            _element = element;
            _element.PreviewMouseLeftButtonDown += OnMouseDown;
            _element.PreviewMouseMove += OnMouseMove;
            _element.PreviewMouseLeftButtonUp += OnMouseUp;
        }

        private PlaybackScrubberV2ViewModel ScrubberViewModel => ViewModel as PlaybackScrubberV2ViewModel;

        private void OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            _dragStart = e.GetPosition(PlaybackScrubber);
            _startOffset = PlaybackScrubber.scroller.HorizontalOffset;
        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (_dragStart == null || e.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }

            var delta = e.GetPosition(PlaybackScrubber).X - _dragStart.Value.X;
            if (ScrubberViewModel != null && !ScrubberViewModel.IsDragging)
            {
                if (Math.Abs(delta) < SystemParameters.MinimumHorizontalDragDistance)
                {
                    return;
                }

                ScrubberViewModel.IsDragging = true;
                _element.CaptureMouse();
            }

            Scroll(_startOffset - delta);
            PlaybackScrubber.PushSeekPosition();
        }

        private void OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            _dragStart = null;
            if (ScrubberViewModel != null && ScrubberViewModel.IsDragging)
            {
                _element.ReleaseMouseCapture();
                // The release seeks at once (not through the throttled drag stream).
                ScrubberViewModel.IsDragging = false;
                PlaybackScrubber.PushSeekPosition();
                e.Handled = true;
            }
        }

        /// <summary>Scrolls the scrubber's content to the offset.</summary>
        public void Scroll(double offset) => PlaybackScrubber.scroller?.ScrollToHorizontalOffset(Math.Max(offset, 0));

        /// <summary>Places the knob's left edge at left (from the left of the view) and top.</summary>
        public void UpdateKnobLeft(double left, double top)
        {
            if (PlaybackScrubber.knob == null)
            {
                return;
            }

            Canvas.SetLeft(PlaybackScrubber.knob, left);
            Canvas.SetTop(PlaybackScrubber.knob, top);
        }
    }
}
