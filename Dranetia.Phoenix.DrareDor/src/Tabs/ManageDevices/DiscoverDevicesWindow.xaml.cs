/*
 * Sets the discovery view model as the data context before loading the XAML, so bindings find it
 * when the layout is built.
 */
namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices
{
    using Common.Dialogs;

    public partial class DiscoverDevicesWindow : HighVisibilityDialog
    {
        public DiscoverDevicesWindow(DiscoverDevicesWindowViewModel viewModel)
        {
            this.DataContext = viewModel;

            this.InitializeComponent();
        }
    }
}
