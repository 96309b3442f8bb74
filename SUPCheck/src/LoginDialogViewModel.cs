/*
 * Backs the LoginDialog. LoginCommand checks the typed credentials against the server and then the
 * license, and CancelCommand asks for confirmation before closing. The outcome is left in
 * Cancelled, Authenticated and ValidSupFound, which App reads after the modal dialog closes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Prism.Commands;
using Shared;
using SUPCheck.Properties;

namespace SUPCheck
{
    public class LoginDialogViewModel
    {
        private readonly Data _data;
        private readonly Logger _logger;

        public LoginDialogViewModel(Data data, Logger logger)
        {
            _data = data;
            _logger = logger;

            LoginCommand = new DelegateCommand<object>(Login);
            CancelCommand = new DelegateCommand<UIElement>(Cancel);
        }

        public bool Cancelled { get; private set; }
        public bool Authenticated { get; private set; }
        public bool ValidSupFound { get; private set; }

        public string Username { get; set; }

        public ICommand LoginCommand { get; private set; }
        public ICommand CancelCommand { get; private set; }
        
        private async void Login(object uiControls)
        {
            // The command parameter is an array holding the dialog window at index 0 and its
            // PasswordBox at index 1; the password is read from the box directly rather than
            // bound.
            var values = (object[]) uiControls;

            string password = (values[1] as PasswordBox)?.Password;

            // Blank input shows an error and returns with the login window still open, so the user
            // can try again.
            if (string.IsNullOrWhiteSpace(password) || string.IsNullOrWhiteSpace(Username))
            {
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    var dialog = new ErrorDialog(Resources.strPleaseEnterAUserNameAndOrPassword)
                    {
                        Owner = values[0] as Window,
                        WindowStartupLocation = WindowStartupLocation.CenterOwner
                    };
                    dialog.ShowDialog();
                });
                return;
            }

            var calls = new SerenityApiClient.Calls(_logger);

            Authenticated = await calls.Authenticate(Username, password, _data.IpAddress, _data.Port);

            // Rejected credentials also keep the window open, and Authenticated stays false until
            // a later attempt succeeds.
            if (!Authenticated)
            {
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    var dialog = new ErrorDialog(Resources.strInvalidCredentials)
                    {
                        Owner = values[0] as Window,
                        WindowStartupLocation = WindowStartupLocation.CenterOwner
                    };
                    dialog.ShowDialog();
                });
                return;
            }

            ValidSupFound = await calls.CheckSUP(Username, password, _data.IpAddress, _data.Port);

            // Unlike the earlier failures, there is no return here: after the error dialog the
            // login window closes with ValidSupFound false, which App treats as Error.
            if (!ValidSupFound)
            {
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    var dialog = new ErrorDialog(Resources.strSupLicenseExpiredText)
                    {
                        Owner = values[0] as Window,
                        WindowStartupLocation = WindowStartupLocation.CenterOwner
                    };
                    dialog.ShowDialog();
                });
            }

            (values[0] as Window)?.Close();
        }
        private void Cancel(UIElement window)
        {
            Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                var dialog =
                    new MessageBoxDialog(new MessageBoxDialogViewModel(
                        Resources.strLoginText, Resources.strCancelLogin, Resources.strAreYouSureText,
                        Resources.strReturnToLoginText, Resources.strExitButtonText))
                    {
                        Owner = (Window) window,
                        WindowStartupLocation = WindowStartupLocation.CenterOwner,
                    };

                var dialogResult = dialog.ShowDialog();

                // The dialog's exit button returns true and its cancel button returns false; a
                // null result leaves Cancelled unchanged.
                if (dialogResult != null) Cancelled = dialogResult.Value;
            });

            // Only a confirmed cancel closes the login window; otherwise it stays open for another
            // attempt.
            if (Cancelled) ((Window) window).Close();
        }
    }
}
