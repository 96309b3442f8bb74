/*
 * Modal two-button confirmation window bound to a MessageBoxDialogViewModel. The exit button ends
 * ShowDialog with true and the cancel button with false, which LoginDialogViewModel.Cancel reads
 * as the user's choice; a left-button press drags the window.
 */
using System.Windows;
using System.Windows.Input;

namespace SUPCheck
{
    /// <summary>
    /// Interaction logic for MessageBoxDialog.xaml
    /// </summary>
    public partial class MessageBoxDialog : Window
    {
        public MessageBoxDialog(MessageBoxDialogViewModel viewModel)
        {
            DataContext = viewModel;
            InitializeComponent();
        }
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            
            Dispatcher.Invoke(() =>
            {
                Close();
            });
        }

        private void ExitButton_OnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;

            Dispatcher.Invoke(() =>
            {
                Close();
            });
        }

        private void MessageBoxDialog_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }
    }
}
