using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Dialogs.ExpirationWarning;
using Dranetia.Phoenix.UI.Alerts;
using Dranetia.Phoenix.UI.Cell.Ptz;
using Dranetia.Phoenix.UI.Dialogs;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Prime;
using Dranetia.Phoenix.UI.Prime.Configuration;
using Dranetia.Phoenix.UI.Prime.SourceList;
using Dranetia.Phoenix.UI.Prime.User;
using Dranetia.Phoenix.UI.Tab;
using Dranetia.Phoenix.UI.Tab.Investigation;
using Dranetia.Phoenix.UI.Tab.MonitorWallTab;
using Dranetia.Phoenix.UI.Tab.TabMode;
using Dranetia.Phoenix.UI.Tags;
using Dranetia.Phoenix.UI.ViewModel;
using System.Collections.Generic;
using System.Windows;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Shared.Dialogs;

namespace Dranetia.Phoenix.UI.Util.WindowManager
{
    using Exports;
    using Tab.MonitorWallTab;
    using Dranetia.Serenity.Messages;

    /// <summary>
    /// Interface to display pop-up windows and dialogs.
    /// </summary>
    public interface ICustomUiComponent
    {
        /// <summary>
        /// Display the about window.
        /// </summary>
        void ShowAboutWindow();

        /// <summary>
        /// Display the configure workstation dialog.
        /// </summary>
        /// <param name="configurationWindowViewModel">View Model to configure workstation.</param>
        void ShowConfigureWorkstationWindow(ConfigureWorkstationWindowViewModel configurationWindowViewModel);

        /// <summary>
        /// Display the configure server dialog.
        /// </summary>
        /// <param name="configureSiteConnectionWindowViewModel">View Model to configure server connection.</param>
        /// <returns>True if user chooses to continue, null if dialog is cancelled otherwise false.</returns>
        bool? ShowConfigureSystemConnectionWindow(ConfigureSystemConnectionWindowViewModel configureSiteConnectionWindowViewModel = null, Window parentWindow = null);

            /// <summary>
            /// Display the dialog to export server list.
            /// </summary>
            /// <param name="exportSiteListWindowViewModel">View Model to export server list.</param>
        void ShowExportSiteListWindow(ExportSystemListWindowViewModel exportSiteListWindowViewModel, Window parentWindow = null);

        /// <summary>
        /// Display the dialog to import server list.
        /// </summary>
        /// <param name="importSiteListWindowViewModel">View Model to import server list.</param>
        void ShowImportSiteListWindow(ImportSystemListWindowViewModel importSiteListWindowViewModel, Window parentWindow = null);

        /// <summary>
        /// Display the local admin login dialog.
        /// </summary>
        /// <param name="adminLoginWindowViewModel">View Model to show admin login dialog.</param>
        /// <returns>True if user chooses to continue, null if dialog is cancelled, otherwise false.</returns>
        bool? ShowLocalAdminLoginDialog(AdminLoginWindowViewModel adminLoginWindowViewModel);

        /// <summary>
        /// Display the user credentials dialog.
        /// </summary>
        /// <param name="userCredentialsWindowViewModel">View Model to show user credentials dialog.</param>
        /// <returns>True if user chooses to continue, null if dialog is cancelled, otherwise false.</returns>
        bool? ShowUserCredentialsDialog(UserCredentialsWindowViewModel userCredentialsWindowViewModel);

        /// <summary>
        /// Display the change password window.
        /// </summary>
        /// <param name="changePasswordViewModel">View Model to change the password.</param>
        void ShowChangePasswordWindow(ChangePasswordWindowViewModel changePasswordViewModel);

        /// <summary>
        /// Display the custom shortcuts editing window.
        /// </summary>
        void ShowCustomShortcutsWindow();

        /// <summary>
        /// Display the document viewer window.
        /// </summary>
        /// <param name="filePath">The path of the document to show.</param>
        /// <param name="defaultFilePath">Optional. The path of the fallback document.</param>
        void ShowDocumentViewerWindow(string filePath, string defaultFilePath = null);

        /// <summary>
        /// Show the edit datasource dialog.
        /// </summary>
        /// <param name="dataSourceModel">The datasource model to edit.</param>
        /// <param name="bOpenOnActiveTab">"True to show this dialog on the active tab, otherwise false to show on the same tab as the datasource."</param>
        void ShowEditDataSourceDialog(OccDataSourceModel dataSourceModel, bool bOpenOnActiveTab);

        /// <summary>
        /// Display the export-archive window.
        /// </summary>
        void ShowExportArchiveWindow();

        /// <summary>
        /// Display the export trash bin window.
        /// </summary>
        void ShowExportsTrashBinWindow();

        /// <summary>
        /// Show the matrix settings for a cell with a configurable multi monitor matrix (e.g. VideoWall plugin)
        /// </summary>
        /// <param name="monitorConfigurationViewModel">The monitor configuration view model to edit.</param>
        void ShowMonitorConfigurationWindow(MonitorConfigurationWindowViewModel monitorConfigurationViewModel);

        /// <summary>
        /// Opens the saved view launcher at the given position and returns its window.
        /// </summary>
        Window ShowSavedViewLauncherWindow(SavedViewLauncherPosition savedViewLauncherPosition);

        /// <summary>
        /// Display the saved views window.
        /// </summary>
        void ShowSavedViewsWindow();

        /// <summary>
        /// Show add preset window
        /// </summary>
        /// <param name="addPresetWindowViewModel">The add preset view model</param>
        void ShowAddPresetWindow(AddPresetWindowViewModel addPresetWindowViewModel);

        /// <summary>
        /// Show save preset window
        /// </summary>
        /// <param name="savePresetViewModel">The save preset view model</param>
        void ShowSavePresetWindow(SavePresetWindowViewModel savePresetViewModel);

        /// <summary>
        /// Display the event viewer not found custom dialog.
        /// </summary>
        void ShowEventViewerNotFoundDialog();

        /// <summary>
        /// Display the custom server error dialog.
        /// </summary>
        void ShowServerErrorDialog();

        /// <summary>
        /// Display an error dialog.
        /// </summary>
        /// <param name="viewModel">The dialog's view model.</param>
        void ShowErrorDialog(ErrorDialogViewModel viewModel);

        /// <summary>
        /// Present the shared display shutdown dialog.
        /// </summary>
        void ShowSharedDisplayExitDialog();

        /// <summary>
        /// Show start export dialog
        /// </summary>
        /// <param name="viewModel"></param>
        /// <param name="ownerWindow"></param>
        void ShowStartExportDialog(StartExportDialogViewModel viewModel, Window ownerWindow = null);
    
        /// <summary>
        /// Display the quick export dialog.
        /// </summary>
        /// <param name="viewModel">The dialog's view model.</param>
        /// <param name="ownerWindow">The dialog's parent window.</param>
        void ShowCustomQuickExportDialog(CustomQuickExportDialogViewModel viewModel, Window ownerWindow = null);

        /// <summary>
        /// Display the add new clip dialog.
        /// </summary>
        /// <param name="viewModel">The dialog's view model.</param>
        /// <param name="ownerWindow">The dialog's parent window.</param>
        void ShowAddNewClipDialog(AddNewClipDialogViewModel viewModel, Window ownerWindow = null);

        /// <summary>
        /// Show the Tab Save As dialog
        /// </summary>
        /// <param name="tabSaveAsWindowViewModel">The view model to use</param>
        /// <param name="ownerWindow">The owner window</param>
        void ShowTabSaveAsWindow(TabSaveAsWindowViewModel tabSaveAsWindowViewModel, Window ownerWindow);

        /// <summary>
        /// Display the tags dialog.
        /// </summary>
        /// <param name="tagsWindowViewModel">The dialog's view model.</param>
        void ShowTagsWindow(TagsWindowViewModel tagsWindowViewModel);

        /// <summary>
        /// Display the tag results dialog.
        /// </summary>
        /// <param name="tagsResultsDialogViewModel">The dialog's view model.</param>
        /// <returns>True if View changed, otherwise false.</returns>
        bool ShowTagsResultsDialog(TagsResultsDialogViewModel tagsResultsDialogViewModel);

        /// <summary>
        /// Show the User Preferences Window
        /// </summary>
        /// <param name="userPreferencesViewModel">The view model to use</param>
        void ShowUserPreferencesWindow(UserPreferencesWindowViewModel userPreferencesViewModel);

        /// <summary>
        /// Show certificate warning dialog.
        /// </summary>
        /// <param name="certificateWarningDialogViewModel">Certificate warning dialog  ViewModel.</param>
        /// <returns>True if yes button is pressed. False if no button is pressed.</returns>
        bool ShowCertificateWarningDialog(CertificateWarningDialogViewModel certificateWarningDialogViewModel);

        /// <summary>
        /// Opens up the create folder tag dialog.
        /// </summary>
        /// <param name="viewModel">The view model for the create folder tag dialog.</param>
        bool ShowAddFolderTagDialog(AddFolderTagDialogViewModel viewModel, Window ownerWindow = null);

        /// <summary>
        /// Opens up the edit folder tag dialog.
        /// </summary>
        /// <param name="viewModel">The view model for the edit folder tag dialog.</param>
        bool ShowEditFolderTagDialog(EditFolderTagDialogViewModel viewModel, Window ownerWindow = null);

        /// <summary>
        /// Display expiration warning dialog, including features and support which these licenses enable/license/
        /// This is the machine license.
        /// 
        /// Features which are set to expire will warn the username logged in. 
        /// Support expirations will warn any follow up logins.
        /// </summary>
        /// <param name="licenseExpirations">List of licenses that are about to expire.</param>
        /// <param name="showSystemNames">If true, convenient if more than one system could be in danger.</param>
        /// <param name="dialogType">Type of dialog to show (Support, Dismissible Feature Warning, Non-Dismissible Feature Warning.</param>
        void ShowExpirationWarningDialog(IList<LicenseExpirationModel> licenseExpirations, bool showSystemNames, ExpirationWarningDialogType dialogType);

        /// <summary>
        /// Create the alerts banner window.
        /// </summary>
        /// <param name="viewMode">The view mode of the alerts banner.</param>
        /// <returns>The alerts banner window.</returns>
        AlertsBannerWindow NewAlertsBannerWindow(AlertsViewMode viewMode);

        /// <summary>
        /// Show the login window.
        /// </summary>
        LoginWindow NewLoginWindow();

        /// <summary>
        /// Show the event viewer window.
        /// </summary>
        void ShowEventViewerWindow();

        /// <summary>
        /// Register window for global keyboard tracking
        /// </summary>
        /// <param name="window">Window to register for keyboard tracking</param>
        void RegisterWindow(Window window);

        /// <summary>
        /// Show the seserenity session error message box
        /// </summary>
        /// <param name="message">The seserenity session expired message.</param>
        void ShowUserSessionErrorDialog(SerenitySessionExpiredMessage message = null);

        /// <summary>
        /// Create and show a window of the requested type.
        /// </summary>
        /// <typeparam name="T">The type of window to show.</typeparam> 
        /// <param name="singleInstance">If true, will only open a new window if a window of that type does not exist.  If false, always opens a new window.</param>
        /// <param name="windowPositionSettingKey">Optional.  Used to update the user settings file on window close.</param>
        /// <param name="viewModel">Optional.  All windows have a default view model, this allows you to use the provided ViewModel.</param>
        T ShowWindow<T>(bool singleInstance = false, string windowPositionSettingKey = null, SeViewModelBase viewModel = null) where T : Window;

            /// <summary>
            /// Show a new PrimeWindow.
            /// </summary>
            /// <param name="windowPosition">The position to load the window.</param>
            /// <param name="height">The height of the prime window.</param>
            /// <returns>The prime window.</returns>
            PrimeWindow NewPrimeWindow(Point? windowPosition, double? height);

            /// <summary>
            /// Updates the given PrimeWindow position and helpful context information from a window context.
            /// </summary>
            /// <param name="windowContext">The window context from a saved physical window.</param>
            /// <returns>The prime window.</returns>
            PrimeWindow UpdatePrimeWindowLocation(WindowContext windowContext);

            /// <summary>
            /// Creates a new TabWindow physical window.
            /// </summary>
            /// <param name="windowContext">The window configuration information.</param>
            /// <param name="show">True to show the window, false to create the window and wait to show it.</param>
            /// <typeparam name="TViewModel">The type of viewModel to open in the TabWindow.  The viewmodel must inherit from from TabViewModelBase.</typeparam>>
            /// <returns>The new TabWindow with the specified viewModel type.</returns>
            TabWindow NewTabWindow<TViewModel>(WindowContext windowContext, bool show) where TViewModel : SeViewModelBase;

        /// <summary>
        /// Select event window
        /// </summary>
        /// <param name="selectedSituations">Optional. The previously selected list of situations.</param>
        /// <returns>The select event window.</returns>
        SelectEventWindowViewModel ShowSelectEventWindow(IList<SituationModel> selectedSituations = null);
    }
}
