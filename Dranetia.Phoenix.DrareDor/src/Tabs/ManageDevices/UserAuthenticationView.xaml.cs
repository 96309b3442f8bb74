/*
 * User control whose constructor only loads its XAML layout and adds no logic.
 */
namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices
{
    using System.Windows.Controls;

    public partial class UserAuthenticationView : UserControl
    {
        public UserAuthenticationView()
        {
            this.InitializeComponent();
        }
    }
}
