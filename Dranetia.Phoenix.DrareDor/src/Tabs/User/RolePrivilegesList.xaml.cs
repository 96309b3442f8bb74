/*
 * Code-behind for a WPF user control; its constructor only loads the XAML.
 */
using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Tabs.User
{
    public partial class RolePrivilegesList : UserControl
    {
        public RolePrivilegesList()
        {
            InitializeComponent();
        }
    }
}
