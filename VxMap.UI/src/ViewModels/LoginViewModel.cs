/*
 * Collects the server address, user name and password for a login window and copies them into the
 * shared auth model on connect. On success it sets the window's dialog result and closes the
 * window. Any failure, from parsing the address to missing credentials, becomes an error message
 * on the view model instead. Debug-only helpers load and save the address and user name in
 * application settings.
 */
using System;
using System.Diagnostics;
using System.Security;
using System.Windows;
using System.Windows.Input;

using Common.ViewModel;
using Dranetia.Phoenix.Common;

using Dranetia.Phoenix.Common.Extensions;

using Prism.Commands;

using VxMap.UI.Resources;
using VxMap.VxAPI.Models;
using VxMap.VxAPI.Services;

namespace VxMap.UI.ViewModels
{
    public class LoginViewModel : NotifyPropertyChangedBase
    {
        private readonly AuthModel _authModel;
        private string _errorMessage;

        public LoginViewModel(AuthModel authModel)
        {
            _authModel = authModel;
            ConnectCommand = new DelegateCommand<Window>(ExecuteConnectCommand);
        }

        public String HostBase { get; set; }

        public String UserName { get; set; }

        public SecureString Password { get; set; }

        public String ErrorMessage
        {
            get { return _errorMessage; }
            set { Set(ref _errorMessage, value); }
        }

        public ICommand ConnectCommand { get; }
        /// <summary>
        /// The window arrives as the command parameter. Values are copied to the auth model before
        /// validation, so a rejected attempt still leaves them there.
        /// </summary>
        private void ExecuteConnectCommand(Window window)
        {
            try
            {
                // The Uri constructor throws for a null address or one without a scheme, such as
                // "server01", and that exception lands in the catch.
                _authModel.HostBase = new Uri(HostBase);
                _authModel.UserName = UserName;
                _authModel.Password = Password;

                // Empty credentials are turned into an exception so that they follow the same
                // error message path as parse failures.
                if(String.IsNullOrWhiteSpace(UserName) || Password.Length == 0)
                {
                    throw new ArgumentOutOfRangeException();
                }

                window.DialogResult = true;
                window.Close();
            }
            catch (Exception ex)
            {
                // The exception text is appended to a localized prefix.
                ErrorMessage = Strings.LoginInfoParseError + ex.Message;
            }
        }

        /// <summary>
        /// Calls to this method are compiled only when DEBUG is defined.
        /// </summary>
        [Conditional("DEBUG")]
        private void LoadSettings()
        {
            HostBase = Properties.Settings.Default.ServerAddress;
            UserName = Properties.Settings.Default.UserName;

            // With no saved address, falls back to a scheme-only prefix and a default user name.
            if(HostBase.IsNullOrEmpty())
            {
                HostBase = "https://";
                UserName = "admin";
            }
        }

        [Conditional("DEBUG")]
        private void SaveSettings()
        {
            Properties.Settings.Default.ServerAddress = HostBase;
            Properties.Settings.Default.UserName = UserName;
            Properties.Settings.Default.Save();
        }
    }
}
