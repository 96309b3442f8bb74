/*
 * Dialog code-behind that only loads its XAML; unlike the discovery dialog, it sets no data
 * context here.
 */
namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices
{
    using Common.Dialogs;
    using Common.Extensions;

    /// <summary>
    /// Interaction logic for EnableDataSourcesWindow.xaml
    /// </summary>
    public partial class EnableDataSourcesWindow : HighVisibilityDialog
    {
        public EnableDataSourcesWindow()
        {
            this.InitializeComponent();
        }
    }
}
