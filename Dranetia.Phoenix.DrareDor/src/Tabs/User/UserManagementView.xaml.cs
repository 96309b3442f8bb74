/*
 * Code-behind for the user management control, which only loads its XAML layout.
 */
using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Tabs.User
{
   public partial class UserManagementView : UserControl
    {
        public UserManagementView()
        {
            InitializeComponent();
        }
    }
}
