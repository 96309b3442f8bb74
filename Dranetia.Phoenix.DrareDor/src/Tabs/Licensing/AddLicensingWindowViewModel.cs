/*
 * Runs the add-licensing dialog, where the user enters an activation ID and picks automatic or
 * manual activation. Running AutoActivationCommand sets the busy flag and builds one
 * AutoActivationModel with a count of 1 and the licensing server link. The automatic path asks the
 * service to auto-activate. The manual path activates the ID and then uses LicensingRequest to
 * download and save a request file. On success Result becomes SUCCESS and the window passed as the
 * command parameter is closed if it is ICloseable; on failure an error dialog shows the server's
 * messages or a generic one.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Extensions;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Tabs.User;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using Dranetia.Serenity.Utils;

namespace Dranetia.Phoenix.DrareDor.Tabs.Licensing
{
    /// <summary>
    ///     View model for the add licensing window.
    /// </summary>
    public class AddLicensingWindowViewModel : CommonViewModelBase
    {
        private readonly IAppEnvironment _appEnvironment;
        private readonly IGlobalWindowManager _windowMgr;
        /// <summary>
        /// Backing field for AutoLicense; it decides which activation path
        /// ExecuteAutoActivationCommand takes.
        /// </summary>
        private bool _autoActivation;
        private string _activationId;
        /// <summary>
        /// Backing field for IsAutoActivationProcess; it is raised at the start of a run and
        /// cleared on both failure paths and after automatic success.
        /// </summary>
        private bool _isAutoActivationProcess;
        private readonly ISerenityClientService _serClient;
        private readonly ISiteListManager _siteManager;
        private readonly IUserListManager _userManager;

        /// <summary>
        ///     Constructor.
        /// </summary>
        public AddLicensingWindowViewModel(ISerenityClientService serClient, IUserListManager userManager,
            ISiteListManager siteManager, IGlobalWindowManager windowMgr,
            IAppEnvironment appEnvironment)
        {
            _serClient = serClient;
            _siteManager = siteManager;
            _userManager = userManager;
            _windowMgr = windowMgr;
            _appEnvironment = appEnvironment;

            // Starts as FAILED, so Cancel or any run that never reaches a success branch leaves
            // FAILED in Result.
            Result = AutoLicenseResultType.FAILED;

            // Both commands receive the window to close as their command parameter.
            AutoActivationCommand = new AsyncDelegateCommand<object>(ExecuteAutoActivationCommand,
                CanExecuteAutoActivationCommand);
            CancelCommand = new RelayCommand<object>(ExecuteCancelCommand);
        }

        /// <summary>
        ///     Command to request an automatic Licensing
        /// </summary>
        public IAsyncCommand AutoActivationCommand { get; private set; }

        /// <summary>
        ///     Command to close the add licensing window.
        /// </summary>
        public ICommand CancelCommand { get; private set; }

        /// <summary>
        ///     Activation ID.
        /// </summary>
        public string ActivationID
        {
            get => _activationId;
            set => Set(ref _activationId, value);
        }

        /// <summary>
        /// Read from the app environment on each access and copied into every activation model as
        /// its LicenseServer.
        /// </summary>
        public string LicenseServer => _appEnvironment.LicensingServerLink;

        /// <summary>
        ///     Auto Activation Flag.
        /// </summary>
        public bool AutoLicense
        {
            get => _autoActivation;
            set { Set(ref _autoActivation, value); }
        }

        /// <summary>
        /// Result.
        /// </summary>
        public AutoLicenseResultType Result { get; set; }

        /// <summary>
        /// Flag indicating the Auto Activation Process.
        /// </summary>
        public bool IsAutoActivationProcess
        {
            get => _isAutoActivationProcess;
            set
            {
                Set(ref _isAutoActivationProcess, value);
            }
        }

        private async Task ExecuteAutoActivationCommand(object window)
        {
            // Set before any await so bindings can show the busy state while the service call
            // runs.
            IsAutoActivationProcess = true;

            // One model serves both paths, and the manual path receives it as a
            // LicenseActivationModel. Count is fixed at 1 for every request.
            var licenseActivation = new AutoActivationModel {
                ActivationId = ActivationID,
                Count = 1,
                LicenseServer = this.LicenseServer
            };

            if (AutoLicense)
            {
                await ActivateAutoLicenseAsync(licenseActivation, window);
            }
            else
            {
                await ActivateManualLicenseAsync(licenseActivation, window);
            }
        }

        /// <summary>
        /// Result is set to SUCCESS and the window is closed only when the activation succeeds and
        /// the download call returns without throwing. A null or unsuccessful response goes to
        /// HandleLicenseError.
        /// </summary>
        private async Task ActivateManualLicenseAsync(LicenseActivationModel licenseActivation, object window)
        {
            SerenityResponse response = await _serClient.ActivateLicenseAsync(licenseActivation);
            if (response != null && response.IsSuccess)
            {
                try
                {
                    var licensingRequest = new LicensingRequest(_windowMgr, _serClient);
                    // DownloadLicensingBinFile logs its own save errors and reports a null file
                    // response itself, so reaching the next line does not mean a file was written.
                    await licensingRequest.DownloadLicensingBinFile(licenseActivation.ActivationId);

                    Result = AutoLicenseResultType.SUCCESS;
                    (window as ICloseable)?.Close();
                }
                catch (Exception ex)
                {
                    // An exception here leaves Result as FAILED and the window open.
                    Log.WarnException("Error occurred when downloading licensing request file.", ex);
                }
            }
            else
            {
                IsAutoActivationProcess = false;
                HandleLicenseError(response, PhoenixStrings.ErrorLicensingTitle);
            }
        }

        private async Task ActivateAutoLicenseAsync(AutoActivationModel autoActivation, object window)
        {
            SerenityResponse response = await _serClient.AutoActivateLicenseAsync(autoActivation);

            if (response.IsSuccess)
            {
                Result = AutoLicenseResultType.SUCCESS;
                IsAutoActivationProcess = false;
                // On success the default messenger broadcasts LicenseUpdatedMessage before the
                // window closes.
                Messenger.Default.Send(new LicenseUpdatedMessage());
                (window as ICloseable)?.Close();
            }
            else
            {
                // Auto Activation failed.
                IsAutoActivationProcess = false;
                HandleLicenseError(response, PhoenixStrings.ErrorAutoLicensingTitle);
            }
        }

        /// <summary>
        /// Uses the server's error messages when there are any. A null response or an empty message
        /// string falls back to the generic licensing message. The title tells manual failures
        /// apart from automatic ones.
        /// </summary>
        private void HandleLicenseError(SerenityResponse response, string title)
        {
            string error = response?.GetErrorMessages();
            if (!string.IsNullOrEmpty(error))
            {
                _windowMgr.ShowErrorDialog(title, error);
            }
            else
            {
                _windowMgr.ShowErrorDialog(title, PhoenixStrings.ErrorLicensingMessage);
            }
        }

        /// <summary>
        ///     Function that is executed when the ICommand is invoked.
        /// </summary>
        /// <param name="window">The window object.</param>
        private void ExecuteCancelCommand(object window)
        {
            (window as ICloseable)?.Close();
        }

        /// <summary>
        ///     Function that indicates whether or not the ICommand should be enabled.
        /// </summary>
        /// <param name="window">The window object.</param>
        private bool CanExecuteAutoActivationCommand(object window)
        {
            // The window parameter is ignored. An ID that is empty or only spaces, for example "
            // ", keeps the command disabled.
            return !string.IsNullOrWhiteSpace(_activationId);
        }
    }
}
