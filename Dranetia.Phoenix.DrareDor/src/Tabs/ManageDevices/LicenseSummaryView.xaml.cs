/*
 * Partial view with no base type named here; its constructor only loads the XAML layout.
 */
namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for LicenseSummaryView.xaml
    /// </summary>
    public partial class LicenseSummaryView
    {
        public LicenseSummaryView()
        {
            this.InitializeComponent();
        }
    }
}
