using System.Linq;
using System.Windows;
using System.Windows.Input;
using Dranetia.Phoenix.UI.Playback.Scrubber.ViewModel;

namespace Dranetia.Phoenix.UI.Playback.Scrubber.View
{
    /// <summary>
    /// Zooms the scrubber with the mouse wheel: one notch moves the scope to the next smaller (in) or larger (out)
    /// of the view model's scopes.
    /// </summary>
    public class ZoomHelper : ScrubberHelper
    {
        public ZoomHelper(PlaybackScrubberBase playbackScrubber, FrameworkElement element) : base(playbackScrubber)
        {
            element.MouseWheel += OnMouseWheel;
        }

        private void OnMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var viewModel = ViewModel as PlaybackScrubberV2ViewModel;
            if (viewModel == null || viewModel.IgnoreMouse)
            {
                return;
            }

            var scope = e.Delta > 0
                ? viewModel.Scopes.LastOrDefault(s => s.Value < viewModel.ScopeInMinutes)
                : viewModel.Scopes.FirstOrDefault(s => s.Value > viewModel.ScopeInMinutes);
            if (scope != null)
            {
                viewModel.ScopeInMinutes = scope.Value;
            }

            e.Handled = true;
        }
    }
}
