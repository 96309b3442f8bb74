/*
 * Drives a dialog that shows an export's password and closes through either of two buttons.
 * ShowDialog stores the password, the export name and two optional callbacks, then sets
 * IsDisplayed. Each command awaits its callback if one was given and then calls CloseDialog, which
 * clears IsDisplayed. The copy command first puts the password on the clipboard.
 */
using System.Threading.Tasks;
using System.Windows;
using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.UI.ViewModel;

namespace Dranetia.Phoenix.UI.Exports
{
    public class ExportPasswordDialogViewModel : SeViewModelBase
    {
        /// <summary>
        /// Set to true on the copy path and to false on the OK path.
        /// </summary>
        private bool _dialogResult;
        private bool _closeDialogRequest;

        private bool _isDisplayed;
        private string _password;
        private string _exportName;

        #region Constructor

        public ExportPasswordDialogViewModel()
        {
            // Each command wraps an async method, so the dialog closes only after the callback's
            // task completes.
            this.CopyToClipboardCommand = new RelayCommand(async () => await this.ExecuteCopyToClipboardCommand());
            this.OkCommand = new RelayCommand(async () => await this.ExecuteOkCommand());
        }
        #endregion

        #region Properties
        
        public bool IsDisplayed
        {
            get { return this._isDisplayed; }
            set { Set(ref this._isDisplayed, value); }
        }

        public string Password
        {
            get { return this._password; }
            set { this.Set(ref this._password, value); }
        }

        public string ExportName
        {
            get { return this._exportName; }
            set { this.Set(ref this._exportName, value); }
        }
        #endregion

        #region Commands

        public RelayCommand CopyToClipboardCommand { get; private set; }

        public RelayCommand OkCommand { get; private set; }

        public System.Func<Task> CopyToClipboardAction { get; private set; }

        public System.Func<Task> OkAction { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Method called when the ok button is pressed
        /// </summary>
        /// <returns></returns>
        private async Task ExecuteOkCommand()
        {
            this._dialogResult = false;
            if (this.OkAction != null)
            {
                await this.OkAction();
            }

            this.CloseDialog();
        }

        /// <summary>
        /// Method called when the copy to clipboard button is pressed
        /// </summary>
        /// <returns></returns>
        private async Task ExecuteCopyToClipboardCommand()
        {
            this._dialogResult = true;
            // The password goes on the clipboard before the callback runs, so the callback can
            // count on it being there.
            Clipboard.SetDataObject(this.Password);
            if (this.CopyToClipboardAction != null)
            {
                await this.CopyToClipboardAction();
            }

            this.CloseDialog();
        }

        /// <summary>
        /// closes the dialog in this view model and sets necessary properties
        /// </summary>
        private void CloseDialog()
        {
            this._closeDialogRequest = true;
            // This only hides the dialog. Password, ExportName and the callbacks stay set until
            // the next ShowDialog overwrites them.
            this.IsDisplayed = false;
        }

        public void ShowDialog(string password, string exportName,
            System.Func<Task> copyToClipboardAction,
            System.Func<Task> okAction)
        {
            this.Password = password;
            this.ExportName = exportName;
            this.CopyToClipboardAction = copyToClipboardAction;
            this.OkAction = okAction;
            // Set last, so every value the dialog shows is in place before it appears.
            this.IsDisplayed = true;
        }

        #endregion
    }
}
