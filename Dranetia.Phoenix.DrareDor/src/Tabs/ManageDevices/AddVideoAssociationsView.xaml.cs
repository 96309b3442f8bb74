/*
 * Code-behind for a large high-visibility dialog; its constructor only loads the XAML layout via
 * InitializeComponent.
 */
using Dranetia.Phoenix.Common.Dialogs;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices
{
    /// <summary>
    /// Interaction logic for AddVideoAssociationsView.xaml
    /// </summary>
    public partial class AddVideoAssociationsView : LargeHighVisibilityDialog
    {
        public AddVideoAssociationsView()
        {
            InitializeComponent();
        }
    }
}
