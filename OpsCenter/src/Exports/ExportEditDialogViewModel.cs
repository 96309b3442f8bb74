using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.UI.ViewModel;

namespace Dranetia.Phoenix.UI.Exports
{
    public class ExportEditDialogViewModel : SeViewModelBase
    {
        private bool _dialogResult;
        private bool _closeDialogRequest;
        private bool _isDisplayed;
        private string _currentName;
        private string _newName;
        private bool _doValidation = true;

        #region Constructors

        /// <summary>
        /// initializes a new instance of <see cref="ExportEditDialogViewModel"/>
        /// </summary>
        public ExportEditDialogViewModel()
        {
            this.CancelCommand = new RelayCommand(async () => await this.ExecuteCancelCommand());
            this.SaveCommand = new RelayCommand(async () => await this.ExecuteSaveCommand());
        }
        #endregion

        #region Properties

        public bool IsDisplayed
        {
            get { return this._isDisplayed; }
            set { Set(ref this._isDisplayed, value); }
        }

        public string CurrentName
        {
            get { return this._currentName; }
            set { this.Set(ref this._currentName, value); }
        }

        /// <summary>
        /// An empty or null name fails validation, and Save then stops before calling SaveAction.
        /// </summary>
        [Required(AllowEmptyStrings = false, ErrorMessage = "Export name is required")]
        public string NewName
        {
            get { return this._newName; }
            set { this.Set(ref this._newName, value, validate: this._doValidation); }
        }

        #endregion

        #region Commands

        public RelayCommand CancelCommand { get; private set; }

        public RelayCommand SaveCommand { get; private set; }

        public System.Func<Task> CancelAction { get; private set; }

        public System.Func<string, Task> SaveAction { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Method called when the save button is pressed
        /// </summary>
        /// <returns></returns>
        private async Task ExecuteSaveCommand()
        {
            // The name is validated explicitly because the field may never have been edited, which
            // would leave it unchecked.
            this.ValidateProperty(() => this.NewName, this.NewName);
            if (this.HasErrors)
            {
                return;
            }
            // _dialogResult is false after Save and true after Cancel.
            this._dialogResult = false;
            if (this.SaveAction != null)
            {
                // The dialog stays open until SaveAction finishes; if it throws, CloseDialog is
                // skipped.
                await this.SaveAction(this.NewName);
            }
            this.CloseDialog();
        }

        /// <summary>
        /// Method called when the cancel button is pressed
        /// </summary>
        /// <returns></returns>
        private async Task ExecuteCancelCommand()
        {
            this._dialogResult = true;
            if (this.CancelAction != null)
            {
                await this.CancelAction();
            }
            this.CloseDialog();
        }

        /// <summary>
        /// closes the dialog in this view model and sets necessary properties
        /// </summary>
        private void CloseDialog()
        {
            this._closeDialogRequest = true;
            this.IsDisplayed = false;
            // A non-empty placeholder keeps the reset from raising a required-name error while the
            // dialog is hidden.
            this.NewName = ".";
        }

        /// <summary>
        ///  Shows the <see cref="ExportEditDialogViewModel"/>
        /// </summary>
        /// <param name="currentName"> the current name of the item being edited </param>
        /// <param name="cancelAction">the action to take if the user taps the cancel button</param>
        /// <param name="saveAction">the action to take if the user taps the save button</param>
        public void ShowDialog(string currentName, 
            System.Func<Task> cancelAction,
            System.Func<string, Task> saveAction)
        {
            // Validation is switched off while the name is cleared, so reopening the dialog does
            // not show an error before the user types.
            if (!string.IsNullOrEmpty(this.NewName))
            {
                this._doValidation = false;
                this.NewName = string.Empty;
                this._doValidation = true;
            }
            // The callbacks are replaced on each show, so only the latest caller's actions run.
            this.CurrentName = currentName;
            this.CancelAction = cancelAction;
            this.SaveAction = saveAction;
            this.IsDisplayed = true;
        }

        #endregion
    }
}
