/*
 * Logs a user into a site through the Serenity client and then refreshes the stored site model.
 * AuthenticateAndUpdateSite runs the authentication call inside a callback of a progress window
 * and polls a flag until that callback finishes. It then copies the site name, the version and the
 * permissions from the response into the model, and stores a rename or version change through the
 * gRPC client. LoginAndInitialize drives the flow: it authenticates, may run the basic setup
 * window and authenticate again, and passes any login exception to the inherited
 * HandleLoginException. When the error allows a password change and handling succeeds, the whole
 * flow is repeated. The protected overrides give the base class its authentication, password
 * change, failure message and change-password view model.
 */
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.DrareDor.Components.Dialogs;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using Dranetia.Phoenix.Shared.Dialogs;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Serenity.Exceptions;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.DrareDor.Utils
{
    public class LoginInitializer : LoginInitializerBase, ILoginInitializer
    {
        #region Members
        private readonly IGlobalWindowManager _windowMgr;
        private readonly ISerenityClientService _serClient;
        private readonly IGrpcClientService _grpcClient;
        private readonly IUserLoginService _userLoginService;

        #endregion

        #region Constructors

        /// <summary>
        /// The base class receives schedulerFactory and exposes it again as schedulerFactory, which
        /// GetChangePasswordWindowViewModel passes on.
        /// </summary>
        public LoginInitializer(IGlobalWindowManager windowManager, ISerenityClientService serclient, IGrpcClientService grpcClient,
            ISchedulerFactory schedulerFactory, IUserLoginService userLoginService) : base (schedulerFactory)
        {
            _windowMgr = windowManager;
            _serClient = serclient;
            _grpcClient = grpcClient;
            _userLoginService = userLoginService;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns true when the final status is Ready. When a login exception is present, the
        /// result of HandleLoginException is returned instead. Retries go through recursion, which
        /// ends once the handler returns false or the error no longer allows a password change.
        /// </summary>
        public override async Task<bool> LoginAndInitialize(SystemModel systemDetails)
        {
            try
            {
                var response = await AuthenticateAndUpdateSite(systemDetails);
                // A Ready site without a company name goes through the setup window, and the new
                // response fully replaces the first one.
                if (response.Status == SiteStatus.Ready && !response.HasCompanyNameAssigned)
                {
                    response = await ConfigureAndAuthenticate(systemDetails);
                }

                // If AuthenticateAndUpdateSite returned null, reading Status above already threw,
                // and the catch below turns that into false.
                if (response.SerException != null)
                {
                    var result =  await HandleLoginException(response.SerException, systemDetails);
                    // Only a password-change error with a handled result leads to a fresh login
                    // with the updated model; any other handled exception just returns the
                    // handler's result.
                    if (response.SerException.SerenityError.CanChangePassword && result)
                    {
                        return await LoginAndInitialize(systemDetails);
                    }

                    return result;
                }

                return response.Status == SiteStatus.Ready;
            }
            catch (Exception exception)
            {
                Log.DebugException("Exception occurred while connecting with " + systemDetails.Name + " : " + systemDetails.Address,exception);
                return false;
            }
        }

        /// <summary>
        /// Gives the base class a pass or fail outcome only; an exception carried in the response
        /// counts as failure.
        /// </summary>
        protected override async Task<bool> Authenticate(SystemModel systemModel)
        {
            var response = await AuthenticateAndUpdateSite(systemModel);
            return response.Status == SiteStatus.Ready;
        }

        /// <summary>
        /// ShowSuccessMessage is read after the window call and serves as the success flag. Only on
        /// success is the new password written into the model and saved through UpdateSites.
        /// </summary>
        protected override async Task<bool> PerformChangePassword(ChangePasswordWindowViewModel changePasswordViewModel, SystemModel systemModel)
        {
            _windowMgr.ShowChangePasswordWindow(changePasswordViewModel);
            if (changePasswordViewModel.ShowSuccessMessage)
            {
                systemModel.Password = changePasswordViewModel.NewPassword;
                await _grpcClient.UpdateSites(systemModel);
            }
            return changePasswordViewModel.ShowSuccessMessage;
        }

        /// <summary>
        /// A null message shows nothing, so callers can pass null to suppress the dialog.
        /// </summary>
        protected override void ShowFailedMessage(string errorMessage, string title)
        {
            if (errorMessage != null)
            {
                _windowMgr.ShowConfirmationDialog(new ConfirmationDialogViewModel(title, errorMessage,
                    new DialogButtonCancel(PhoenixStrings.OkButton)));
            }
        }

        protected override ChangePasswordWindowViewModel GetChangePasswordWindowViewModel(SerenityException serenityException, SystemModel systemModel)
        {
            return new DrareDorChangePasswordWindowViewModel(schedulerFactory,
                serenityException.SerenityError, systemModel.Username, systemModel.SystemListDisplayName, _windowMgr);
        }

        /// <summary>
        /// A null or empty role list gives false; one role with Internal set is enough for true.
        /// </summary>
        public bool IsInternalAdmin(System.Collections.Generic.IList<Dranetia.Serenity.Interfaces.ISerRole> roles)
        {
            return roles?.Any(role => role.Internal) == true;
        }

        /// <summary>
        /// Logs in again only when the currently selected site belongs to this user name, compared
        /// case-insensitively; otherwise nothing happens.
        /// </summary>
        public async Task RefreshUserInformation(string userName)
        {
            var site = ViewModel.ViewModelLocator.Resolve<ISiteListManager>().SelectedSite;
            if (site != null && string.Equals(site.Username, userName, StringComparison.OrdinalIgnoreCase))
            {
                await LoginAndInitialize(site);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Returns null if an exception escapes before a response is assigned, and callers must
        /// allow for that.
        /// </summary>
        private async Task<SiteResponseModel> AuthenticateAndUpdateSite(SystemModel systemDetails)
        {
            SiteResponseModel response = null;

            // Any SystemModel that is not a DrareDorSiteModel becomes null here and takes the
            // short branch below.
            var siteDetails = systemDetails as DrareDorSiteModel;

            try
            {
                // Non-site models authenticate with a null site and get no progress window and no
                // site or permission updates.
                if (siteDetails == null)
                {
                    response = await _serClient.Authenticate(null);
                }
                else
                {
                    // Set back to false only in the callback's finally block; the loop below waits
                    // on it.
                    var processing = true;
                    _windowMgr.ShowProcessWindow(PhoenixStrings.VxSiteConnectionMessage, siteDetails.Name,
                                                 null, true, async () =>
                                                 {
                                                     try
                                                     {
                                                     response = await _serClient.Authenticate(siteDetails);

                                                     if (response.Status == SiteStatus.Ready)
                                                     {
                                                         await UpdateSite(siteDetails, response);
                                                         await UpdatePermissionFromResponse(siteDetails, response);
                                                     }
                                                     }
                                                     catch (Exception callbackException)
                                                     {
                                                         Log.DebugException("Exception occured while connecting with "+systemDetails.Name +" : "+systemDetails.Address, callbackException);
                                                     }
                                                     finally
                                                     {
                                                     // The flag is cleared only after both updates, so
                                                     // the caller never reads a half-updated model; if
                                                     // the callback throws, it is still cleared so the
                                                     // loop below ends.
                                                     processing = false;
                                                     _windowMgr.HideProcessWindow();
                                                     }
                                                 });
                    // Polls every 100 ms until the progress window callback finishes, so the
                    // response read below is the one the callback assigned.
                    while (processing)
                    {
                        await Task.Delay(100);
                    }

                    // Authenticating with null after a Ready status without access permission
                    // replaces the response that is returned to the caller.
                    if (response.Status == SiteStatus.Ready && !response.HasAccessPermission)
                    {
                        response = await _serClient.Authenticate(null);
                    }
                    else
                    {
                        // The failure dialog appears only for a non-Ready status with no exception
                        // attached, and only while InsecureServerWarningResult is true.
                        if (response.Status != SiteStatus.Ready && response.SerException == null
                        && _userLoginService.InsecureServerWarningResult)
                        {
                            _windowMgr.ShowConfirmationDialog(new ConfirmationDialogViewModel(
                                PhoenixStrings.VideoXpertFailedDialogTitle,
                                string.Format(PhoenixStrings.VxSiteFailedAccessErrorMessage, siteDetails.Name,
                                    siteDetails.Address),
                                new DialogButtonDefault(PhoenixStrings.OkButton)
                            ));
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Log.DebugException("Exception occured while connecting with "+systemDetails.Name +" : "+systemDetails.Address, exception);
            }

            return response;
        }

        /// <summary>
        /// All of these flags except the manage-situations one are copied straight from the
        /// response; that one needs a separate awaited call to the Serenity client.
        /// </summary>
        private async Task UpdatePermissionFromResponse(DrareDorSiteModel siteModel, SiteResponseModel siteResponseModel)
        {
            siteModel.HasUserManagePermission = siteResponseModel.HasUserPermission;
            siteModel.HasManageRolesPermission = siteResponseModel.HasManageRolesPermission;
            siteModel.HasManageRulesPermission = siteResponseModel.HasManageRulesPermission;
            siteModel.HasManageMonitorWallsPermission = siteResponseModel.HasManageMonitorWallsPermission;
            siteModel.HasManageAnalyticSessionsPermission = siteResponseModel.HasManageAnalyticSessionsPermission;
            siteModel.HasAddUserPermission = siteResponseModel.HasAddUserPermission;
            siteModel.HasAddRolePermission = siteResponseModel.HasAddRolePermission;
            siteModel.HasManageDevicePermission = siteResponseModel.HasManageDevicePermission;
            siteModel.HasManageRecordingPermission = siteResponseModel.HasManageRecordingPermission;
            siteModel.HasManageLicensePermission = siteResponseModel.HasManageLicensePermission;
            siteModel.HasEventsPermission = siteResponseModel.HasEventsPermission;
            siteModel.HasManageSituationPermission = await _serClient.GetManageSituationsPermission();
            siteModel.HasClusterConfigPermission = siteResponseModel.HasClusterConfigPermission;
            siteModel.HasCertificateConfigurationPermission = siteResponseModel.HasCertificateConfigurationPermission;
            siteModel.HasCertificateResetPermission = siteResponseModel.HasCertificateResetPermission;
            siteModel.HasAggregationPermission = siteResponseModel.HasAggregationPermission;
            siteModel.HasManageMapsPermission = siteResponseModel.HasManageMapsPermission;
            siteModel.HasVxElevatePermission = siteResponseModel.HasVxElevatePermission;
        }

        private async Task UpdateSite(DrareDorSiteModel siteModel, SiteResponseModel siteResponseModel)
        {
            // Because && binds tighter than ||, this returns when either argument is null or when
            // both the name and the version already match. For example, the same name with a
            // different version still updates. A null model name or version counts as a mismatch.
            if (siteModel == null || siteResponseModel == null ||
                (siteModel.Name?.Equals(siteResponseModel.Name) ?? false) &&
                (siteModel.Version?.Equals(siteResponseModel.ServerVersion) ?? false))
            {
                return;
            }

            // Name and version are written to the model before UpdateSites stores it.
            siteModel.UpdateSiteName(siteResponseModel.Name);
            siteModel.Version = siteResponseModel.ServerVersion;
            await _grpcClient.UpdateSites(siteModel);
        }
        
        /// <summary>
        /// When the setup window returns true, site models are marked as in initial setup and the
        /// full authentication runs again. When it returns false, the response comes from
        /// authenticating with a null site.
        /// </summary>
        private async Task<SiteResponseModel> ConfigureAndAuthenticate(SystemModel systemDetails)
        {
            if (_windowMgr.ShowBasicSystemSetupWindow(systemDetails))
            {
                if (systemDetails is DrareDorSiteModel site)
                {
                    site.IsInitialSetupInProgress = true;
                }
                return await AuthenticateAndUpdateSite(systemDetails);
            }
            return await _serClient.Authenticate(null);
        }

        #endregion
    }
}
