/*
 * Backs the login window. It seeds the username from the workstation default and exposes a login
 * command that is enabled only when a username and a non-empty masked password are present. It
 * also exposes a cancel command that closes the window it is handed. Running the login command
 * calls the login service, then either starts the main application through the window manager or
 * clears the password. HandleAutoLogin fills the username from saved settings, and
 * HandleAutoLoginPassword, kept only in DEBUG builds, feeds a saved password into the same login
 * command.
 */
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows.Input;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common.Util;

namespace Dranetia.Phoenix.DrareDor.Login
{
    public class LoginWindowViewModel : CommonViewModelBase
    {
        private readonly IGlobalWindowManager _windowMgr;
        private readonly UserModel _userInfo = new UserModel();
        private bool _isLoginInProgress;
        private readonly IUserLoginService _userLoginService;
        private readonly IAppEnvironment _appEnvironment;
        private string _productVersion;
        private bool _attemptingToAutoLogin;

        public LoginWindowViewModel(IGlobalWindowManager windowMgr, IUserLoginService userLoginService,
            IVersionInformationProvider versionInfoProvider, IAppEnvironment appEnvironment)
        {
            _windowMgr = windowMgr;
            _userLoginService = userLoginService;
            _appEnvironment = appEnvironment;

            // The workstation default is only a starting value; HandleAutoLogin replaces it when
            // the saved settings hold a username.
            _userInfo.Username = _appEnvironment.DefaultWorkstationUsername;

            // CanExecuteLoginCommand receives the password control as the command parameter, so
            // the button stays disabled while either the username or the password box is empty.
            LoginCommand = new AsyncDelegateCommand<IHaveMaskedText>(ExecuteLoginCommand, CanExecuteLoginCommand);
            CancelCommand = new RelayCommand<ICloseable>(ExecuteCancelCommand);

            ProductVersion = versionInfoProvider.GetFormattedVersionForDisplay();
        }


        #region Commands

        public IAsyncCommand<IHaveMaskedText> LoginCommand { get; private set; }

        public ICommand CancelCommand { get; private set; }
        public UserModel UserInfo { get { return _userInfo; } }

        public bool IsLoginInProgress
        {
            get { return _isLoginInProgress; }
            private set { Set(ref _isLoginInProgress, value, false); }
        }

        public string ProductVersion
        {
            get { return _productVersion; }
            set
            {
                _productVersion = value;
                NotifyPropertyChanged("ProductVersion");
            }
        }

        #endregion

        /// <summary>
        /// "An asynchronous task can only execute another task if CanExecute() returns true"
        /// </summary>
        private bool CanExecuteLoginCommand(IHaveMaskedText passwordProvider)
        {
            if (passwordProvider == null) return false;

            return IsValidLoginInfo(passwordProvider);
        }

        private async Task ExecuteLoginCommand(IHaveMaskedText passwordProvider)
        {
            IsLoginInProgress = true;
            try
            {
                // Success is read from IsUserLoggedIn after the call, not from a return value;
                // exceptions from the service are not caught here and reach the caller after the
                // finally block runs.
                await _userLoginService.Login(UserInfo, passwordProvider.MaskedText);

                if (_userLoginService.IsUserLoggedIn)
                {
                    await _windowMgr.StartApplication(null);
                }
                else
                {
                    // Password is incorrect    
                    passwordProvider.Clear();
                }
            }
            finally
            {
                // This runs on success, failure and exceptions alike, so the busy flag is always
                // cleared and focus goes back to the password control whenever one was passed in.
                IsLoginInProgress = false;

                passwordProvider?.SetFocus();
            }
        }

        private void ExecuteCancelCommand(ICloseable windowProvider)
        {
            windowProvider?.Close();

        }

        private bool IsValidLoginInfo(IHaveMaskedText passwordProvider)
        {
            return !string.IsNullOrEmpty(UserInfo.Username) && (passwordProvider != null && !string.IsNullOrEmpty(passwordProvider.MaskedText));
        }

        internal void HandleAutoLogin(IHaveMaskedText passwordTextbox)
        {
            var username = Properties.Settings.Default.Username;
            if (username.HasValue())
            {
                UserInfo.Username = username;
                _attemptingToAutoLogin = false;

                if(!_attemptingToAutoLogin)
                {
                    passwordTextbox?.SetFocus();
                }
            }
        }

        /// <summary>
        /// The Conditional DEBUG attribute removes every call to this method from builds compiled
        /// without the DEBUG symbol.
        /// </summary>
        [Conditional("DEBUG")]
        internal void HandleAutoLoginPassword(IHaveMaskedText passwordTextbox)
        {
            var password = Properties.Settings.Default.Password;
            if (password.HasValue())
            {
                // The wrapper carries the real password textbox as ControlToSetFocus, because the
                // login command calls SetFocus on whatever provider it receives rather than on the
                // textbox itself.
                IHaveMaskedText maskedTextProvider = new SimpleMaskedText(password)
                {
                    ControlToSetFocus = passwordTextbox
                };

                (LoginCommand as ICommand).ExecuteIfCan(maskedTextProvider);

                _attemptingToAutoLogin = true;
            }
        }
    }
}
