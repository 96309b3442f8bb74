/*
 * Summary window that implements ICloseable, so it can be the parameter that its view model's OK
 * command closes.
 */
namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices
{
    using Common.Components;
    using Common.Interfaces;

    public partial class DiscoverSummaryWindow : ThemedWindow, ICloseable
    {
        public DiscoverSummaryWindow(DiscoverSummaryWindowViewModel discoverSummaryViewModel)
        {
            this.DataContext = discoverSummaryViewModel;
            this.InitializeComponent();
        }
    
    }
}
