using System.Windows.Controls;

namespace Dranetia.Phoenix.Common.Components
{
    /// <summary>
    /// The busy indicator that views show while they load; its look is the style in ProgressSpinnerTheme.xaml,
    /// which the views merge.
    /// </summary>
    public class ProgressSpinner : Control
    {
    }
}
