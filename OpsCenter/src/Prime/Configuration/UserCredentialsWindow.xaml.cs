/*
 * Dialog window that, while closing, copies the view model's DialogResult onto itself, so the
 * caller that opened it sees the outcome the view model decided.
 */
using System.ComponentModel;
using System.Windows.Controls;
using Dranetia.Phoenix.Common.Dialogs;

namespace Dranetia.Phoenix.UI.Prime.Configuration
{
    /// <summary>
    /// Interaction logic for UserCredentialsWindow.xaml
    /// </summary>
    public partial class UserCredentialsWindow : HighVisibilityDialog
    {
        public UserCredentialsWindow()
        {
            InitializeComponent();
        }

        private UserCredentialsWindowViewModel ViewModel => DataContext as UserCredentialsWindowViewModel;
        protected override void OnClosing(CancelEventArgs e)
        {
            if (ViewModel != null)
            {
                try
                {
                    // WPF throws InvalidOperationException here when the window was not opened
                    // with ShowDialog. The exception is ignored so that closing continues.
                    DialogResult = ViewModel.DialogResult;
                }
                catch (System.InvalidOperationException)
                {
                }
            }            
            base.OnClosing(e);
        }
    }
}
