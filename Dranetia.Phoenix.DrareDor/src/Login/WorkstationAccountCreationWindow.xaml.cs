using System.Threading.Tasks;
using System.Windows;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;

namespace Dranetia.Phoenix.DrareDor.Login
{
    /// <summary>
    /// Interaction logic for WorkstationAccountCreationWindow.xaml
    /// </summary>
    public partial class WorkstationAccountCreationWindow : HighVisibilityDialog, ICloseable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WorkstationAccountCreationWindow"/> class.
        /// </summary>
        public WorkstationAccountCreationWindow()
        {
            InitializeComponent();
        }
    }

    /// <summary>
    /// Work station account creation view layer.
    /// </summary>
    public class WorkstationAccountCreationWindowViewModel: CommonViewModelBase
    {
        private readonly IGrpcClientService _grpcClientService;
        private readonly IGlobalWindowManager _windowMgr;
        private readonly IUserLoginService _userLoginService;
        private readonly IAppEnvironment _appEnvironment;
        bool _isSaveInProgress;
        
        /// <summary>
        /// Starts true so no mismatch is shown before anything is typed.
        /// </summary>
        private bool _isPasswordMatched = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkstationAccountCreationWindowViewModel"/> class.
        /// </summary>
        /// <param name="windowMgr">window manager.</param>
        /// <param name="userLoginService">user login service</param>
        /// <param name="grpcClientService">grpc CLient Service.</param>
        /// <param name="appEnvironment">app environment.</param>
        public WorkstationAccountCreationWindowViewModel(
            IGlobalWindowManager windowMgr, IUserLoginService userLoginService,
            IGrpcClientService grpcClientService,IAppEnvironment appEnvironment)
        {
            _windowMgr = windowMgr;
            _userLoginService = userLoginService;
            _grpcClientService = grpcClientService;
            _appEnvironment = appEnvironment;
            this.PasswordEnterCommand = new RelayCommand<IHaveMaskedText>(ExecutePasswordEnterCommand,CanExecutePasswordEnterCommand);
            this.SaveCommand = new AsyncDelegateCommand<object[]>(ExecuteSaveCommand, CanExecuteSaveCommand);
        }

        /// <summary>
        /// Password Enter Command.
        /// </summary>
        public ICommand PasswordEnterCommand { get; private  set; }

        /// <summary>
        /// Gets the save command.
        /// </summary>
        public AsyncDelegateCommand<object[]> SaveCommand
        {
            get;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is save in progress.
        /// </summary>
        public bool IsSaveInProgress
        {
            get => _isSaveInProgress;
            set => Set(ref _isSaveInProgress, value, false);
        }

        /// <summary>
        /// Gets the name of the user.
        /// </summary>
        public string UserName => _appEnvironment.DefaultWorkstationUsername;
        
        private bool _showRetypePasswordError;
        /// <summary>
        /// Gets or sets a value indicating whether password matches.
        /// </summary>
        public bool IsPasswordMatched 
        { 
            get { return _isPasswordMatched; }
            set { Set(ref _isPasswordMatched, value, false); }
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether to show retype password error.
        /// </summary>
        public bool ShowRetypePasswordError
        {
            get { return _showRetypePasswordError; }
            set
            {
                if (_showRetypePasswordError != value)
                {
                    _showRetypePasswordError = value;
                    NotifyPropertyChanged(nameof(ShowRetypePasswordError));
                }
            }
        }

        private bool CanExecuteSaveCommand(object[] parameters)
        {
            // Expects exactly three parameters: password, retyped password and window.
            if (parameters != null && parameters.Length == 3)
            {
                var password = parameters[0] as IHaveMaskedText;
                var retypePassword = parameters[1] as IHaveMaskedText;

                // Unlike the account settings dialog, a mismatch disables Save, so save never has
                // to handle one.
                return !string.IsNullOrWhiteSpace(this.UserName) && 
                    !string.IsNullOrWhiteSpace(password?.MaskedText) && 
                    !string.IsNullOrWhiteSpace(retypePassword?.MaskedText) && 
                    string.Equals(password?.MaskedText, retypePassword?.MaskedText);
            }

            return false;
        }

        private async Task ExecuteSaveCommand(object[] parameters)
        {
            IsSaveInProgress = true;
            try
            {
                // Relies on CanExecuteSaveCommand having checked the element count; the retyped
                // value is not used here.
                var password = parameters[0] as IHaveMaskedText;
                var retypePassword = parameters[1];
                var window = parameters[2] as ICloseable;
                var result = await _userLoginService.CreateWorkstationAccount(password.MaskedText);
                if (result == PasswordChangeResultType.SUCESS)
                {
                    // Only success closes the window; any other result shows an error and keeps it
                    // open for retry.
                    window?.Close();
                }
                else
                {
                    _windowMgr.ShowErrorDialog(Common.Resources.PhoenixStrings.WorkstationAccountCreationErrorTitle,
                        Common.Resources.PhoenixStrings.WorkstationAccountCreationError);
                }
            }
            finally
            {
                IsSaveInProgress = false;
            }
        }

        /// <summary>
        /// Determines whether this instance can execute password enter command.
        /// </summary>
        /// <remarks>this is a work around to disable the buttons on dialog so that user does not press the enter key multiple times.</remarks>
        private bool CanExecutePasswordEnterCommand(IHaveMaskedText arg) => !IsSaveInProgress;

        /// <summary>
        /// Executes the password enter command
        /// </summary>
        /// <param name="passwordProvider">password provider.</param>
        /// <see cref="IHaveMaskedText"/>
        void ExecutePasswordEnterCommand(IHaveMaskedText passwordProvider)
        {
            if ((passwordProvider != null))
            {
                var confirmPasswordProvider = passwordProvider.ConfirmPasswordProvider;
                if (!string.IsNullOrWhiteSpace(passwordProvider?.MaskedText)
                    && !string.IsNullOrWhiteSpace(confirmPasswordProvider?.MaskedText))
                {
                    // Both filled: matched only if equal.
                    IsPasswordMatched = string.Equals(passwordProvider.MaskedText, confirmPasswordProvider.MaskedText);
                }
                else if (string.IsNullOrWhiteSpace(passwordProvider?.MaskedText)
                         && string.IsNullOrWhiteSpace(confirmPasswordProvider?.MaskedText))
                {
                    // Both empty counts as matched, so no error shows while the fields are blank.
                    IsPasswordMatched = true;
                }
                else
                    IsPasswordMatched = false;
            }
            else
            {
                IsPasswordMatched = false;
            }
            // Raised again even if Set did not change the value, so bindings refresh on every
            // Enter.
            NotifyPropertyChanged(nameof(IsPasswordMatched));
            ShowRetypePasswordError = !IsPasswordMatched;
        }
    }
}
