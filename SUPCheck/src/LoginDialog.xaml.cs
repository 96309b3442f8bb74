/*
 * Login window. The view model is set as DataContext before InitializeComponent so its bindings
 * resolve on first load; creation is logged, and a left-button press anywhere drags the window.
 */
using System.Windows;
using System.Windows.Input;
using Shared;

namespace SUPCheck
{
    /// <summary>
    /// Interaction logic for LoginDialog.xaml
    /// </summary>
    public partial class LoginDialog : Window
    {
        private readonly Logger _logger;

        public LoginDialog(LoginDialogViewModel viewModel, Logger logger)
        {
            _logger = logger;
            DataContext = viewModel;
            InitializeComponent();
            _logger.Log("Showing dialog");
        }
        private void LoginDialog_OnMouseLeftButtonDown (object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }
    }
}
