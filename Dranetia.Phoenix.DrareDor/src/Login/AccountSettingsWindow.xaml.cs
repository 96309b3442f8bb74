/*
 * Shows a dialog for changing the signed-in account's password and holds the view model behind it.
 * The window only moves keyboard focus to the password box once it has loaded. Both the enable
 * check and the save action of SaveCommand receive the same object array, read as a masked-text
 * password provider followed by a closeable window. Saving compares the two entries, sends the new
 * password through the gRPC client service, and picks a confirmation or error dialog from the
 * result. Only a successful change closes the window, and IsSaveInProgress stays true for the
 * duration of the save.
 */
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

namespace Dranetia.Phoenix.DrareDor.Login
{
    /// <summary>
    /// Interaction logic for AccountSettingsWindow.xaml
    /// </summary>
    public partial class AccountSettingsWindow : HighVisibilityDialog
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AccountSettingsWindow"/> class.
        /// </summary>
        public AccountSettingsWindow()
        {
            InitializeComponent();
        }

        private void ThemedWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Puts the cursor in the password box as soon as the window has loaded, so the user
            // can type without clicking first.
            passwordTextbox.Focus();
        }
    }

    /// <summary>
    /// user account setting view model
    /// </summary>
    public class AccountSettingsWindowViewModel : CommonViewModelBase
    {
        /// <summary>
        /// Each of these four services is used only by the save action: the gRPC client, the
        /// dialogs, the workstation-status reset and the default password check.
        /// </summary>
        private readonly IGrpcClientService _grpcClientService;
        private readonly IGlobalWindowManager _globalWindowManager;
        private readonly IUserLoginService _userLoginService;
        private readonly IAppEnvironment _appEnvironment;
        /// <summary>
        /// Backing field for IsSaveInProgress; it is true only while ExecuteSaveCommand runs.
        /// </summary>
        bool _isSaveInProgress;

        /// <summary>
        /// Gets the save command.
        /// </summary>
        public AsyncDelegateCommand<object[]> SaveCommand { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AccountSettingsWindowViewModel"/> class.
        /// </summary>
        /// <param name="grpcClientService">The grpc client service.</param>
        /// <param name="globalWindowManager">The global window manager.</param>
        /// <param name="userLoginService">The user login service.</param>
        /// <param name="appEnvironment">application environment.</param>
        public AccountSettingsWindowViewModel(IGrpcClientService grpcClientService, IGlobalWindowManager globalWindowManager,
            IUserLoginService userLoginService, IAppEnvironment appEnvironment)
        {
            _grpcClientService = grpcClientService;
            _globalWindowManager = globalWindowManager;
            _userLoginService = userLoginService;
            _appEnvironment = appEnvironment;
            SaveCommand = new AsyncDelegateCommand<object[]>(ExecuteSaveCommand, CanExecuteSaveCommand);
        }

        bool CanExecuteSaveCommand(object[] parameters)
        {
            // With a null parameter array the command stays disabled.
            if (parameters != null)
            {
                // The first element must be the password provider and the second the closeable
                // window; this check never uses the window.
                var passwordElements = parameters.ToTuple<IHaveMaskedText, ICloseable>();
                var passwordProvider = passwordElements.Item1;
                var confirmPasswordProvider = passwordProvider.ConfirmPasswordProvider;
                // Both fields only need a value to enable saving; whether they match is checked
                // later, on execute, so two different entries still enable the button.
                return passwordProvider.MaskedText.HasValue() && confirmPasswordProvider.MaskedText.HasValue();
            }

            return false;
        }

        private async Task ExecuteSaveCommand(object[] parameters)
        {
            // Raised before the first await and cleared again in finally, so it resets even if
            // ChangePassword throws.
            IsSaveInProgress = true;
            try
            {
                var parameterElements = parameters.ToTuple<IHaveMaskedText, ICloseable>();
                var newPasswordProvider = parameterElements.Item1;
                var window = parameterElements.Item2;
                var confirmPasswordProvider = newPasswordProvider.ConfirmPasswordProvider;

                // This is an ordinal, case-sensitive comparison: for example, "Abc" and "abc" take
                // the mismatch branch and never reach the server.
                if (string.Equals(newPasswordProvider.MaskedText, confirmPasswordProvider.MaskedText))
                {
                    var result = await _grpcClientService.ChangePassword(newPasswordProvider.MaskedText);
                    // Cleared as soon as the server answers, before any dialog appears; the
                    // finally block clears it once more with no effect.
                    IsSaveInProgress = false;
                    switch (result)
                    {
                        case PasswordChangeResultType.SUCESS:
                            _globalWindowManager.ShowConfirmationDialog(new ConfirmationDialogViewModel(
                                Common.Resources.PhoenixStrings.PasswordChangeConfirmationDialogTitle,
                                Common.Resources.PhoenixStrings.PasswordChangeSuccessLabel, new DialogButtonDefault(Common.Resources.PhoenixStrings.OkButton)));
                            // When the new password equals the configured default workstation
                            // password, the workstation account status is reset through the login
                            // service.
                            if (string.Equals(
                                    newPasswordProvider.MaskedText,
                                    _appEnvironment.DefaultWorkstationPassword))
                            {
                                _userLoginService.ResetWorkstationAccountStatus();
                            }
                            // Only the success path sets DialogResult to true, which lets the code
                            // that opened the dialog tell a completed change from a cancel.
                            window.DialogResult = true;
                            window.Close();
                            break;

                        // A failure leaves the window open with both entries intact so the user
                        // can retry; any result value not listed here shows nothing.
                        case PasswordChangeResultType.FAILED:
                            _globalWindowManager.ShowErrorDialog(Common.Resources.PhoenixStrings.PasswordChangeConfirmationDialogTitle, Common.Resources.PhoenixStrings.PasswordChangeFailureLabel);
                            break;

                        case PasswordChangeResultType.ALREADY_EXISTS:
                            _globalWindowManager.ShowErrorDialog(Common.Resources.PhoenixStrings.PasswordChangeConfirmationDialogTitle, Common.Resources.PhoenixStrings.PasswordExistsMessage);
                            break;
                    }
                }
                else
                {
                    IsSaveInProgress = false;
                    _globalWindowManager.ShowErrorDialog(Common.Resources.PhoenixStrings.PasswordChangeConfirmationDialogTitle,
                       Common.Resources.PhoenixStrings.PasswordsDoNotMatchLabel);
                    // On a mismatch both fields are cleared and focus returns to the first, so the
                    // user has to type both entries again.
                    newPasswordProvider.Clear();
                    confirmPasswordProvider.Clear();
                    newPasswordProvider.SetFocus();
                }
            }
            finally
            {
                IsSaveInProgress = false;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is save in progress.
        /// </summary>
        public bool IsSaveInProgress
        {
            get => _isSaveInProgress;
            set => Set(ref _isSaveInProgress, value, false);
        }
    }
}
