/*
 * Modal window that shows one error message; the OK button just closes it, so a caller blocked in
 * ShowDialog continues.
 */
using System.Windows;

namespace SUPCheck
{
    /// <summary>
    /// Interaction logic for ErrorDialog.xaml
    /// </summary>
    public partial class ErrorDialog : Window
    {
        public ErrorDialog(string errorMessage)
        {
            InitializeComponent();
            errorMsgText.Text = errorMessage;
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
