using System.Windows;
using System.Windows.Controls;

namespace Dranetia.Phoenix.Common.Components
{
    /// <summary>
    /// Base of the spinner that a video cell shows while its stream loads: a progress bar that runs while it is visible.
    /// </summary>
    public class CellLoadingSpinnerBase : ProgressBar
    {
        public CellLoadingSpinnerBase()
        {
            IsIndeterminate = true;
            IsHitTestVisible = false;
            HorizontalAlignment = HorizontalAlignment.Center;
            VerticalAlignment = VerticalAlignment.Center;
            Width = 64;
            Height = 8;
        }
    }
}
