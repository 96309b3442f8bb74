using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using static Dranetia.Phoenix.DrareDor.Tabs.Config.Ldap.LdapExtensions;

namespace Dranetia.Phoenix.DrareDor.Tabs.Config
{
    /// <summary>
    /// Drives the LDAP connection test dialog. Progress, result and error properties switch the
    /// view between its input, loading and status states.
    /// </summary>
    public class LdapTestConnectionWindowViewModel : CommonViewModelBase
    {
        private readonly ISerenityClientService _serClient;
        private readonly IGlobalWindowManager _windowMgr;
        private string _username;
        private LdapModel _ldap;
        private bool _isTestLdapConnectionProcess;
        private bool _isConnectionTestCompleted;
        private bool _result;
        private string _errorMessage;
        public LdapTestConnectionWindowViewModel(ISerenityClientService serClient, IGlobalWindowManager windowMgr)
        {
            _serClient = serClient;
            _windowMgr = windowMgr;

            // Create the Ldap Model
            _ldap = new LdapModel();
            // Create the commands
            TestLdapConnectionCommand = new AsyncDelegateCommand<IHaveMaskedText>(ExecuteTestLdapConnectionCommand, CanExecuteTestLdapConnectionCommand);
            CancelCommand = new RelayCommand<ICloseable>(ExecuteCancelCommand);
            TryAgainCommand = new RelayCommand(ExecuteTryAgainCommand);
        }
        public string ErrorMessage
        {
            get => _errorMessage;
            set => Set(ref _errorMessage, value);
        }
        /// <summary>
        /// Username to Connect LDAP Server
        /// </summary>
        public string Username
        {
            get => _username;
            set => Set(ref _username, value);
        }
        /// <summary>
        /// Password to connect LDAP Server
        /// </summary>
        public string Password { get; set; }
        /// <summary>
        /// Result of Connection Test
        /// </summary>
        public bool Result
        {
            get => _result;
            set => Set(ref _result, value);
        }
        /// <summary>
        /// Ldap Model
        /// </summary>
        public LdapModel Ldap
        {
            get => _ldap;
            set => Set(ref _ldap, value);
        }
        /// <summary>
        /// Property to bind in xaml to show Loading Window with progress bar
        /// </summary>
        public bool IsTestLdapConnectionProcess
        {
            get => _isTestLdapConnectionProcess;
            set => Set(ref _isTestLdapConnectionProcess, value);
        }
        /// <summary>
        /// Property to bind in xaml to show Status Window with pass/Fail information
        /// </summary>
        public bool IsConnectionTestCompleted
        {
            get => _isConnectionTestCompleted;
            set => Set(ref _isConnectionTestCompleted, value);
        }
        /// <summary>
        /// Command for Connection test
        /// </summary>
        public IAsyncCommand<IHaveMaskedText> TestLdapConnectionCommand { get; private set; }
        /// <summary>
        /// Command to Close Window
        /// </summary>
        public ICommand CancelCommand { get; private set; }
        /// <summary>
        /// To Reset the Test View
        /// </summary>
        public ICommand TryAgainCommand { get; private set; }

        /// <summary>
        /// This method is for Cancel the Test connection
        /// </summary>
        /// <param name="window"></param>
        private void ExecuteCancelCommand(ICloseable window)
        {
            window?.Close();
        }

        /// <summary>
        /// This method is to check the credentials are entered to test the LDAP Connection
        /// </summary>
        /// <param name="password"></param>
        /// <returns></returns>
        private bool CanExecuteTestLdapConnectionCommand(IHaveMaskedText password)
        {
            // Both the username and the masked password must be non-empty. A null password source
            // disables the command.
            return !string.IsNullOrEmpty(Username) && !string.IsNullOrEmpty(password?.MaskedText);
        }

        /// <summary>
        /// This method is for testing the LDAP connections 
        /// </summary>
        /// <param name="password"></param>
        private async Task ExecuteTestLdapConnectionCommand(IHaveMaskedText password)
        {
            try
            {
                // Shows the progress view until the finally block clears it.
                IsTestLdapConnectionProcess = true;
                /// To call the SER service to check the Ldap
                var result = await _serClient.CheckLdapConnectionAsync(Ldap, Username, password.MaskedText);
                Result = result.IsSuccess;
                // The message is set even on success. The view decides whether to show it based on
                // Result.
                ErrorMessage = result.GetLdapErrorMessage();
            }
            catch (Exception e)
            {
                // On an exception, Result and ErrorMessage keep their previous values, while the
                // status view is still shown.
                Log.WarnException(e);
            }
            finally
            {
                IsTestLdapConnectionProcess = false;
                // Runs on success and failure alike, so the dialog always leaves the loading
                // state.
                IsConnectionTestCompleted = true;
            }
        }

        /// <summary>
        /// This method is for resetting the View 
        /// </summary>
        private void ExecuteTryAgainCommand()
        {
            // Only hides the status view. Result and ErrorMessage stay until the next test
            // overwrites them.
            IsConnectionTestCompleted = false;
        }
    }
}
