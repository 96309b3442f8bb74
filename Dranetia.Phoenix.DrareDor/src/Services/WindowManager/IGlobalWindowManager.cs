/*
 * Declares the window and dialog operations that view models call through one shared manager,
 * extending ICommonGlobalWindowManager. Most members show a window and return what the user chose
 * as a bool, nullable bool, response enum or response model, so a caller can branch on save,
 * cancel or failure. Some members only open or close windows, such as the ShowProcessWindow and
 * HideProcessWindow pair. StartApplication and ShowSelectRecordingSourcesWindow return Tasks.
 */
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Dialogs.ExpirationWarning;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.Maps.Models;
using Dranetia.Phoenix.DrareDor.Components.Dialogs;
using Dranetia.Phoenix.DrareDor.Messages;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Models.Interface;
using Dranetia.Phoenix.DrareDor.Tabs;
using Dranetia.Phoenix.DrareDor.Tabs.Config;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.Types;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.ViewModels;
using Dranetia.Phoenix.DrareDor.Tabs.User;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using Dranetia.Phoenix.DrareDor.Tabs.Licensing;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Dranetia.Phoenix.DrareDor.Tabs.Events;
using Dranetia.Phoenix.DrareDor.Tabs.Reports;
using System.Windows.Input;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using Dranetia.Phoenix.DrareDor.Tabs.VxElevate;
using Dranetia.Phoenix.Shared.Dialogs;

namespace Dranetia.Phoenix.DrareDor.Services.WindowManager
{
    public interface IGlobalWindowManager : ICommonGlobalWindowManager
    {
        /// <summary>
        /// Execute the start application
        /// </summary>
        Task StartApplication(Action action = null);

        /// <summary>
        /// Show the login window
        /// </summary>
        void ShowLoginWindow(Action action = null);

        /// <summary>
        /// Show warning dialog
        /// </summary>
        bool ShowWarningDialog(string message);

        /// <summary>
        /// Show confirmation dialog
        /// </summary>
        ConfirmationDialogStatus ShowConfirmationDialog(string message);

        /// <summary>
        /// Show Workstation Account Confirmation dialog
        /// </summary>
        WorkstationConfirmationStatus ShowWorkstationAccountConfirmationDialog();

        /// <summary>
        /// Returns a string rather than a response enum, so the caller reads the outcome from the
        /// returned text alone.
        /// </summary>
        string ShowSaveReportTemplateWindow(string templateId, string defaultName);

        /// <summary>
        /// After sources of the given type are chosen for the selected template, the outcome comes
        /// back as SaveResponseType.
        /// </summary>
        SaveResponseType ShowSelectReportSourceWindow(ReportTemplateModel selectedReportSchema, string reportSourceType);
        
        /// <summary>
        /// The devices and a single system id are passed together. The bool is the window's only
        /// result.
        /// </summary>
        bool ShowEnableDataSourcesWindow(IList<DrareDorDeviceModel> devices, string systemId);

        /// <summary>
        /// Show the resource edit window
        /// </summary>
        DrareDorPermissionSchemaModel ShowResourceEditWindow(object[] permissionSchemas, string permissionName, DrareDorPermissionSchemaModel permissionSchemaMasterList);

        SaveResponseType ShowEditDataSourcesAssociationWindow(IList<DrareDorSituationModel> situations);

        /// <summary>
        /// Show the workstation account created confirmation dialog
        /// </summary>
        void ShowWorkstationAccountCreationWindow();

        /// <summary>
        /// Perform logout action
        /// </summary>
        /// <param name="command">Action to execute</param>
        /// <returns>True if action execute successfully</returns>
        bool PerformLogout(ICommand command);

        /// <summary>
        /// Prompt to exit the application
        /// </summary>
        /// <returns>True if action execute successfully</returns>
        bool PromptToExitApplication();

        /// <summary>
        /// Perform the show change password window action
        /// </summary>
        void ShowChangePasswordWindow(ChangePasswordWindowViewModel changePasswordViewModel);

        void HandleConnectionFailure(bool showExitButton);

        IInvokeDiscoveryRequest ShowDiscoverDeviceWindow();

        AddGenericDeviceMessage ShowCreateGenericDeviceDialog();

        void ShowDiscoverSummaryWindow(DiscoverSummaryModel discoverSummaryModel);

        /// <summary>
        /// Like StartApplication and ShowLoginWindow, it takes an optional Action that defaults to
        /// null.
        /// </summary>
        void ShowSplashScreen(Action action = null);

        /// <summary>
        /// The two overloads differ only by dialogEmphasizedTitle. Both default to no spinner, no
        /// action and no window, and HideProcessWindow is the paired hide call.
        /// </summary>
        void ShowProcessWindow(string dialogTitle, string dialogText, bool isRequiredProgressSpinner = false, Action action = null, ICloseable window = null);

        void ShowProcessWindow(string dialogTitle, string dialogEmphasizedTitle, string dialogText, bool isRequiredProgressSpinner = false, Action action = null, ICloseable window = null);

        void HideProcessWindow();

        /// <summary>
        /// Site defaults to null, so callers may open the window without a site model.
        /// </summary>
        AddSiteResponseType ShowAddNewVxSiteWindow(DrareDorSiteModel site = null);

        /// <summary>
        /// clearPassword and isHandlingSerenityException both default to false, so an ordinary edit
        /// passes only the site.
        /// </summary>
        UpdateSiteResponseType ShowEditVxSiteWindow(DrareDorSiteModel site, bool clearPassword = false, bool isHandlingSerenityException = false);

        /// <summary>
        /// The caller supplies the role list and the permission flag. The window returns an
        /// AddUserResponseModel instead of an enum.
        /// </summary>
        AddUserResponseModel ShowAddNewVxUserWindow(string vxSiteName, ObservableKeyedList<string, DrareDorRoleModel> rolesList, bool hasAssignRolePermission);

        /// <summary>
        /// Every parameter after vxSiteName is optional and defaults to null.
        /// </summary>
        RoleResponseModel ShowAddOrUpdateRoleWindow(string vxSiteName, DrareDorRoleModel selectedRole = null, string headertext = null, string originalRoleId = null);

        UpdateUserResponseType ShowEditVxUserWindow(DrareDorUserModel user, ObservableKeyedList<string, DrareDorRoleModel> rolesList);

        void ShowGlobalUserSettingsWindow();

        AddTimeTableResponseModel ShowAddTimeTableWindow();

        UpdateTimeTableResponseType ShowEditTimeTableWindow(DrareDorTimeTableModel timeTableModel, SelectTimeTablesModel selectTimeTablesModel);

        /// <summary>
        /// One method serves both add and edit, chosen by isEditting, which is false by default.
        /// </summary>
        AddOrEditResponseModel ShowAddOrEditRecordingGroupWindow(DrareDorScheduleModel scheduleModel, bool isEditting = false);

        SelectTimeTablesResponseModel ShowSelectTimeTablesWindow(SelectTimeTablesModel selectTimeTablesModel);
        
        /// <summary>
        /// Returns bool?, so callers must handle null as well as true and false.
        /// </summary>
        bool? ShowRecorderConfigurationWindow(ManageVXSiteRecordersViewModel recordersViewModel);

        /// <summary>
        /// The optional Func&lt;Task&gt; lets the caller pass async work. It defaults to null.
        /// </summary>
        AddTriggerResponseType ShowAddTriggerWindow(DrareDorScheduleModel scheduleModel, string timeTableId, Func<Task> action = null);

        UpdateTriggerResponseType ShowEditTriggerWindow(DrareDorScheduleModel scheduleModel, DrareDorScheduleTriggerModel triggerModel, string timeTableId, Func<Task> action = null);

        /// <summary>
        /// Receives the data-source fetch as a Task instead of a list. The method itself is
        /// awaited, unlike the synchronous window calls.
        /// </summary>
        Task<SelectRecordingSourcesResponseModel> ShowSelectRecordingSourcesWindow(Task<IList<DrareDorDataSourceModel>> dataSourcesTask, IList<string> selectedTags, IList<string> selectedDataSourceIds);

        void ShowErrorDialog(string title, string message);

        bool? ShowAutoDismissConfirmationDialog(AutoDismissConfirmationViewModel viewModel);

        bool? ShowBulletedListConfirmationDialog(BulletedListConfirmationDialogViewModel viewModel, string headerTextEmphasis = null);

        /// <summary>
        /// Show the manage system window
        /// </summary>
        void ShowManageSystemsWindow();

        /// <summary>
        /// Show the about window
        /// </summary>
        void ShowAboutWindow();

        bool ShowBasicSystemSetupWindow(SystemModel systemDetails);

        /// <summary>
        /// Returns a nullable DeviceDeleteOptions, so a null result must be handled apart from any
        /// option value.
        /// </summary>
        DeviceDeleteOptions? ShowDeleteOptionAndConfirmationWindow(DeviceDeleteOptions availableDeleteOption);

        /// <summary>
        /// Four camera-type flags, all false by default, describe the selection the recorder is
        /// being mapped for.
        /// </summary>
        DrareDorDataStorageModel ShowMapDeviceRecorderWindow(bool is3rdPartyCameraSelected = false, bool isClosedAuthCamerasSelected = false, bool isImmersiveCameraSelected = false, bool isVxSRequiredFor3rdParty = false);

        void ShowRecorderAssignmentWindow(List<DrareDorDeviceModel> devicesToAssign);

        /// <summary>
        /// filter defaults to "*.*" and defaultFileName to null. The result comes back as a string.
        /// </summary>
        string ShowSaveFileDialog(string title, string defaultExt, string filter = "*.*", string defaultFileName = null);

        /// <summary>
        /// syncMasterList defaults to true here and in ShowAddDeviceStatusDialog.
        /// </summary>
        void ShowDeviceErrorDialog(List<string> failedHostIds, string title, string message, bool syncMasterList = true);

        /// <summary>
        /// Show the add deviceStatus dialog
        /// </summary>
        void ShowAddDeviceStatusDialog(IList<KeyValuePair<string, ServiceResponse>> deviceStatusList, string title, string message, string systemName,
             DrareDorDataStorageModel mappedRecorder = null, bool syncMasterList = true);

        /// <summary>
        /// Unlike ShowDeviceErrorDialog, the failures arrive as data source models, not host id
        /// strings.
        /// </summary>
        void ShowDataSourceErrorDialog(List<DrareDorDataSourceModel> failedHostIds, string title, string message);

        /// <summary>
        /// Close all non-modal (system status window, etc.) windows from main window view model.
        /// </summary>
        void CloseAllNonModalWindows();

        AutoLicenseResultType ShowAddLicenseActivationWindow();

        void ShowActivationInstructionsWindow();
        DeviceSelection ShowDeviceSelectionOptionWindow(IList<DrareDorDeviceModel> unAuthenticatedDevices);

        /// <summary>
        /// Show the add or edit member system window
        /// </summary>
        bool ShowAddOrEditMemberSystemWindow(DrareDorMemberModel memberModel = null);

        /// <summary>
        /// Show the LDAP test connection window
        /// </summary>
        bool ShowLdapTestConnectionWindow(LdapModel ldapModel);

        /// <summary>
        /// Show the SMTP test connection window
        /// </summary>
        bool ShowSmtpTestConnectionWindow(DrareDorSmtpModel smtpModel);

        /// <summary>
        /// Show the SMS test connection window
        /// </summary>
        bool ShowSmsTestConnectionWindow(DrareDorTwilioModel twilioModel);
        bool? ShowSmsTwilioInfoWindow();

        bool? ShowGetPasswordWindow(GetPasswordDialogViewModel dialogModel);

        void ShowErrorDialogWithBulletedPoints(IList<string> list, string title, string message);

        /// <summary>
        /// Takes per-device ServiceResponse pairs plus a separate list of unsupported devices.
        /// </summary>
        void ShowCommandErrorDialog(string title, IList<KeyValuePair<string, ServiceResponse>> responses, List<string> unSupportedDevices);

        AddTimeTableResponseModel ShowCopyTimeTableWindow(DrareDorTimeTableModel timeTableModel);

        bool? ShowResponseConfigurationWindow(DrareDorRuleModel selectedRule);

        bool ShowTriggerSelectionWindow(string ruleName, RuleTriggerModel ruleTriggerModel, string dialogTitle = null);

        /// <summary>
        /// creatingNewTrigger defaults to false and showSelectTagOption to true. dialogTitle is
        /// optional here and in ShowTriggerSelectionWindow.
        /// </summary>
        bool ShowEventSourceSelectionWindows(string ruleName, RuleTriggerModel ruleTriggerModel, bool creatingNewTrigger = false, string dialogTitle = null, bool showSelectTagOption = true);

        bool ShowSetVideoAssociations(DrareDorDataSourceModel audioSource);

        /// <summary>
        /// This ShowAddMapDialog overload returns a MapDrawingModel for the chosen map type. The
        /// other takes an ImportUtilityViewModel and returns nothing.
        /// </summary>
        MapDrawingModel ShowAddMapDialog(MapTypeSelectionOption mapTypeOption);

        void ShowAddMapDialog(ImportUtilityViewModel viewModel);

        /// <summary>
        /// Both expiration windows take the same license list and allowSnoozing. This one adds
        /// allowDisabling, and the next adds showSiteName.
        /// </summary>
        bool ShowFeatureExpirationWarningWindow(IList<LicenseExpirationModel> licenseExpirations, bool allowDisabling, bool allowSnoozing);

        bool ShowSupExpirationWarningWindow(IList<LicenseExpirationModel> licenseExpirations, bool showSiteName, bool allowSnoozing);

        /// <summary>
        /// ShowReplaceDeviceDialog takes only the old device, while
        /// ShowReplaceDeviceConfirmationDialog needs both old and new.
        /// </summary>
        void ShowReplaceDeviceDialog(DrareDorDeviceModel oldDevice);
        void ShowReplaceDeviceConfirmationDialog(DrareDorDeviceModel oldDevice, DrareDorDeviceModel newDevice);
    }
}
