/*
 * Backs the shared-display login window. It holds the username, the password and a flag that shows
 * a failure notice. Its command reads the masked password from the view and checks the credentials
 * through LoginInitializer. If they pass, it closes the window with a true dialog result; if not,
 * it shows the notice and leaves the window open.
 */
using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.UI.Login.Components;
using Dranetia.Phoenix.UI.ViewModel;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Extensions;

namespace Dranetia.Phoenix.UI.Login
{
    public class SharedDisplayLoginWindowViewModel : SeViewModelBase
    {
        private readonly LoginInitializer _loginInitializer;
        private string _username;
        private string _password;
        private bool _isNotificationVisible;

        /// <summary>
        /// Bound in the view. Its parameters carry the closeable window and the password control.
        /// </summary>
        public RelayCommand<object[]> EdgePasswordCommand { get; private set; }

        public SharedDisplayLoginWindowViewModel(LoginInitializer loginInitializer)
        {
            _loginInitializer = loginInitializer;
            EdgePasswordCommand = new RelayCommand<object[]>(ExecuteEdgePasswordCommand);
        }

        public string Username
        {
            get { return _username; }
            set
            {
                _username = value;
                NotifyPropertyChanged("Username");
            }
        }

        public string Password
        {
            get { return _password; }
            set
            {
                _password = value;
                NotifyPropertyChanged("Password");
            }
        }

        public bool IsNotificationVisible
        {
            get { return _isNotificationVisible; }
            set
            {
                _isNotificationVisible = value;
                NotifyPropertyChanged("IsNotificationVisible");
            }
        }

        /// <summary>
        /// Searches the parameter array by type, using the first ICloseable and the first
        /// IHaveMaskedText found. The password is taken from the masked control when the command
        /// runs, not through binding.
        /// </summary>
        private async void ExecuteEdgePasswordCommand(object[] parameters)
        {
            var windowProvider = parameters.GetFirstOrDefault<ICloseable>();
            var maskedTextProvider = parameters.GetFirstOrDefault<IHaveMaskedText>();

            Password = maskedTextProvider.MaskedText;

            if (await VerifyCredentials())
            {
                windowProvider.DialogResult = true;
                windowProvider.Close();
            }
            else
            {
                // The window stays open so the user can correct the entries and try again.
                IsNotificationVisible = true;
            }
        }

        /// <summary>
        /// The credentials count as valid when CheckCredentials returns any non-null result.
        /// </summary>
        private async Task<bool> VerifyCredentials()
        {
            bool result = false;

            if ((await _loginInitializer.CheckCredentials(Username, Password)) != null)
            {
                result = true;
            }

            return result;
        }
    }
}
