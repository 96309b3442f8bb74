/*
 * Login window whose connect button copies the typed password into a read-only SecureString and
 * assigns it to LoginViewModel.Password.
 */
using VxMap.UI.ViewModels;
using System.Windows;

namespace VxMap.UI.Views
{
    /// <summary>
    /// Interaction logic for LoginView.xaml
    /// </summary>
    public partial class LoginView : Window
    {
        public LoginView(LoginViewModel viewModel)
        {
            // The DataContext is set before InitializeComponent, so the markup's bindings resolve
            // against the view model from the start.
            DataContext = viewModel;
            InitializeComponent();

            _connectButton.Click += _connectButton_Click;

            _password.Password = "";
        }

        private void _connectButton_Click(object sender, RoutedEventArgs e)
        {
            var pw = new System.Security.SecureString();
            string pwText = _password.Password;

            for (int i = 0; i < pwText.Length; ++i)
            {
                char c = pwText[i];
                pw.AppendChar(c);
            }
            // Making it read-only stops later code from appending to or changing the password.
            pw.MakeReadOnly();
            (DataContext as LoginViewModel).Password = pw;
        }
    }
}
