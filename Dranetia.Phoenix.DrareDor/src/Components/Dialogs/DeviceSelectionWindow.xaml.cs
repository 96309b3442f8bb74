/*
 * Code-behind for the device selection dialog, a high-visibility dialog whose constructor only
 * loads its XAML layout.
 */
using Dranetia.Phoenix.Common.Dialogs;
using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Components.Dialogs
{
    /// <summary>
    /// Interaction logic for DeviceSelectionWindow.xaml
    /// </summary>
    public partial class DeviceSelectionWindow : HighVisibilityDialog
    {
        public DeviceSelectionWindow()
        {
            InitializeComponent();
        }
    }
}
