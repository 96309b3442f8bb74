using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.Interfaces;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Prime;
using Dranetia.Phoenix.UI.Prime.Configuration;
using Dranetia.Phoenix.UI.Tucson.Core;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;

namespace Dranetia.Phoenix.UI.Util
{
    /// <summary>
    /// The central service that creates, shows and tracks the application's windows and dialogs.
    /// </summary>
    public interface IGlobalWindowManager : IWindowManager, ICommonGlobalWindowManager
    {
        /// <summary>
        /// Returns the open windows in an order that callers depend on.
        /// </summary>
        IEnumerable<Window> GetSortedWindows();

        PrimeView PrimeView { get; }
        PrimeViewModel PrimeViewModel { get; }

        /// <summary>
        /// A null position or height leaves that value to the default placement.
        /// </summary>
        PrimeWindow NewPrimeWindow(Point? windowPosition, double? height);
        /// <summary>
        /// Applies the saved location in the window context to the prime window.
        /// </summary>
        PrimeWindow UpdatePrimeWindowLocation(WindowContext windowContext);

        /// <summary>
        /// Creates a new Tab window with the supplied window context
        /// </summary>
        /// <typeparam name="TViewModel">Type of the view model for the window contents</typeparam>
        /// <param name="windowContext">The context that the window should pull directives from</param>
        /// <param name="show">Whether the window should be shown once location and size directives have been applied</param>
        /// <returns></returns>
        Tab.TabWindow NewTabWindow<TViewModel>(WindowContext windowContext, bool show) where TViewModel : ViewModel.SeViewModelBase;

        /// <summary>
        /// Gets a list of all currently open windows of the given type
        /// </summary>
        /// <typeparam name="TWindow">type of window</typeparam>
        /// <returns>A list of currently open windows of the given type</returns>
        IList<TWindow> GetOpenedWindows<TWindow>() where TWindow : Window;

        /// <summary>
        /// Calls Close() on each window instance of the specified window type
        /// </summary>
        /// <typeparam name="TWindow"></typeparam>
        /// <returns></returns>
        Task CloseOpenedWindows<TWindow>(bool performCleanup) where TWindow : Window;

        /// <summary>
        /// Shows the prime window
        /// </summary>
        Task StartApplicationAsync();

        /// <summary>
        /// A null owner means the dialog opens with no owner window.
        /// </summary>
        bool? ShowConfirmationDialog(Common.Dialogs.ConfirmationDialogViewModel viewModel, Serenity.Interfaces.Custom.ISerWindow owner = null);

        /// <summary>
        /// Overload for a plain WPF owner window; null from either overload means the dialog closed
        /// with no choice.
        /// </summary>
        bool? ShowConfirmationDialog(Common.Dialogs.ConfirmationDialogViewModel viewModel, Window owner);
        void ShowChangePasswordWindow(Dranetia.Phoenix.Shared.Dialogs.ChangePasswordWindowViewModel changePasswordViewModel);

        void ShowUserPreferencesWindow(Prime.User.UserPreferencesWindowViewModel userPreferencesViewModel);

        void ShowConfigureWorkstationWindow(ConfigureWorkstationWindowViewModel configurationWindowViewModel);

        /// <summary>
        /// Returns true when the user confirmed the connection settings.
        /// </summary>
        bool? ShowConfigureSystemConnectionWindow(ConfigureSystemConnectionWindowViewModel configureSiteConnectionWindowViewModel, Window parentWindow = null);

        void ShowExportSiteListWindow(ExportSystemListWindowViewModel exportSiteListWindowViewModel, Window parentWindow = null);

        void ShowImportSiteListWindow(ImportSystemListWindowViewModel importSiteListWindowViewModel, Window parentWindow = null);

        /// <summary>
        /// Shows the admin login dialog for first time setup of the product.
        /// </summary>
        /// <param name="viewModel">The user credentials to login with.</param>
        /// <returns>True if the local admin successfully logged in.</returns>
        bool? ShowLocalAdminLoginDialog(AdminLoginWindowViewModel viewModel);

        /// <summary>
        /// Returns true when the user gave credentials and confirmed them.
        /// </summary>
        bool? ShowUserCredentialsDialog(UserCredentialsWindowViewModel userCredentialsWindowViewModel);

        /// <summary>
        /// Returns the launcher window so that callers can send content to it.
        /// </summary>
        Window ShowSavedViewLauncherWindow(SavedViewLauncherPosition savedViewLauncherPosition);

        void ShowSavePresetWindow(Tab.SavePresetWindowViewModel savePresetViewModel);

        void ShowAboutWindow();

        void ShowMonitorConfigurationWindow(Login.MonitorConfigurationWindowViewModel viewModel);

        void ShowTabSaveAsWindow(Tab.TabSaveAsWindowViewModel tabSaveAsWindowViewModel, Window ownerWindow);

        void ShowDocumentViewerWindow(string filePath, string defaultFilePath = null);

        void ShowSavedViewsWindow();

        void ShowCustomShortcutsWindow();

        void ShowExportArchiveWindow();

        void ShowExportsTrashBinWindow();

        void ShowSharedDisplayExitDialog();

        /// <summary>
        /// Gets the window bounds as a floating-point rectangle.
        /// </summary>
        System.Drawing.RectangleF GetWindowRect(Window window);

        /// <summary>
        /// When minimizeIfOffScreen is true, a window whose target position is off screen is
        /// minimized.
        /// </summary>
        void MoveAndResizeWindow(Window window, WindowContext windowContext, bool minimizeIfOffScreen = false);

        void ShowEventViewerNotFoundDialog();

        void ShowServerErrorDialog();

        void ShowUserSessionErrorDialog();

        /// <summary>
        /// Asks the user whether to exit, with ownerWindow as the parent of the prompt.
        /// </summary>
        void PromptToExitApplication(Window ownerWindow);

        void ShowStartExportDialog(Exports.StartExportDialogViewModel viewModel, Window ownerWindow = null);

        void ShowCustomQuickExportDialog(Exports.CustomQuickExportDialogViewModel viewModel, Window ownerWindow = null);

        /// <summary>
        /// Lets a window that was created elsewhere be tracked by this manager.
        /// </summary>
        void RegisterWindow(Window window);

        /// <summary>
        /// Item1 tells whether log off or exit may go ahead, and Item2 holds the message to show
        /// when it may not.
        /// </summary>
        Tuple<bool, string> IsReadyToLogOffOrExitApplication();

        /// <summary>
        /// Shows a window of the given type if it isn't already open
        /// </summary>
        /// <param name="singleInstance">if true, will close and reopen existing window if it's already open</param>
        /// <param name="windowPositionSettingKey">Persisted setting key referenced when showing this window.</param>
        /// <param name="viewModel">Optional. The viewmodel the window will use. If omitted will be constructed using the viewmodel factory</param>
        /// <typeparam name="T">Type of window</typeparam>
        T ShowWindow<T>(bool singleInstance = false, string windowPositionSettingKey = null, ViewModel.SeViewModelBase viewModel = null) where T : Window;

        void ShowProgressDialog(Dialogs.ProgressDialogViewModel progressDialogViewModel);

        void PromptToLogOff();

        void ShutdownApplication();

        /// <summary>
        /// Returns the first container when none is active and returnFirstIfNoActive is true.
        /// </summary>
        Tab.TabContainerViewModelBase GetActiveTabContainerViewModel(bool returnFirstIfNoActive);

        /// <summary>
        /// bOpenOnActiveTab opens the source on the active tab after the edit.
        /// </summary>
        void ShowEditDataSourceDialog(Prime.SourceList.OccDataSourceModel dataSourceModel, bool bOpenOnActiveTab);

        /// <summary>
        /// Closes the window whose data context is this view model.
        /// </summary>
        void CloseWindow(Common.ViewModel.CommonViewModelBase windowViewModel);

        void ShowTagsWindow(Tags.TagsWindowViewModel tagsWindowViewModel);

        bool ShowTagsResultsDialog(Tags.TagsResultsDialogViewModel tagsResultsDialogViewModel);

        void ShowAddPresetWindow(Cell.Ptz.AddPresetWindowViewModel addPresetWindowViewModel);

        void ShowEventViewerWindow();

        /// <summary>
        /// Clears the window's data context so the view no longer holds the view model.
        /// </summary>
        void ClearDataContext(Serenity.Interfaces.Custom.ISerWindow serWindow, object dataContext);

        /// <summary>
        /// Notifies the window manager that the user has been logged off or terminated.
        /// </summary>
        /// <returns>Awaitable task for the logoff routine to complete.</returns>
        Task UserLoggedOut(bool requestSaveWorkspace, LoginViewState viewState);

        /// <summary>
        /// Shared display mode goes together with the title and number below.
        /// </summary>
        bool IsSharedDisplayMode { get; set; }

        string SharedDisplayTitle { get; set; }

        string SharedDisplayNumber { get; set; }

        void ShowAddNewClipDialog(Tab.Investigation.AddNewClipDialogViewModel viewModel, Window ownerWindow = null);

        bool ShowCertificateWarningDialog(Dialogs.CertificateWarningDialogViewModel certificateWarningDialogViewModel);

        /// <summary>
        /// Returns true when the user saved the changes to the workspace.
        /// </summary>
        bool ShowWorkspaceEditWindow(Tab.WorkspaceDefinitionModel workspaceDefinition);

        /// <summary>
        /// Returns true when the user saved the changes to the tab.
        /// </summary>
        bool ShowTabEditWindow(Tab.TabDefinitionModel tabDefinition);

        bool ShowAddFolderTagDialog(Tags.AddFolderTagDialogViewModel viewModel, Window ownerWindow = null);
        bool ShowEditFolderTagDialog(Tags.EditFolderTagDialogViewModel viewModel, Window ownerWindow = null);

        /// <summary>
        /// Gets a parent window if any of the window's are currently rendering a given ViewModel 
        /// </summary>
        /// <param name="tabViewModel"></param>
        /// <returns>The current parent window if any, or null</returns>
        Window GetParentWindowOrNull(Tab.ViewModel.TabViewModelBase tabViewModel);
    }
}
