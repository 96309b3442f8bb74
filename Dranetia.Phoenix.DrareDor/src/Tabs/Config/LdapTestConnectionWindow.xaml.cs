/*
 * Code-behind for the LDAP connection test dialog; the constructor only builds the XAML-defined
 * layout through InitializeComponent.
 */
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Services;

namespace Dranetia.Phoenix.DrareDor.Tabs.Config
{
    /// <summary>
    /// Interaction logic for LdapTestConnectionWindow.xaml
    /// </summary>
    public partial class LdapTestConnectionWindow : HighVisibilityDialog
    {
        public LdapTestConnectionWindow()
        {
            InitializeComponent();
        }
    }
}
