/*
 * Code-behind for a user control whose content comes entirely from its XAML, loaded by
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Components.Dialogs
{
    /// <summary>
    /// Interaction logic for FilterDeviceViewHighVisibility.xaml
    /// </summary>
    public partial class FilterDeviceViewHighVisibility : UserControl
    {
        public FilterDeviceViewHighVisibility()
        {
            InitializeComponent();
        }
    }
}
