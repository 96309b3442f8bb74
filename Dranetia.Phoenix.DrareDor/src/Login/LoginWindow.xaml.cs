using System.Windows;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Interfaces;

namespace Dranetia.Phoenix.DrareDor.Login
{
    /// <summary>
    /// Interaction logic for LoginWindow.xaml
    /// </summary>
    public partial class LoginWindow : ThemedWindow, ICloseable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LoginWindow"/> class.
        /// </summary>
        public LoginWindow()
        {
            InitializeComponent();
            Loaded += LoginWindow_Loaded;
        }

        private void LoginWindow_Loaded(object sender, RoutedEventArgs e)
        {
            if (AllowAutoLogin)
            {
                (DataContext as LoginWindowViewModel)?.HandleAutoLogin(passwordTextbox);
                // Static, so auto-login runs for the first login window in the process only, not
                // after a later logout.
                AllowAutoLogin = false;
            }
            // Focus is set after the auto-login attempt, on every load.
            passwordTextbox.Focus();
        }

        private static bool AllowAutoLogin = true;
    }
}
