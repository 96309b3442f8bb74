/*
 * Mostly a facade: almost every public member forwards straight to one of the injected components
 * (custom UI, window, lifecycle, user session, confirmation dialog or common window manager), so
 * those components do the real work. The constructor subscribes to four messenger messages: user
 * login, system updates started, system updates finished and shared-display monitor property
 * changes. Long-lived state is kept in the injected WindowManagerStateInfo rather than in fields
 * here: the shared-display flag, the prime view and view model, the update progress dialog and the
 * window-to-z-index map. The workspace manager is resolved from the container on first use rather
 * than injected.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using Unity;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Messages;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.UI.Cell.Ptz;
using Dranetia.Phoenix.UI.Core.Components;
using Dranetia.Phoenix.UI.Dialogs;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Login.Messages;
using Dranetia.Phoenix.UI.Messages;
using Dranetia.Phoenix.UI.Prime;
using Dranetia.Phoenix.UI.Prime.Configuration;
using Dranetia.Phoenix.UI.Prime.ScreenArranger;
using Dranetia.Phoenix.UI.Prime.SourceList;
using Dranetia.Phoenix.UI.Prime.User;
using Dranetia.Phoenix.UI.Properties;
using Dranetia.Phoenix.UI.Tab;
using Dranetia.Phoenix.UI.Tab.Investigation;
using Dranetia.Phoenix.UI.Tab.ViewModel;
using Dranetia.Phoenix.UI.Tags;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Phoenix.UI.Util.WindowManager;
using Dranetia.Phoenix.UI.Exports;
using Dranetia.Serenity;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Phoenix.Shared.Dialogs;

namespace Dranetia.Phoenix.UI.Util
{
    public class GlobalWindowManager : IGlobalWindowManager
    {
        /// <summary>
        /// Null until the WorkspaceManager property first resolves and caches it.
        /// </summary>
        private IWorkspaceManager _workspaceManager;

        /// <summary>
        /// Backing store for IsSharedDisplayMode, PrimeView and PrimeViewModel, for the single
        /// update progress dialog, and for the Windows map that CloseWindow searches and GetZIndex
        /// reads.
        /// </summary>
        private readonly WindowManagerStateInfo _stateInfo;
        private readonly IConfirmationDialogComponent _confirmationDialogComponent;
        private readonly IWindowZIndexComponent _windowZIndexComponent;
        private readonly IWindowComponent _windowComponent;
        private readonly IApplicationLifecycle _appLifecycleComponet;
        private readonly IWindowEventsComponent _windowEventsComponent;
        private readonly ICustomUiComponent _customUiComponent;
        private readonly IUserSession _userSessionComponent;
        private readonly ICommonGlobalWindowManager _commonWindowManager;
        /// <summary>
        /// The factory is created only when ShowWorkspaceEditWindow or ShowTabEditWindow first
        /// reads Value, not when this manager is constructed.
        /// </summary>
        private readonly Lazy<IViewModelFactory> _viewModelFactoryProvider;
        private readonly IDispatcher _dispatcher;

        /// <summary>
        /// Reads and writes go straight to the state object, so every holder of the same
        /// WindowManagerStateInfo sees the same flag.
        /// </summary>
        public bool IsSharedDisplayMode
        {
            //we want workstation wide state here for now but it should change
            get { return _stateInfo.IsSharedDisplayMode; }
            set { _stateInfo.IsSharedDisplayMode = value; }
        }

        /// <summary>
        /// Changed only by MonitorPropertiesUpdatedMessageReceived, and only when the incoming
        /// message carries a name.
        /// </summary>
        public string SharedDisplayTitle { get; set; }

        public string SharedDisplayNumber { get; set; }

        public PrimeView PrimeView
        {
            get { return _stateInfo.PrimeView; }
        }

        public PrimeViewModel PrimeViewModel
        {
            get { return _stateInfo.PrimeViewModel; }
        }

        public GlobalWindowManager(WindowManagerStateInfo stateInfo, IDispatcher dispatcher, IConfirmationDialogComponent confirmationDialogComponent,
            IWindowComponent windowComponent,
            IWindowZIndexComponent windowZIndexComponent, IWindowEventsComponent windowEventComponent, IApplicationLifecycle appLifecycleComponent, ICustomUiComponent customUiComponent, IUserSession userSessionComponent,
            ICommonGlobalWindowManager commonWindowManager, Lazy<IViewModelFactory> viewModelFactoryProvider)
        {
            _dispatcher = dispatcher;
            _stateInfo = stateInfo;
            _confirmationDialogComponent = confirmationDialogComponent;
            _windowZIndexComponent = windowZIndexComponent;
            _windowComponent = windowComponent;
            _appLifecycleComponet = appLifecycleComponent;
            _windowEventsComponent = windowEventComponent;
            _customUiComponent = customUiComponent;
            _userSessionComponent = userSessionComponent;
            _commonWindowManager = commonWindowManager;
            _viewModelFactoryProvider = viewModelFactoryProvider;
            // All four registrations use this instance as the recipient token. The login handler
            // is an async lambda passed as an Action, so Send returns without waiting for
            // UserLoggedIn to finish.
            Messenger.Default.Register<UserLoginMessage>(this,
                async msg =>
                { await _userSessionComponent.UserLoggedIn(msg.SerenitySystem, msg.SerenityUser); });

            Messenger.Default.Register<SystemUpdatesStartedMessage>(this, SystemUpdatesStartedMessageReceived);
            Messenger.Default.Register<SystemUpdatesFinishedMessage>(this, SystemUpdatesFinishedMessageReceived);

            Messenger.Default.Register<SharedDisplayMonitorPropertiesUpdatedMessage>(this, MonitorPropertiesUpdatedMessageReceived);
        }

        private IWorkspaceManager WorkspaceManager
        {
            // Resolved from ViewModelLocator.Container on the first access and cached, so
            // IWorkspaceManager only has to be registered by the time ClearDataContext first needs
            // it.
            get { return _workspaceManager ?? (_workspaceManager = ViewModelLocator.Container.Resolve<IWorkspaceManager>()); }
        }

        //returns TabContainerViewModelBase container with currently active TabViewModelBase if it exists or first TabContainerViewModelBase container
        //that was found if returnFirstIfNoActive is true
        public TabContainerViewModelBase GetActiveTabContainerViewModel(bool returnFirstIfNoActive)
        {
            // Windows are visited in the order this call returns them, and that order decides
            // which container wins.
            var tabWindows = _windowComponent.GetOpenedWindows<TabWindow>();

            TabContainerViewModelBase firstTabContainterViewModel = null;
            foreach (TabWindow tabWindow in tabWindows)
            {
                TabWindowViewModel vm = tabWindow.ViewModel;
                // Windows without a view model are skipped entirely and cannot become the fallback
                // container.
                if (vm != null)
                {
                    TabContainerViewModelBase tabContainerViewModel = vm.TabCVM;
                    // TabCVM and SelectedTabViewModel are dereferenced without checks, so every
                    // window that has a view model must already have both set.
                    TabViewModelBase tabViewModel = tabContainerViewModel.SelectedTabViewModel;

                    // The first container whose selected tab has a selected cell is returned at
                    // once. Example: windows A (no selected cell) then B (selected cell) returns
                    // B.
                    if (tabViewModel.HasSelectedCell)
                    {
                        return tabContainerViewModel;
                    }
                    if (firstTabContainterViewModel == null)
                    {
                        firstTabContainterViewModel = tabContainerViewModel;
                    }

                }
            }
            // With no active cell anywhere, the earliest container seen is returned only when
            // asked for. In the A-only case, true returns A and false returns null.
            if (!returnFirstIfNoActive)
            {
                return null;
            }
            return firstTabContainterViewModel;
        }

        /// <summary>
        /// Closes all opened windows of the given type
        /// </summary>
        /// <param name="performCleanup">Set to False when you want the window to close immediately, ignoring any cleanup that would have prevented the close, such as open child windows.</param>
        public Task CloseOpenedWindows<TWindow>(bool performCleanup) where TWindow : Window
        {
            return _windowComponent.CloseOpenedWindows<TWindow>(performCleanup);
        }
        /// <summary>
        /// Clears the data context of the window and all of its children.
        /// </summary>
        /// <param name="serWindow">The Window whose data context will be cleared</param>
        /// <param name="dataContext">The value of the data context that needs to be cleared</param>
        public void ClearDataContext(ISerWindow serWindow, Object dataContext)
        {
            // The ISerWindow is mapped to its WPF visual through the workspace manager, and an
            // ArgumentException is thrown when no visual is found.
            Visual window = WorkspaceManager.GetWindow(serWindow);
            if (window == null)
                throw new ArgumentException(string.Format("Could not get window for {0}.", "serWindow"));

            ClearDataContext(window, dataContext);
        }
        /// <summary>
        /// Recursive depth-first walk of the visual tree below the parent; the parent itself is not
        /// checked.
        /// </summary>
        private void ClearDataContext(Visual parent, Object dataContext)
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                Visual v = (Visual)VisualTreeHelper.GetChild(parent, i);
                FrameworkElement element = v as FrameworkElement;
                if (element != null)
                    if (dataContext == element.DataContext)
                        element.DataContext = null;
                // Descent continues under every child, including ones just cleared, so deeper
                // elements holding the same instance are also reached.
                ClearDataContext(v, dataContext);
            }
        }

        public void ShowSharedDisplayExitDialog()
        {
            _customUiComponent.ShowSharedDisplayExitDialog();
        }

        /// <summary>
        /// Shows the change password window.
        /// </summary>
        public void ShowChangePasswordWindow(ChangePasswordWindowViewModel changePasswordViewModel)
        {
            _customUiComponent.ShowChangePasswordWindow(changePasswordViewModel);
        }

        public void ShowMonitorConfigurationWindow(MonitorConfigurationWindowViewModel monitorConfigurationViewModel)
        {
            _customUiComponent.ShowMonitorConfigurationWindow(monitorConfigurationViewModel);
        }

        public void ShowEventViewerNotFoundDialog()
        {
            _customUiComponent.ShowEventViewerNotFoundDialog();
        }

        public void ShowServerErrorDialog()
        {
            _customUiComponent.ShowServerErrorDialog();
        }

        public void ShowUserSessionErrorDialog()
        {
            _customUiComponent.ShowUserSessionErrorDialog(null);
        }

        public async System.Threading.Tasks.Task StartApplicationAsync()
        {
            // The login window opens only after Startup completes; if Startup throws, the
            // exception propagates and no login window is shown.
            await _appLifecycleComponet.Startup();

            // Prompt new login window
            _customUiComponent.NewLoginWindow();
        }

        /// <summary>
        /// With the Conditional attribute, calls to this method are dropped from builds where DEBUG
        /// is not defined. The window also needs the EnableComponentsTestWindow setting, and any
        /// exception while showing it is swallowed.
        /// </summary>
        [Conditional("DEBUG")]
        private void ShowTestWindows()
        {
            if (Settings.Default.EnableComponentsTestWindow)
            {
                _dispatcher.Dispatch(() =>
                {
                    try
                    {
                        new ComponentsTestWindow().Show();
                    }
                    catch (Exception)
                    {
                    }
                });
            }
        }

        [Conditional("DEBUG")]
        private void ShowExceptionDialog(Exception ex)
        {
            StringBuilder bldr = new StringBuilder("An unhandled exception has occurred:");

            //Append exception messages and stack traces to string builder until we hit our max dialog length (4096) or we run out of exceptions.
            for (Exception current = ex; current != null && bldr.Length < 4096; current = current.InnerException)
            {
                bldr.Append(Environment.NewLine).Append(current.Message);
                bldr.Append(Environment.NewLine).Append(current.StackTrace);
            }
            new TextBoxDialog("Unhandled Exception", 800, 600, new TextBoxDialogViewModel(bldr.ToString()));
        }

        public void ShowProgressDialog(ProgressDialogViewModel progressDialogViewModel)
        {
            // Runs at once when already on the UI thread and is queued otherwise, so the dialog
            // may not exist yet when this method returns.
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                ProgressDialog dlg = new ProgressDialog(progressDialogViewModel) { Topmost = true };
                // The caller closes the dialog by raising CloseRequested on the view model; this
                // method keeps no reference to the dialog.
                progressDialogViewModel.CloseRequested += (s, e) => dlg.Close();
                dlg.Show();
            });
        }

        private void SystemUpdatesStartedMessageReceived(SystemUpdatesStartedMessage obj)
        {
            // At most one update dialog is kept: a start message that arrives while one is stored
            // is ignored.
            if (_stateInfo.UpdateProgressDialog != null) { return; }

            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                ProgressDialogViewModel viewModel =
                    new ProgressDialogViewModel()
                    {
                        DialogTitle = PhoenixStrings.DecoderProgressDialogTitle,
                        DialogText = PhoenixStrings.DecoderProgressDialogText
                    };

                // Stored in the shared state so the finished handler can find and close it.
                _stateInfo.UpdateProgressDialog = new ProgressDialog(viewModel) { Topmost = true };
                _stateInfo.UpdateProgressDialog.Show();
            });
        }

        private void SystemUpdatesFinishedMessageReceived(SystemUpdatesFinishedMessage obj)
        {
            if (_stateInfo.UpdateProgressDialog != null)
            {
                // Close and reset run on the dialog's own thread; clearing the field lets a later
                // start message create a new dialog.
                _stateInfo.UpdateProgressDialog.DispatchIfNeeded(() =>
                {
                    _stateInfo.UpdateProgressDialog.Close();
                    _stateInfo.UpdateProgressDialog = null;
                });
            }
        }

        private void MonitorPropertiesUpdatedMessageReceived(SharedDisplayMonitorPropertiesUpdatedMessage msg)
        {
            // A message with an empty name keeps the previous title; the number below follows the
            // same rule.
            SharedDisplayTitle = StringExtensions.HasValue(msg.SharedDisplayName) ? msg.SharedDisplayName : SharedDisplayTitle;
            SharedDisplayNumber = StringExtensions.HasValue(msg.SharedDisplayNumber) ? msg.SharedDisplayNumber : SharedDisplayNumber;
        }

        #region IGlobalWindowManager Members

        public bool? ShowConfirmationDialog(ConfirmationDialogViewModel viewModel, ISerWindow owner = null)
        {
            return _confirmationDialogComponent.ShowConfirmationDialog(viewModel, owner);
        }

        public bool? ShowConfirmationDialog(ConfirmationDialogViewModel viewModel)
        {
            // The cast picks the ISerWindow overload; a bare null would be ambiguous between the
            // ISerWindow and Window owner overloads.
            return ShowConfirmationDialog(viewModel, (ISerWindow)null);
        }

        public bool? ShowConfirmationDialog(ConfirmationDialogViewModel viewModel, Window owner)
        {
            return _confirmationDialogComponent.ShowConfirmationDialog(viewModel, owner);
        }

        public void ShowUserPreferencesWindow(UserPreferencesWindowViewModel userPreferencesViewModel)
        {
            _customUiComponent.ShowUserPreferencesWindow(userPreferencesViewModel);
        }

        public void ShowConfigureWorkstationWindow(ConfigureWorkstationWindowViewModel configurationWindowViewModel)
        {
            _customUiComponent.ShowConfigureWorkstationWindow(configurationWindowViewModel);
        }

        public bool? ShowConfigureSystemConnectionWindow(ConfigureSystemConnectionWindowViewModel configureSiteConnectionWindowViewModel, Window parentWindow = null)
        {
            return _customUiComponent.ShowConfigureSystemConnectionWindow(configureSiteConnectionWindowViewModel, parentWindow);
        }

        public void ShowExportSiteListWindow(ExportSystemListWindowViewModel exportSiteListWindowViewModel, Window parentWindow = null)
        {
            _customUiComponent.ShowExportSiteListWindow(exportSiteListWindowViewModel, parentWindow);
        }

        public void ShowImportSiteListWindow(ImportSystemListWindowViewModel importSiteListWindowViewModel, Window parentWindow = null)
        {
            _customUiComponent.ShowImportSiteListWindow(importSiteListWindowViewModel, parentWindow);
        }

        public bool? ShowLocalAdminLoginDialog(AdminLoginWindowViewModel viewModel)
        {
            return _customUiComponent.ShowLocalAdminLoginDialog(viewModel);
        }

        public bool? ShowUserCredentialsDialog(UserCredentialsWindowViewModel userCredentialsWindowViewModel)
        {
            return _customUiComponent.ShowUserCredentialsDialog(userCredentialsWindowViewModel);
        }

        public Window ShowSavedViewLauncherWindow(SavedViewLauncherPosition savedViewLauncherPosition)
        {
            return _customUiComponent.ShowSavedViewLauncherWindow(savedViewLauncherPosition);
        }

        /// <summary>
        /// Returns the window's position and size in screen coordinates.
        /// </summary>
        /// <param name="window">The Window</param>
        /// <returns>Returns a RectangleF. Empty if size call failed.</returns>
        public System.Drawing.RectangleF GetWindowRect(Window window)
        {
            return _windowComponent.GetWindowRect(window);
        }

        public void ShowSavePresetWindow(SavePresetWindowViewModel savePresetViewModel)
        {
            _customUiComponent.ShowSavePresetWindow(savePresetViewModel);
        }

        public void ShowAboutWindow()
        {
            _customUiComponent.ShowAboutWindow();
        }

        public void ShowTabSaveAsWindow(TabSaveAsWindowViewModel tabSaveAsWindowViewModel, Window ownerWindow)
        {
            _customUiComponent.ShowTabSaveAsWindow(tabSaveAsWindowViewModel, ownerWindow);
        }

        public void ShowAddPresetWindow(AddPresetWindowViewModel addPresetWindowViewModel)
        {
            _customUiComponent.ShowAddPresetWindow(addPresetWindowViewModel);
        }

        public void ShowDocumentViewerWindow(string filePath, string defaultFilePath = null)
        {
            _customUiComponent.ShowDocumentViewerWindow(filePath, defaultFilePath);
        }

        public void ShowCustomShortcutsWindow()
        {
            _customUiComponent.ShowCustomShortcutsWindow();
        }

        /// <summary>
        /// Prompts the user to exit the application. This will also prompt the user to save
        ///  their workspace.
        /// </summary>
        public void PromptToExitApplication(Window ownerWindow)
        {
            _userSessionComponent.PromptToExitApplication(ownerWindow);
        }

        /// <summary>
        /// Prompts the user to log out. This will also prompt the user to save
        ///  their workspace.
        /// </summary>
        public void PromptToLogOff()
        {
            _userSessionComponent.PromptToLogOff();
        }

        public void CloseWindow(CommonViewModelBase windowViewModel)
        {
            // A null view model closes nothing.
            if (windowViewModel != null)
            {
                // iterate through the window tracking list and find our window to close
                foreach (var window in _stateInfo.Windows.Select(kvp => kvp.Key).Where(w => ReferenceEquals(w.DataContext, windowViewModel)).ToList())
                {
                    window.Close();
                }
            }
        }

        /// <summary>
        /// Gets the window z-index
        /// </summary>
        /// <param name="window">The window</param>
        /// <returns>The z-index</returns>
        public int GetZIndex(Window window)
        {
            int zIndex = -1;
            _stateInfo.Windows.TryGetValue(window, out zIndex);
            return zIndex;
        }

        /// <summary>
        /// Gets the windows ordered by z-index
        /// </summary>
        /// <returns></returns>
        public IEnumerable<Window> GetSortedWindows()
        {
            return _windowComponent.GetSortedWindows();
        }

        /// <summary>
        /// Create a new PrimeWindow
        /// </summary>
        public PrimeWindow NewPrimeWindow(Point? windowPosition, double? height)
        {
            return _customUiComponent.NewPrimeWindow(windowPosition, height);
        }

        public PrimeWindow UpdatePrimeWindowLocation(WindowContext windowContext)
        {
            return _customUiComponent.UpdatePrimeWindowLocation(windowContext);
        }

        public IList<TWindow> GetOpenedWindows<TWindow>() where TWindow : Window
        {
            return _windowComponent.GetOpenedWindows<TWindow>();
        }

        public void MoveAndResizeWindow(Window window, WindowContext windowContext, bool minimizeIfOffScreen = false)
        {
            _windowComponent.MoveAndResizeWindow(window, windowContext, minimizeIfOffScreen);
        }

        /// <summary>
        /// Check to see if user has an upload pending
        /// </summary>
        public Tuple<bool, String> IsReadyToLogOffOrExitApplication()
        {
            return _appLifecycleComponet.IsReadyToLogOffOrExitApplication();
        }

        /// <summary>
        /// Shuts down the apps and exits. Will save the current workspace.
        /// </summary>
        public void ShutdownApplication()
        {
            _appLifecycleComponet.ShutdownApplication();
        }

        /// <summary>
        /// Creates a new tab window.
        /// This does NOT create a workspace for the window. Currently, the
        /// upper layer must call the SelectWindow to "finish" building the window.
        /// </summary>
        /// <typeparam name="TViewModel"></typeparam>
        /// <param name="windowContext"></param>
        /// <param name="show"></param>
        /// <returns></returns>
        public TabWindow NewTabWindow<TViewModel>(WindowContext windowContext, bool show) where TViewModel : SeViewModelBase
        {
            return _customUiComponent.NewTabWindow<TViewModel>(windowContext, show);
        }

        #region Saved View and Export stuff

        /// <summary>
        /// Prompt the SavedViews window
        /// </summary>
        public void ShowSavedViewsWindow()
        {
            _customUiComponent.ShowSavedViewsWindow();
        }

        /// <summary>
        /// Prompt the ExportArchive window
        /// </summary>
        public void ShowExportArchiveWindow()
        {
            _customUiComponent.ShowExportArchiveWindow();
        }

        /// <summary>
        /// Prompt the ExportTrashBin window
        /// </summary>
        public void ShowExportsTrashBinWindow()
        {
            _customUiComponent.ShowExportsTrashBinWindow();
        }

        /// <summary>
        /// Prompts the StartExportDialog
        /// </summary>
        public void ShowStartExportDialog(StartExportDialogViewModel viewModel, Window ownerWindow = null)
        {
            _customUiComponent.ShowStartExportDialog(viewModel, ownerWindow);
        }

        public void ShowCustomQuickExportDialog(CustomQuickExportDialogViewModel viewModel, Window ownerWindow = null)
        {
            _customUiComponent.ShowCustomQuickExportDialog(viewModel, ownerWindow);
        }

        public void ShowAddNewClipDialog(AddNewClipDialogViewModel viewModel, Window ownerWindow = null)
        {
            _customUiComponent.ShowAddNewClipDialog(viewModel, ownerWindow);
        }

        public bool ShowAddFolderTagDialog(AddFolderTagDialogViewModel viewModel, Window ownerWindow = null)
        {
            return _customUiComponent.ShowAddFolderTagDialog(viewModel, ownerWindow);
        }

        public bool ShowEditFolderTagDialog(EditFolderTagDialogViewModel viewModel, Window ownerWindow = null)
        {
            return _customUiComponent.ShowEditFolderTagDialog(viewModel, ownerWindow);
        }
        #endregion

        public void RegisterWindow(Window window)
        {
            _customUiComponent.RegisterWindow(window);
        }

        public void ShowEditDataSourceDialog(OccDataSourceModel dataSourceModel, bool bOpenOnActiveTab)
        {
            _customUiComponent.ShowEditDataSourceDialog(dataSourceModel, bOpenOnActiveTab);
        }

        public void ShowTagsWindow(TagsWindowViewModel tagsWindowViewModel)
        {
            _customUiComponent.ShowTagsWindow(tagsWindowViewModel);
        }

        public bool ShowCertificateWarningDialog(CertificateWarningDialogViewModel certificateWarningDialogViewModel)
        {
            return _customUiComponent.ShowCertificateWarningDialog(certificateWarningDialogViewModel);
        }

        public bool ShowTagsResultsDialog(TagsResultsDialogViewModel tagsResultsDialogViewModel)
        {
            return _customUiComponent.ShowTagsResultsDialog(tagsResultsDialogViewModel);
        }

        /// <summary>
        /// Unlike the ShowWindow overload further down, which takes a string first and goes to the
        /// common window manager, this overload takes a bool first and goes to the custom UI
        /// component.
        /// </summary>
        public T ShowWindow<T>(bool singleInstance = false, string windowPositionSettingKey = null, SeViewModelBase viewModel = null)
            where T : Window
        {
            return _customUiComponent.ShowWindow<T>(singleInstance, windowPositionSettingKey, viewModel);
        }

        #endregion

        #region IWindowManager Members

        public string ShowOpenFileDialog(string title, string defaultExt, string filter, string defaultPath = null)
        {
            return _commonWindowManager.ShowOpenFileDialog(title, defaultExt, filter, defaultPath);
        }

        public IEnumerable<string> ShowOpenFilesDialog(string title, string defaultExt, string filter, string defaultPath = null)
        {
            return _commonWindowManager.ShowOpenFilesDialog(title, defaultExt, filter, defaultPath);
        }

        public void ShowErrorDialog(ErrorDialogViewModel viewModel)
        {
            // Unlike the other Show methods here, this one goes through the injected dispatcher
            // instead of calling the component directly.
            _dispatcher.Dispatch(() => { _customUiComponent.ShowErrorDialog(viewModel); });
        }

        public T ShowWindow<T>(string windowPositionSettingKey = null, CommonViewModelBase viewModel = null, System.Configuration.ApplicationSettingsBase appSettings = null, Window owner = null)
            where T : Window
        {
            return _commonWindowManager.ShowWindow<T>(windowPositionSettingKey, viewModel, appSettings, owner);
        }

        public T CreateWindow<T>(CommonViewModelBase viewModel = null, Window owner = null) where T : Window
        {
            return _commonWindowManager
              .CreateWindow<T>(viewModel, owner);
        }

        public bool? ShowDialog(Window window)
        {
            return _commonWindowManager.ShowDialog(window);
        }

        public bool? ShowDialog<T>(CommonViewModelBase viewModel = null, Window owner = null, WindowStartupLocation? startupLocation = null)
            where T : Window
        {
            return _commonWindowManager.ShowDialog<T>(viewModel, owner, startupLocation);
        }

        public void CloseWindow(Window window)
        {
            _commonWindowManager.CloseWindow(window);
        }

        public string ShowSelectFolderDialog(string defaultPath = null)
        {
            return _commonWindowManager.ShowSelectFolderDialog(defaultPath);
        }
        /// <summary>
        /// Called when the UI has completed any pre-processing (if any) that is needed prior to actually logging data
        /// is logged out. i.e. user has responded to "Save workspace" query or a "Save workspace" task has completed.
        /// Assumes all checks that the use can actually log out are completed.
        /// </summary>
        /// <param name="requestSaveWorkspace">true to save workspace, false to not save workspace</param>
        /// <param name="viewState">user login screen to return to</param>
        public async Task UserLoggedOut(bool requestSaveWorkspace, LoginViewState viewState)
        {
            // Send the logoff message to all modules.            
            Messenger.Default.Send(new UserLogoffMessage() { RequestSaveWorkspace = requestSaveWorkspace });

            // Awaiting the dispatch makes the returned Task finish only after the dispatcher's
            // Task for UserLoggedOut does.
            await _dispatcher.Dispatch(async () =>
            {
                await _userSessionComponent.UserLoggedOut(viewState);
            });
        }

        public bool ShowWorkspaceEditWindow(WorkspaceDefinitionModel workspaceDefinition)
        {
            // The dialog opens centred on the screen with no owner, using a view model built for
            // the given definition.
            var results =
                _commonWindowManager.ShowDialog<WorkspaceEditWindow>(
                    _viewModelFactoryProvider.Value.CreateWorkspaceEditWindowViewModel(workspaceDefinition), null, WindowStartupLocation.CenterScreen);

            // A null dialog result, where the window closed without setting DialogResult, counts
            // as false, the same as a cancel.
            return results.HasValue ? results.Value : false;
        }

        public bool ShowTabEditWindow(TabDefinitionModel tabDefinition)
        {
            // Uses the same pattern as the workspace editor, but shows TabSaveAsWindow with a view
            // model built from the tab definition.
            var results =
                _commonWindowManager.ShowDialog<TabSaveAsWindow>(
                    _viewModelFactoryProvider.Value.CreateTabSaveAsWindowViewModel(tabDefinition), null, WindowStartupLocation.CenterScreen);

            return results.HasValue ? results.Value : false;
        }

        public Window GetParentWindowOrNull(TabViewModelBase tabViewModel)
        {
            return _windowComponent.GetParentWindowOrNull(tabViewModel);
        }

        #endregion

        public void ShowEventViewerWindow()
        {
            _customUiComponent.ShowEventViewerWindow();
        }
    }
}
