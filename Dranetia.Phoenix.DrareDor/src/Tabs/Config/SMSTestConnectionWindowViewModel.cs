using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.ViewModel;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Interfaces;
using System.ComponentModel.DataAnnotations;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Validation;

namespace Dranetia.Phoenix.DrareDor.Tabs.Config
{
    using System.Windows.Input;
    using Dranetia.Phoenix.DrareDor.Services;

    /// <summary>
    /// View model for the test connectivity to sms service Window.
    /// </summary>
    public class SMSTestConnectionWindowViewModel : CommonViewModelBase
	{
        /// <summary>
        /// The serenity service.
        /// </summary>
        private readonly ISerenityClientService _serClient;

        /// <summary>
        /// The twilio phone number model.
        /// </summary>
        private TwilioModel _twilioModel;

        /// <summary>
        /// flag for process of test sms connection.
        /// </summary>
        private bool _isTestSmsConnectionProcess;

        /// <summary>
        /// Flag for determine if is connection test completed.
        /// </summary>
        private bool _isConnectionTestCompleted;

        /// <summary>
        /// flag for result of test
        /// </summary>
        private bool _result;

        /// <summary>
        /// Torecipient text.
        /// </summary>
        private string _toNumber;

        /// <summary>
        /// is validate phone number.
        /// </summary>
        private bool _isValid;

        /// <summary>
        /// phone number validator.
        /// </summary>
        private readonly PhoneNumberValidation _phoneNumberValidator = new PhoneNumberValidation();

        /// <summary>
        /// Initializes a new instance of the <see cref="SMSTestConnectionWindowViewModel"/> class.
        /// </summary>
        /// <param name="serClient">Serenity service</param>
        public SMSTestConnectionWindowViewModel(ISerenityClientService serClient)
        {
            this._serClient = serClient;
            this._twilioModel = new TwilioModel();
            // Result starts true so no failure shows before any test has run.
            this._result = true;            
            this.TestSmsConnectionCommand = new AsyncDelegateCommand(
                this.ExecuteTestSmsConnectionCommand,
                this.CanExecuteTestSmsConnectionCommand);
            this.CancelCommand = new RelayCommand<ICloseable>(ExecuteCancelCommand);
            this.TryAgainCommand = new RelayCommand(ExecuteTryAgainCommand);
        }
                        
        /// <summary>
        /// Gets or sets the torecipient number.
        /// </summary>
        [PhoneNumberValidation]
        public string ToNumber
        {
            get => this._toNumber;

            set
            {
                // IsValid is computed from ToNumber, so it is raised whenever the number changes.
                if (Set(ref this._toNumber, value))
                {
                    NotifyPropertyChanged(nameof(this.IsValid));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the number is valid.
        /// </summary>
        public bool IsValid
        {
            get
            {
                // An empty number counts as valid here so the field shows no error while blank;
                // the command still rejects it.
                return string.IsNullOrEmpty(this._toNumber) ||
                    this._phoneNumberValidator.IsValid(_toNumber);
            }
            // The setter stores a value the getter never reads.
            set => this.Set(ref this._isValid, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the validation configuraton was successfull or not.
        /// </summary>
        public bool Result
        {
            get => this._result;
            set => this.Set(ref this._result, value);
        }

        /// <summary>
        /// Gets or sets the twillio model. 
        /// TwilioModel own the three mandatory fields in sms configuraton
        /// </summary>
        public TwilioModel TwilioModel
        {
            get => this._twilioModel;
            set => this.Set(ref this._twilioModel, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether we we are in a process of test connection.
        /// </summary>
        public bool IsTestSmsConnectionProcess
        {
            get => this._isTestSmsConnectionProcess;
            set => this.Set(ref this._isTestSmsConnectionProcess, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the test connection has completed.
        /// </summary>
        public bool IsConnectionTestCompleted
        {
            get => this._isConnectionTestCompleted;
            set => this.Set(ref this._isConnectionTestCompleted, value);
        }

        /// <summary>
        /// Gets the test sms connection command.
        /// </summary>
        public IAsyncCommand TestSmsConnectionCommand { get; private set; }

        /// <summary>
        /// Gets the exit dialog command.
        /// </summary>
        public ICommand CancelCommand { get; private set; }

        /// <summary>
        /// Gets the try again command.
        /// </summary>
        public ICommand TryAgainCommand { get; private set; }

        /// <summary>
        /// Asynchronic implementation to test the sms connection and will set the Result.
        /// </summary>
        /// <returns>The task in charge to test sms connection</returns>
        private async Task ExecuteTestSmsConnectionCommand()
        {
            try
            {
                this.IsTestSmsConnectionProcess = true;
                // Sends the entered number along with the model; the call decides the outcome.
                this.Result = await _serClient.CheckTwilioConfigurationAsync(this.TwilioModel, this.ToNumber);
            }
            finally
            {
                // Runs even on failure, so the busy state clears and the completed view appears;
                // an exception still propagates.
                this.IsTestSmsConnectionProcess = false;
                this.IsConnectionTestCompleted = true;
            }
        }

        /// <summary>
        /// Handle the activity related to try again
        /// </summary>
        private void ExecuteTryAgainCommand()
        {
            // Goes back to the input view and clears any failure shown.
            this.IsConnectionTestCompleted = false;
            this.Result = true;
        }

        /// <summary>
        /// Handle the exit of the sms test connection dialog.
        /// </summary>
        /// <param name="window">this window</param>
        private void ExecuteCancelCommand(ICloseable window)
        {
            window?.Close();
        }

        private bool CanExecuteTestSmsConnectionCommand() {
            // A number is required and must pass the phone format check.
            return !string.IsNullOrEmpty(ToNumber) && IsValid;
        }
    }
}
