/*
 * Code-behind for a user view; when its menu closes, the menu toggle button is unchecked so the
 * button's state matches the closed menu.
 */
using System.Windows.Controls;
using System.Windows;

namespace Dranetia.Phoenix.UI.Prime.User
{
    /// <summary>
    /// Interaction logic for UserView.xaml
    /// </summary>
    public partial class UserView : UserControl
    {
        public UserView()
        {
            InitializeComponent();
        }

        private void UserMenuClosed(object sender, RoutedEventArgs e)
        {
            userMenuButton.IsChecked = false;
        }
    }
}
