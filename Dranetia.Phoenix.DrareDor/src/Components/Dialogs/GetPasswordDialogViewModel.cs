using System; 
using System.Security;
using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Interfaces;

namespace Dranetia.Phoenix.DrareDor.Components.Dialogs
{
    /// <summary>
    /// This view model encapsulates the functionality for a dialog that asks the user to enter a password.
    /// </summary>
    public class GetPasswordDialogViewModel : ConfirmationDialogViewModel
    {
        private IHaveMaskedText _passwordProvider;
        private readonly Action<SecureString> _callback;

        /// <summary>
        /// Initialize the dialog for getting and enering password
        /// </summary>
        /// <param name="dialogTitle"></param>
        /// <param name="dialogText"></param>
        /// <param name="passwordChangeCallback">call back action for password change </param>
        /// <param name="buttons"></param>
        public GetPasswordDialogViewModel(string dialogTitle, string dialogText, Action<SecureString> passwordChangeCallback,
            params DialogButtonModel[] buttons) : base(dialogTitle, dialogText, buttons)
        {
            // Receives the entered password, or null when the dialog is cancelled.
            _callback = passwordChangeCallback;
            // The view sends its password box through this command, and that box is read when a
            // button is pressed.
            PasswordEnterCommand = new RelayCommand<IHaveMaskedText>(ExecuteEnterChangeCommand);

        }


        public RelayCommand<IHaveMaskedText> PasswordEnterCommand { get; private set; }

        /// <summary>
        /// Executes the button command and passes the entered password to the callback.
        /// </summary>
        /// <param name="button"></param>
        /// <param name="window"></param>
        protected override void ExecuteButtonCommand(DialogButtonModel button, ICloseable window)
        {
            SecureString password = null;
            // Any button other than cancel yields a read-only SecureString; it is empty if no box
            // was ever provided.
            if (!button.CancelButton)
            {
                //for cancel button we want to clear the reference, otherwise create new mask
                password = new SecureString();
                if (_passwordProvider != null)
                {
                    Array.ForEach(_passwordProvider.MaskedText.ToCharArray(), password.AppendChar);
                }
                password.MakeReadOnly();
            }
            else
            {
                _passwordProvider = null;
            }
            // The callback runs before the base class closes the dialog.
            _callback?.Invoke(password);
            base.ExecuteButtonCommand(button, window);
        }

        /// <summary>
        /// Determines if button command can be executed.
        /// </summary>
        /// <param name="button"></param>
        /// <param name="window"></param>
        /// <returns></returns>
        protected override bool CanExecuteButtonCommand(DialogButtonModel button, ICloseable window)
        {
            if (button?.DefaultButton == true)
            {
                // The default button stays disabled until the password box holds a non-whitespace
                // value.
                return !string.IsNullOrWhiteSpace(_passwordProvider?.MaskedText);
            }
            return base.CanExecuteButtonCommand(button, window);
        }

        #region private methods


        private void ExecuteEnterChangeCommand(IHaveMaskedText passwordProvider)
        {
            _passwordProvider = passwordProvider;
        }
        #endregion
    }
}
