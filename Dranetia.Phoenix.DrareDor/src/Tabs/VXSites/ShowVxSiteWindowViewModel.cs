using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf; 
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.Common.Validation;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Tabs.Reports;
using Dranetia.Phoenix.DrareDor.Utils;
using Dranetia.Phoenix.Shared.Dialogs;
using Dranetia.Serenity.Exceptions;
using Log = Dranetia.Phoenix.Common.Logging.Log;
using Dranetia.Phoenix.Common.Extensions;

namespace Dranetia.Phoenix.DrareDor.Tabs.VXSites
{
    /// <summary>
    /// ViewModel for Add New VX Site window.
    /// </summary>
    public class ShowVxSiteWindowViewModel : CommonViewModelBase
    {
        private readonly IGlobalWindowManager _windowMgr;
        private readonly IGrpcClientService _grpcClient;
        private readonly ISerenityClientService _serClient;
        private readonly ISiteListManager _siteManager;
        private readonly ILoginInitializer _loginInitializer;
        private readonly IUserLoginService _userLoginService;
        private readonly IReportsManager _reportsManager;
        private readonly ISchedulerFactory _schedulerFactory;
        private readonly ServerAddressFormat _serverAddressValidator = new ServerAddressFormat();
        private bool _isUpdateInProgress;
        private bool _isAddVxSystem;
        private DrareDorSiteModel _originalSiteInfo;

        /// <summary>
        /// Initializes a new instance of the <see cref="ShowVxSiteWindowViewModel"/> class.
        /// </summary>
        /// <param name="windowMgr">The global window manager.</param>
        /// <param name="client">The grpc client service.</param>
        /// <param name="serClient">The Serenity client service.</param>
        /// <param name="siteManager">Service exposing the manipulation of the selected site list.</param>
        /// <param name="loginInitializer">The login initializer object.</param> 
        /// <param name="userLoginService">The user login service object.</param>
        /// <param name="reportsManager">The reports manager object.</param>
        /// <param name="schedulerFactory">The scheduler factory object.</param>
        public ShowVxSiteWindowViewModel(IGlobalWindowManager windowMgr, IGrpcClientService client, ISerenityClientService serClient, ISiteListManager siteManager, ILoginInitializer loginInitializer, IUserLoginService userLoginService, IReportsManager reportsManager, ISchedulerFactory schedulerFactory)
        {
            _windowMgr = windowMgr;
            _grpcClient = client;
            _serClient = serClient;
            _siteManager = siteManager;
            _loginInitializer = loginInitializer;
            _userLoginService = userLoginService;
            _reportsManager = reportsManager;
            _schedulerFactory = schedulerFactory;

            // New sites default to port 443. An assigned OriginalSiteInfo replaces this object
            // together with its port.
            CurrentSiteInfo.Port = 443;

            AddNewVxSiteCommand = new AsyncDelegateCommand<object>(ExecuteAddNewVxSiteCommand, CanExecuteAddNewVxSiteCommand);
            CancelCommand = new RelayCommand<object>(ExecuteCancelCommand, CanExecuteCancelCommand);
        }

        /// <summary>
        /// Gets the AddNewVxSiteCommand.
        /// </summary>
        public IAsyncCommand<object> AddNewVxSiteCommand { get; private set; }
        
        /// <summary>
        /// Gets the CancelCommand.
        /// </summary>
        public ICommand CancelCommand { get; private set; }
        
        public DrareDorSiteModel OriginalSiteInfo
        {
            get { return _originalSiteInfo; }
            set
            {
                if (Set(ref _originalSiteInfo, value))
                {
                    // The dialog edits a clone, so the original can be compared in
                    // CanExecuteAddNewVxSiteCommand and stays unchanged if the user cancels. A
                    // null original gives a null CurrentSiteInfo.
                    CurrentSiteInfo = OriginalSiteInfo?.Clone() as DrareDorSiteModel;
                }
            }
        }

        internal DrareDorSiteModel _currentSiteInfo = new DrareDorSiteModel();
        public DrareDorSiteModel CurrentSiteInfo
        {
            get { return _currentSiteInfo; }
            set
            {
                if (Set(ref _currentSiteInfo, value))
                {
                    // We are using CurrentSiteInfo as a place to save data while user is entering information into the input fields.
                    // Send notify change event so transition can occur on button state / button text on Add/Edit dialog.
                    NotifyPropertyChanged(nameof(IsNotEditMode));
                }
            }
        }
        
        /// <summary>
        /// Gets the result of the add operation.
        /// </summary>
        public AddSiteResponseType Result { get; private set; }
        /// <summary>
        /// Gets the result of the server update.
        /// </summary>
        public UpdateSiteResponseType UpdateResult { get; private set; }
        
        /// <summary>
        /// Gets the information about the update operation. Determines if the Add and Cancel buttons should be enabled.
        /// </summary>
        public bool IsUpdateInProgress
        {
            get { return _isUpdateInProgress; }
            private set { Set(ref _isUpdateInProgress, value); }
        }

        /// <summary>
        /// Gets or sets whether this dialog is being used for Add a new VX system or for editing an existing VX system.
        /// </summary>
        public bool IsAddVxSystem
        {
            get { return _isAddVxSystem; }
            set { Set(ref _isAddVxSystem, value); }
        }

        /// <summary>
        /// Gets a flag indicating whether or not this ViewModel is using for adding a new VX site or for editing an existing.
        /// </summary>
        public bool IsNotEditMode => (OriginalSiteInfo == null) || IsAddVxSystem; // Add new Vx system requested, or No systems yet added

        /// <summary>
        /// Gets or sets a value indicating whether this VM is already handling a Serenity exception.
        /// </summary>
        public bool IsHandlingSerenityException { get; set; }
        
        /// <summary>
        /// Gets or sets the collection of VX Site Details.
        /// </summary>
        public ObservableCollection<SystemModel> VxSiteDetailsCollection { get; set; }

        /// <summary>
        /// Save the state of whether we've reset the password.
        /// </summary>
        public bool IsPasswordReset { get; set; }

        /// <summary>
        /// Cleans up all resources used.
        /// </summary>
        public override void Cleanup()
        {
            VxSiteDetailsCollection.Clear();
            IsCleanedUp = true;
            // IsCleanedUp is set before the base cleanup runs. VxSiteDetailsCollection must
            // already be assigned, or Clear throws.
            base.Cleanup();
        }
        
        private bool CanExecuteAddNewVxSiteCommand(object parameter)
        {
            // The command parameter is an array holding the password field and the window, and
            // nothing can run while a save is in progress.
            if (parameter == null || IsUpdateInProgress)
            {
                return false;
            }

            var passwordProvider = parameter.GetFirstOrDefault<IHaveMaskedText>(false);

            // we are editing an existing system, validate that we have something to add...
            if (OriginalSiteInfo != null) // editing
            {
                // CurrentSiteInfo is null when the site came from an addon or partner and its
                // details could not be read, so Save stays disabled. Otherwise Save stays disabled
                // until the username, the certificate warning setting or the password differs from
                // the original, or the password has been reset.
                if (CurrentSiteInfo == null || // from addon or partner fail to get site details
                    (OriginalSiteInfo.Username == CurrentSiteInfo.Username && OriginalSiteInfo.WarnOnInsecureCertificate == CurrentSiteInfo.WarnOnInsecureCertificate && !IsPasswordReset && OriginalSiteInfo.Password == passwordProvider.MaskedText))
                {
                    return false;
                }
            }
            // The port must be within 1 to 65535, and the address, username and masked password
            // must not be empty.
            return IsValidSiteInfo(parameter.GetFirstOrDefault<IHaveMaskedText>(false));
        }

        /// <summary>
        /// Displays the change password window.
        /// </summary>
        /// <param name="changePasswordViewModel">Change password view model.</param>
        /// <param name="systemModel">System model.</param>
        /// <returns>Boolean value if password is updated successfully or not.</returns>
        protected bool PerformChangePassword(ChangePasswordWindowViewModel changePasswordViewModel, SystemModel systemModel)
        {
            //display Change Password dialog...
            _windowMgr.ShowChangePasswordWindow(changePasswordViewModel);

            // Success dialog has been already shown by Change Password dialog
            if (changePasswordViewModel.ShowSuccessMessage)
            {
                //if changed, update the password field and try again...
                systemModel.Password = changePasswordViewModel.NewPassword;
            }
            return changePasswordViewModel.ShowSuccessMessage;
        }

        /// <summary>
        /// Executes the AddNewVxSiteCommand.
        /// </summary>
        /// <param name="parameter">The command parameter provided in the XAML.</param>
        /// <returns>A task representing the asynchronous operation.</returns>
        private async Task ExecuteAddNewVxSiteCommand(object parameter)
        {
            _userLoginService.CheckWorkstationAccountStatus();
            var commandParameters = (object[])parameter;
            ICloseable windowParam = parameter.GetFirstOrDefault<ICloseable>(false);
            var passwordField = parameter.GetFirstOrDefault<IHaveMaskedText>(false);
            // The password is read from the masked field at execution time, because the field is
            // not bound to CurrentSiteInfo.
            CurrentSiteInfo.Password = passwordField.MaskedText;
            // Add mode covers both an explicit add request and the case with no original site, so
            // update means an original exists and IsAddVxSystem is false.
            var isUpdate = !IsNotEditMode;
            var failedToChangeVxSystemToolTip = isUpdate ? PhoenixStrings.FailedToUpdateVxSystem : PhoenixStrings.FailedToAddVxSystem;
            // This disables both Save and Cancel through their CanExecute checks. The finally
            // block always clears it, including on the early returns.
            IsUpdateInProgress = true;

            try
            {               
                // The probe runs for both add and update. Only UnableToConnect and the credential
                // error below stop the save. Other error statuses fall through.
                var result = await _serClient.ProbeSite(CurrentSiteInfo);
                if (result.Status == SiteStatus.UnableToConnect)
                {
                    _windowMgr.ShowErrorDialog(failedToChangeVxSystemToolTip, string.Format(PhoenixStrings.VxCoreFailedConnectionErrorMessage, CurrentSiteInfo.Address));
                    // The password is cleared after a failed connection so the user has to type it
                    // again before Save is enabled.
                    passwordField.Clear();
                    return;
                }
                else if ( result.Status == SiteStatus.Error )
                {
                    // Each pass shows the change-password dialog and probes again with the new
                    // password, so this repeats until the system stops offering a password change
                    // or the user cancels. A null result or a missing exception or error also ends
                    // the loop.
                    while (result?.SerException?.SerenityError?.CanChangePassword == true)
                    {
                        ChangePasswordWindowViewModel changePasswordForm = new ChangePasswordWindowViewModel(_schedulerFactory, result.SerException?.SerenityError, CurrentSiteInfo.Username, CurrentSiteInfo.SystemListDisplayName, false);
                        if (!this.PerformChangePassword(changePasswordForm, CurrentSiteInfo))
                        {
                            break;
                        }
                        // PerformChangePassword already sets the new password on this same object.
                        // Setting it again here keeps the next probe using the new password.
                        CurrentSiteInfo.Password = changePasswordForm.NewPassword;
                        result = await _serClient.ProbeSite(CurrentSiteInfo);
                    }

                    // We want LEGACY_TRANSPORT_MISSING_CREDENTIALS_GIVEN only when the username/password is wrong (or missing)
                    // However, this code path is only triggered if there are Warnings; so when the username/password are valid, yet the certificate is invalid for instance, GIVEN is returned as well
                    if (result?.SerException?.Code == SerenityCode.LEGACY_TRANSPORT_MISSING_CREDENTIALS_GIVEN )
                    {
                        _windowMgr.ShowErrorDialog(failedToChangeVxSystemToolTip, string.Format(PhoenixStrings.VxCoreFailedConnectionErrorMessage, CurrentSiteInfo.Address));
                        passwordField.Clear();
                        return;
                    }
                }
                
                // Edit site with the same VX System that is currently being used as the profile site. 
                // On successful update, make the originally clicked site profile site.
                if( isUpdate ) 
                {
                    // When the edited system is the selected profile site and the probe still
                    // reports LEGACY_TRANSPORT_MISSING_CREDENTIALS_GIVEN, the dialog closes
                    // without saving, unless a Serenity exception is already being handled.
                    if (string.Equals(CurrentSiteInfo?.SystemId ?? string.Empty, _siteManager.SelectedSite?.SystemId ?? string.Empty) && result.SerException?.SerenityError?.Code == SerenityCode.LEGACY_TRANSPORT_MISSING_CREDENTIALS_GIVEN && !IsHandlingSerenityException)
                    {
                        windowParam?.Close();
                        return;
                    }
                }

                CurrentSiteInfo.Id = result.Id;
                // When the system reports no name, the address is used as the name.
                CurrentSiteInfo.Name = result.Name ?? CurrentSiteInfo.Address;
                // Try to update site
                if( isUpdate )
                {
                    try
                    {
                        await _grpcClient.UpdateSites(CurrentSiteInfo);
                        UpdateResult = UpdateSiteResponseType.UPDATED;
                    }
                    catch (Exception e)
                    {
                        Log.Error("Update VX System failed", e, "D:\\a\\1\\s\\VSA_vx_phoenix\\DrareDor\\Tabs\\VXSites\\ShowVxSiteWindowViewModel.cs", "ExecuteAddNewVxSiteCommand", 321);
                        UpdateResult = UpdateSiteResponseType.FAILED;
                    }

                    // A status dialog is shown on both success and failure, but the window closes
                    // only when the update succeeded, so the user can retry after a failure.
                    if (ShowStatusDialogForUpdate())
                    {
                        // our update site result was success 
                        // then check if you changed the selected VX site 
                        // try to login
                        if (string.Equals(_siteManager.SelectedSite.SystemId, CurrentSiteInfo.SystemId))
                        {
                            // update site and selected site in siteCollection to ensure we can change the timeline
                            var loginSucceeded = await _loginInitializer.LoginAndInitialize(CurrentSiteInfo); // only logs in if needed!
                            // If the new login fails, the local network entry from the master list
                            // becomes the selected site, so no site with rejected credentials
                            // stays selected.
                            _siteManager.SelectedSite = loginSucceeded ? CurrentSiteInfo : _siteManager.MasterList.Find(ViewContexts.LOCAL_NETWORK.ToString());
                        }
                        windowParam?.Close();
                    }
                }
                else
                {
                    // We try to add even if we didn't connect, because otherwise the user would have to re-enter dummy information on a system that isn't added yet.
                    try
                    {
                        // The add is sent even when the probe only returned an error status, so
                        // the entered data is not lost.
                        Result = await _grpcClient.AddSites(CurrentSiteInfo);
                        switch (Result)
                        {
                            case AddSiteResponseType.ADDED:
                                // Successful add site request, load associated grids if they exist
                                await _reportsManager.Refresh();
                                break;
                        }
                    }
                    catch (Exception e)
                    {
                        Log.Error("Add VX System failed", e, "D:\\a\\1\\s\\VSA_vx_phoenix\\DrareDor\\Tabs\\VXSites\\ShowVxSiteWindowViewModel.cs", "ExecuteAddNewVxSiteCommand", 348);
                        Result = AddSiteResponseType.FAILED;
                    }

                    // The window stays open on DUPLICATE or failure so the user can correct the
                    // entry.
                    if (ShowStatusDialogForAdd())
                    {
                        windowParam?.Close();
                    }
                }
            }
            finally
            {
                IsUpdateInProgress = false;
            }
        }

        /// <summary>
        /// Checks the state to determine if the cancel command can occur.
        /// </summary>
        /// <param name="arg">The command parameter provided in the XAML. Unused.</param>
        /// <returns>Boolean value determining if the cancel command should be allowed.</returns>
        private bool CanExecuteCancelCommand(object arg)
        {
            return !IsUpdateInProgress;
        }

        /// <summary>
        /// Executes the CancelCommand.
        /// </summary>
        /// <param name="parameter">The command parameter provided in the XAML.</param>
        private void ExecuteCancelCommand(object parameter)
        {
            var windowParam = parameter as ICloseable;
            // Both results are set to CANCEL so the caller can tell a cancel apart from an add or
            // update that was attempted, whichever mode the dialog was in.
            Result = AddSiteResponseType.CANCEL;
            UpdateResult = UpdateSiteResponseType.CANCEL;
            windowParam?.Close();
        }

        /// <summary>
        /// Shows the appropriate dialog when an VX site has been added or not.
        /// </summary>
        /// <returns>Returns true if Add was successful</returns>
        private bool ShowStatusDialogForAdd()
        {
            bool success = false;
            switch (Result)
            {
                case AddSiteResponseType.ADDED:
                    success = true;
                    break;
                case AddSiteResponseType.DUPLICATE:
                    _windowMgr.ShowErrorDialog(PhoenixStrings.FailedToAddVxSystem, string.Format(PhoenixStrings.VxSiteDuplicateMessage, CurrentSiteInfo.Address));
                    break;
                default:
                    _windowMgr.ShowErrorDialog(PhoenixStrings.FailedToAddVxSystem, string.Format(PhoenixStrings.VxCoreFailedAddErrorMessage, CurrentSiteInfo.Address));
                    break;
            }
            return success;
        }

        /// <summary>
        /// Shows the appropriate dialog when a VX site has been updated or not.
        /// </summary>
        /// <returns>Returns true if Update was successful</returns>
        private bool ShowStatusDialogForUpdate()
        {
            bool success = false;

            if (UpdateResult == UpdateSiteResponseType.UPDATED)
            {
                ConfirmationDialogViewModel confirmationDialog = new ConfirmationDialogViewModel(
                    PhoenixStrings.UpdateDialogTitle,
                    string.Format(PhoenixStrings.VxSiteUpdatedMessage, CurrentSiteInfo.Address),
                    new DialogButtonDefault(PhoenixStrings.OkButton, null, null)
                );
                _windowMgr.ShowConfirmationDialog(confirmationDialog);
                success = true;
            }
            else
            {
                _windowMgr.ShowErrorDialog(PhoenixStrings.FailedToUpdateVxSystem, string.Format(PhoenixStrings.VxSiteUpdateFailedMessage, CurrentSiteInfo.Address));
            }

            return success;
        }

        /// <summary>
        /// We disable the Add button until all these criteria are met.
        /// All fields are mandatory.
        /// The IP address must be in a valid IP format.
        /// The Port specified in Serenity must be in a valid port range between 1 and 65535.
        /// The username field cannot be blank.
        /// The password field cannot be blank.
        /// </summary>
        /// <returns> Boolean value indicating if the site info is valid</returns>
        private bool IsValidSiteInfo(IHaveMaskedText passwordProvider)
        {
            return CurrentSiteInfo != null
                   && !string.IsNullOrEmpty(CurrentSiteInfo.Address)
                   && _serverAddressValidator.IsValid(CurrentSiteInfo.Address)
                   && CurrentSiteInfo.Port > 0 && CurrentSiteInfo.Port <= 65535
                   && !string.IsNullOrEmpty(CurrentSiteInfo.Username)
                   && passwordProvider != null
                   && !string.IsNullOrEmpty(passwordProvider.MaskedText);
        }
    }
}
