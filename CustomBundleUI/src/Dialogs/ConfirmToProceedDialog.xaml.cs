/*
 * Shows a confirmation window and records in Proceed which button closed it; callers read Proceed
 * after the window closes. Proceed starts false, so closing the window any other way counts as a
 * cancel. The view model only carries a title, two message lines and two button captions. Its
 * second line defaults to empty and its captions to "Cancel" and "Exit".
 */
using System.Windows;
using System.Windows.Controls;

namespace CustomBundleUI.Dialogs {

    public class MessageBoxDialogViewModel {
        public MessageBoxDialogViewModel(string dialogTitle, string firstLine, string secondLine = "", string cancelButtonText = "Cancel", string exitButtonText = "Exit") {

            Title = dialogTitle;
            FirstLine = firstLine;
            SecondLine = secondLine;
            CancelButtonText = cancelButtonText;
            ExitButtonText = exitButtonText;
        }

        public string Title { get; }

        public string FirstLine { get; }

        public string SecondLine { get; }

        public string CancelButtonText { get; }

        public string ExitButtonText { get; }

    }

    public partial class ConfirmToProceedDialog : Window {

        public ConfirmToProceedDialog() {

            // Set before InitializeComponent so the flag is already false if the window closes
            // without either button being pressed.
            this.Proceed = false;
            this.InitializeComponent();
        }

        /// <summary>
        /// HeaderText and MessageText read and write named text elements, so they work only after
        /// InitializeComponent has run.
        /// </summary>
        public string HeaderText {
            get => Header.Text;
            set => Header.Text = value;
        }

        public string MessageText {
            get => Message.Text;
            set => Message.Text = value;
        }

        public bool Proceed { get; set; }

        private void CancelButton_Click(object sender, RoutedEventArgs e) {
            this.Proceed = false;
            this.Close();
        }

        private void ProceedButton_Click(object sender, RoutedEventArgs e) {
            this.Proceed = true;
            this.Close();
        }


        private void Window_Loaded(object sender, RoutedEventArgs e) {

            // Focus starts on Cancel, so a key press that activates the focused button declines
            // rather than proceeds.
            CancelButton.Focus();
        }
    }
}
