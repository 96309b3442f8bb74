/*
 * Drives the SMTP test dialog. The test command sends SmtpModel and ToAddress to the client
 * service and stores the outcome in Result. Two flags tell the view whether a test is running or
 * has finished. Result starts true, and TryAgainCommand sets it back to true while clearing the
 * completed flag, returning the dialog to its state before any test.
 */
using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.ViewModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.Common.Model;

namespace Dranetia.Phoenix.DrareDor.Tabs.Config
{
    public class SmtpTestConnectionWindowViewModel : CommonViewModelBase
    {
        private readonly ISerenityClientService _serClient;
        private SmtpModel _smtpModel;
        private bool _isTestSmtpConnectionProcess;
        private bool _isConnectionTestCompleted;
        private bool _result;
        private string _toAddress;

        public string ToAddress
        {
            get => _toAddress;
            set => Set(ref _toAddress, value);
        }

        public bool Result
        {
            get => _result;
            set => Set(ref _result, value);
        }

        public SmtpModel SmtpModel
        {
            get => _smtpModel;
            set => base.Set(ref _smtpModel, value);
        }

        public bool IsTestSmtpConnectionProcess
        {
            get => _isTestSmtpConnectionProcess;
            set => base.Set(ref _isTestSmtpConnectionProcess, value);
        }

        public bool IsConnectionTestCompleted
        {
            get => _isConnectionTestCompleted;
            set => base.Set(ref _isConnectionTestCompleted, value);
        }

        public IAsyncCommand TestSmtpConnectionCommand { get; private set; }

        public ICommand CancelCommand { get; private set; }

        public ICommand TryAgainCommand { get; private set; }

        public SmtpTestConnectionWindowViewModel(ISerenityClientService serClient)
        {
            _serClient = serClient;
            // An empty model until the owner assigns SmtpModel; the test sends whichever model is
            // current.
            _smtpModel = new SmtpModel();
            _result = true;

            TestSmtpConnectionCommand = new AsyncDelegateCommand(
                ExecuteTestSmtpConnectionCommand,
                CanExecuteTestSmtpConnectionCommand);
            CancelCommand = new RelayCommand<ICloseable>(ExecuteCancelCommand);
            TryAgainCommand = new RelayCommand(ExecuteTryAgainCommand);
        }

        private void ExecuteCancelCommand(ICloseable window)
        {
            if (window == null)
                return;
            window.Close();
        }

        /// <summary>
        /// Only the recipient is checked here; the SMTP settings are not.
        /// </summary>
        private bool CanExecuteTestSmtpConnectionCommand()
        {
            return !string.IsNullOrEmpty(ToAddress);
        }

        private async Task ExecuteTestSmtpConnectionCommand()
        {
            try
            {
                IsTestSmtpConnectionProcess = true;
                Result = await _serClient.CheckSmtpConnectionAsync(SmtpModel, ToAddress);
            }
            catch
            {
                // A failed call records false before rethrowing, so Result does not keep the
                // outcome of an earlier test.
                Result = false;
                throw;
            }
            finally
            {
                // Runs whether the call returned or threw, so the in-progress flag is always
                // cleared and the completed flag set.
                IsTestSmtpConnectionProcess = false;
                IsConnectionTestCompleted = true;
            }
        }

        /// <summary>
        /// Resets the flags without contacting the service; a new test still needs
        /// TestSmtpConnectionCommand.
        /// </summary>
        private void ExecuteTryAgainCommand()
        {
            IsConnectionTestCompleted = false;
            Result = true;
        }
    }
}
