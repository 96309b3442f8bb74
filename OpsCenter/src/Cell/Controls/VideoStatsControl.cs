using System.Windows;
using System.Windows.Controls;

namespace Dranetia.Phoenix.UI.Cell.Controls
{
    /// <summary>
    /// Control used for VideoStats.
    /// </summary>
    /// <seealso cref="System.Windows.Controls.ContentControl" />
    public class VideoStatsControl : ContentControl
    {
        /// <summary>
        /// Initializes static members of the <see cref="VideoStatsControl"/> class.
        /// </summary>
        static VideoStatsControl()
        {
            // This makes the control pick up the theme style keyed to VideoStatsControl instead of
            // the plain ContentControl style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoStatsControl),
                                                     new FrameworkPropertyMetadata(typeof(VideoStatsControl)));
        }
    }
}
