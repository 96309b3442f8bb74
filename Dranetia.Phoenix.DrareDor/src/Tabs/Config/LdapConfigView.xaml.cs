/*
 * Code-behind for the LDAP configuration view; it only loads the XAML-defined component tree in
 * its constructor.
 */
using System.Windows;
using System.Windows.Controls;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.DrareDor.Resources;

namespace Dranetia.Phoenix.DrareDor.Tabs.Config
{
    /// <summary>
    /// Interaction logic for LdapConfigView.xaml
    /// </summary>
    public partial class LdapConfigView
    {
        public LdapConfigView()
        {
            InitializeComponent();
        }
    }
}
