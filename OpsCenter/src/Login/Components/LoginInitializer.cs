using System;
using System.Threading.Tasks;

using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Shared.Dialogs;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Serenity.Exceptions;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Serenity.Interfaces.Transport;

namespace Dranetia.Phoenix.UI.Login.Components
{
    public class LoginInitializer : LoginInitializerBase
    {
        private readonly ISecurityManager _securityManager;
        private readonly IGlobalWindowManager _globalWindowManager;
        private readonly ISerClientFactory _serClientFactory;
        private readonly ILoginManager _loginManager;

        /// <summary>
        /// This field stores the most recently used config model by the Login Initializer
        /// to avoid having to pass it through to several different methods as it is used
        /// both for the original Login and Retry attempts
        /// </summary>
        private ConfigurationModel _currentConfigModel;

        public LoginInitializer(ISecurityManager securityManager, IGlobalWindowManager windowManager, ISerClientFactory clientFactory, ILoginManager loginManager, ISchedulerFactory schedulerFactory)
            : base(schedulerFactory)
        {
            _securityManager = securityManager;
            _globalWindowManager = windowManager;
            _serClientFactory = clientFactory;
            _loginManager = loginManager;
        }

        public async Task<bool> LoginAndInitializeSecurityManager(string username, string password, ConfigurationModel model)
        {
            var systemModel = GetSystemModel(username, password, model);
            _currentConfigModel = model;

            return await LoginAndInitialize(systemModel);
        }

        /// <summary>
        /// This method is the same as the other LoginAndInitialize, except it takes additional parameters obtained from the database from the connection list.
        /// </summary>
        public async Task<bool> LoginAndInitializeSecurityManager(SystemModel systemModel, ConfigurationModel model)
        {
            _currentConfigModel = model;

            return await LoginAndInitialize(systemModel);
        }

        /// <summary>
        /// The workstation id comes from the login manager, not from the model.
        /// </summary>
        public async Task<ISerenityClient> LoginWithProvidedCredentials(string username, string password, ConfigurationModel model)
        {
            return await  _serClientFactory.CreateClientAsync(model.CurrentSite.ServerAddress, username,
                password, model.CurrentSite.ServerPort, model.CurrentSite.ServerUseSSL,
                _loginManager.GetWorkstationId(), callLocation: this.GetMethodName());
        }

        /// <summary>
        /// Login to a machine with the following username and password
        /// </summary>
        /// <param name="systemModel"> The username and password to use for the connection,
        /// as well as the address of the machine to connect to...</param>
        /// <returns> True if Connected to the machine successfully, false otherwise</returns>
        public override async Task<bool> LoginAndInitialize(SystemModel systemModel)
        {
            try
            {
                string errorMessage = null;

                var client = await _serClientFactory.CreateClientAsync(systemModel.Address, systemModel.Username,
                    systemModel.Password, systemModel.Port, systemModel.UseSsl,
                    _loginManager.GetWorkstationId(), callLocation: this.GetMethodName());

                if (client != null)
                {
                    var system = await client.GetSystemAsync(true);

                    if (system != null)
                    {
                        // An unlicensed system still stores the system and user below, yet the
                        // call then reports failure and its session is dropped.
                        if (!system.IsLicensed)
                        {
                            errorMessage = PhoenixStrings.LoginFailedLicenseRequiredMessage;
                        }

                        var user = await system.GetUserAsync();
                        if (user == null)
                        {
                            errorMessage = PhoenixStrings.LoginFailedDialogMessage; 
                        }

                        // The system and user are stored even when a message is pending, so the
                        // security manager can hold a session for a failed login.
                        _securityManager.SerSystem = system;
                        _securityManager.SerUser = user;

                        // The connection is recorded whenever a system is returned, before the
                        // error check below.
                        _securityManager.Repository?.ConnectionStore?.AddConnection(systemModel);
                        if (!system.IsLicensed)
                        {
                            _securityManager.Repository?.ConnectionStore?.RemoveConnection(system.ID);
                        }

                    }
                    else
                    {
                        errorMessage = PhoenixStrings.LoginFailedDialogMessage;
                    }
                }
                else
                {
                    errorMessage = PhoenixStrings.ConnectionTestServerFailedMessage;
                }

                if (!string.IsNullOrEmpty(errorMessage))
                {
                    ShowLoginFailedMessage(errorMessage);
                    return false;
                }
            }
            catch (SerenityException ex)
            {
                // Handle the login error
                return await HandleLoginException(ex, systemModel);
            }

            catch (Exception ex)
            {
                Log.DebugException(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Authenticate against the system 'systemModel' using the LoginAndInitializeSecurityMananger
        /// </summary>
        /// <param name="systemModel">The system to authenticate against</param>
        /// <returns>true if authentication succeeds</returns>
        protected override async Task<bool> Authenticate(SystemModel systemModel)
        {
            // The password is copied into the shared-mode settings before retrying, so later
            // shared-mode logins use it.
            _currentConfigModel.SharedModePassword = systemModel.Password;

            return await LoginAndInitializeSecurityManager(systemModel, _currentConfigModel);
        }

        /// <summary>
        /// Creates and shows a ConfirmationDialog with an error message
        /// </summary>
        /// <param name="errorMessage">The error message to display</param>
        /// <param name="title">The title of the dialog window</param>
        protected override void ShowFailedMessage(string errorMessage, string title)
        {
            if (errorMessage != null)
            {
                _globalWindowManager.ShowConfirmationDialog(
                    new ConfirmationDialogViewModel(title, errorMessage,
                        new DialogButtonCancel(PhoenixStrings.OkButton)));
            }
        }

        protected override Task<bool> PerformChangePassword(ChangePasswordWindowViewModel changePasswordViewModel, SystemModel systemModel)
        {
            _globalWindowManager.ShowChangePasswordWindow(changePasswordViewModel);

            // Reports success as soon as the window is opened, whatever the user then does in it.
            return Task.FromResult(true);
        }

        /// <summary>
        /// Builds a SystemModel object holding the login details
        /// and the connection settings of the current site
        /// </summary>
        /// <param name="username">The username to login with</param>
        /// <param name="password">The password to login with</param>
        /// <returns>A SystemModel Object</returns>
        private SystemModel GetSystemModel(string username, string password, ConfigurationModel model)
        {
            var systemModel = new SystemModel
            {
                Username = username,
                Password = password
            };

            // With no model or site only the credentials are filled; address, name, port and SSL
            // stay at defaults.
            var site = model?.CurrentSite;
            if (site != null)
            {
                systemModel.Address = site.ServerAddress;
                systemModel.Name = site.Title;
                systemModel.Port = site.ServerPort;
                systemModel.UseSsl = site.ServerUseSSL;
            }

            return systemModel;
        }

        /// <summary>
        /// Returns the system for valid credentials, or null on any failure; only server errors are
        /// logged.
        /// </summary>
        public async Task<ISerSystem> CheckCredentials(string username, string password)
        {
            try
            {
                var client = await LoginWithProvidedCredentials(username, password, _loginManager.ConfigurationModel);

                var system = await client.GetSystemAsync(true);
                // The check keeps no session of a system refused for its licence.
                if (system?.IsLicensed == false)
                {
                    _securityManager.Repository?.ConnectionStore?.RemoveConnection(system.ID);
                }

                return system;
            }
            catch (Exception ex)
            {
                if (ex is SerenityException serEx)
                {
                   Log.DebugException(serEx); 
                }
            }

            return null;
        }
    }
}
