/*
 * Creates, parents and shows the application's secondary windows and dialogs, and derives the
 * lists of configured, connected and disconnected sites. Most Show methods follow the same path.
 * They reuse an open instance where one is kept single, choose an owner by searching
 * Application.Current.Windows, attach the events component's ChildWindow_Closed handler, hand the
 * window to the z-index component, and then call Show or ShowDialog. Owner lookup that depends on
 * shared display mode goes through GetPrimeOrTabWindow, which asks whether the common window
 * manager is an IGlobalWindowManager. Prime and tab window creation is passed straight to their
 * own components. All of this creates WPF windows, so calls must run on the dispatcher thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Dialogs.ExpirationWarning;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.Shared.Dialogs;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Alerts;
using Dranetia.Phoenix.UI.Cell.Ptz;
using Dranetia.Phoenix.UI.Dialogs;
using Dranetia.Phoenix.UI.Events;
using Dranetia.Phoenix.UI.Exports;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Prime;
using Dranetia.Phoenix.UI.Prime.Configuration;
using Dranetia.Phoenix.UI.Prime.Help;
using Dranetia.Phoenix.UI.Prime.Salvo.SavedViewLauncher;
using Dranetia.Phoenix.UI.Prime.SourceList;
using Dranetia.Phoenix.UI.Prime.User;
using Dranetia.Phoenix.UI.Properties;
using Dranetia.Phoenix.UI.Tab;
using Dranetia.Phoenix.UI.Tab.Investigation;
using Dranetia.Phoenix.UI.Tab.TabMode;
using Dranetia.Phoenix.UI.Tags;
using Dranetia.Phoenix.UI.ViewModel;

using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.Tucson.Controls;

using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Serenity.Messages;

using ISecurityManager = Dranetia.Phoenix.Shared.Util.ISecurityManager;

namespace Dranetia.Phoenix.UI.Util.WindowManager
{
    /// <summary>
    /// CustomUiComponent:
    /// This component handles functions that are not straightforward and need special handing (window parent setting)
    /// depending on configurations since the Ui can be different from tuscon to vigilance.
    /// </summary>
    public class CustomUiComponent : ICustomUiComponent
    {
        /// <summary>
        /// Receives every registered window that implements ILayer; nothing else here uses it.
        /// </summary>
        private readonly IOrchestrator _orchestrator;
        private readonly ICommonGlobalWindowManager _commonWindowManager;
        private readonly IConfirmationDialogComponent _confirmationDialogComponent;
        private readonly IWindowEventsComponent _windowEventsComponent;
        private readonly IWindowZIndexComponent _windowZIndexComponent;
        private readonly IWindowComponent _windowComponent;
        private readonly IPrimeWindowComponent _primeWindowComponent;
        private readonly ITabWindowComponent _tabWindowComponent;
        /// <summary>
        /// Lazy, so the dock manager is resolved only when ShowEditDataSourceDialog first reads
        /// Value.
        /// </summary>
        private readonly Lazy<IPrimeDockManager> _primeDockManager;
        /// <summary>
        /// Shared window state: its Windows keys are searched for existing single-instance windows,
        /// and its UpdateProgressDialog is closed and cleared by ShowErrorDialog.
        /// </summary>
        private readonly WindowManagerStateInfo _stateInfo;
        private readonly ISecurityManager _securityManager;
        /// <summary>
        /// Resolved lazily inside GetParentWindowOfActiveTab to find the active tab's view model.
        /// </summary>
        private Lazy<IWorkspaceManager> _workspaceManager;
        /// <summary>
        /// Supplies the site configuration behind AllSites and the multi-site check in
        /// ShowUserSessionErrorDialog; it is resolved on first use.
        /// </summary>
        private Lazy<ILoginManager> _loginManager;
        /// <summary>
        /// Holds the single saved-views window while it is open; its Closed handler sets the field
        /// back to null.
        /// </summary>
        private SavedViewsWindow _savedViewsWindow;

        /// <summary>
        /// Only stores the dependencies; the Lazy ones are not evaluated here, so their
        /// construction waits until a method needs them.
        /// </summary>
        public CustomUiComponent(IOrchestrator orchestrator, ICommonGlobalWindowManager commonWindowManager, IConfirmationDialogComponent confirmationDialogComponent, IWindowEventsComponent windowEventsComponent, IWindowZIndexComponent windowZIndexComponent, IWindowComponent windowComponent, IPrimeWindowComponent primeWindowComponent, ITabWindowComponent tabWindowComponent, Lazy<IPrimeDockManager> primeDockManager, Lazy<IWorkspaceManager> workspaceManager, WindowManagerStateInfo stateInfo, Lazy<ILoginManager> loginManager, ISecurityManager securityManager)
        {
            _orchestrator = orchestrator;
            _commonWindowManager = commonWindowManager;
            _confirmationDialogComponent = confirmationDialogComponent;
            _windowEventsComponent = windowEventsComponent;
            _windowZIndexComponent = windowZIndexComponent;
            _windowComponent = windowComponent;
            _primeWindowComponent = primeWindowComponent;
            _tabWindowComponent = tabWindowComponent;
            _primeDockManager = primeDockManager;
            _workspaceManager = workspaceManager;
            _stateInfo = stateInfo;
            _loginManager = loginManager;
            _securityManager = securityManager;
        }

        public void RegisterWindow(Window window)
        {
            // Unsubscribing before subscribing keeps the handler attached once, even if the same
            // window is registered twice, so ChildWindow_Closed runs once per close.
            window.Closed -= _windowEventsComponent.ChildWindow_Closed;
            window.Closed += _windowEventsComponent.ChildWindow_Closed;
            _windowZIndexComponent.MonitorWindowZIndexChanges(window);

            // Only windows that implement ILayer are passed to the orchestrator; other windows get
            // just the close and z-index hooks.
            if (window is ILayer)
            {
                _orchestrator.Register((ILayer)window);
            }
        }

        /// <summary>
        /// Opens up a window of the specified type via the WindowFactory.
        /// </summary>
        /// <typeparam name="T"> The type of Window to open. </typeparam>
        /// <param name="singleInstance"> Whether to open only one instance, or duplicates are fine. </param>
        /// <param name="windowPositionSettingKey"> if this is not null, save/restore window position and size. If
        ///     singleInstance is true, and an instance already exists, bring that instance in focus. </param>
        /// <param name="viewModel"> The ViewModel for this window; if the window has a ViewModel, it must be provided. </param>
        /// <returns> The open window. </returns>
        /// <exception cref="InvalidOperationException">Thrown when the current running thread is not the UI thread.</exception>
        public T ShowWindow<T>(bool singleInstance = false, string windowPositionSettingKey = null, SeViewModelBase viewModel = null) where T : Window
        {
            var windowType = typeof(T);
            if (singleInstance)
            {
                // if this window is already open, merely Activate the previous one, rather than making a duplicate.
                var prevWindow = _stateInfo.Windows.Select(kvp => kvp.Key).FirstOrDefault(w => w.GetType() == windowType) as T;
                if (prevWindow != null)
                {
                    // An existing instance is activated and returned without applying the new
                    // viewModel or position key.
                    prevWindow.Activate();
                    return prevWindow;
                }
            }

            // Activator.CreateInstance needs a public parameterless constructor on T; without one
            // it throws instead of returning a window.
            var newWindow = (T)Activator.CreateInstance(windowType);
            if (viewModel != null)
            {
                newWindow.DataContext = viewModel;
            }
            // Owning by the main window keeps the new window above it and minimizes it along with
            // it.
            newWindow.Owner = Application.Current.MainWindow;
            RegisterWindow(newWindow);

            WindowSaveRestorePositionHelper windowSaveRestoreHelper = null;
            // Position is saved and restored only when a key with a value is given. Otherwise the
            // window keeps its own startup placement and nothing is persisted.
            if(windowPositionSettingKey.HasValue())
            {
                windowSaveRestoreHelper = new WindowSaveRestorePositionHelper(newWindow, windowPositionSettingKey, Settings.Default);
            }

            // The helper is built before Show and told after Show, so it is attached before the
            // window appears and can act once it is visible.
            newWindow.Show();

            if(windowSaveRestoreHelper != null)
            {
                windowSaveRestoreHelper.OnWindowShown();
            }
            
            return newWindow;
        }

        public void ShowSavedViewsWindow()
        {
            // Reuse relies on the cached field rather than _stateInfo, so a second call while the
            // window is open only activates it.
            if (_savedViewsWindow == null)
            {
                _savedViewsWindow = new SavedViewsWindow()
                {
                    Owner = Application.Current.MainWindow
                };
                RegisterWindow(_savedViewsWindow);
                // Clearing the field on close matters because a closed WPF window cannot be shown
                // again. The next call therefore builds a fresh window instead of activating a
                // dead one.
                _savedViewsWindow.Closed += (s, e) => _savedViewsWindow = null;
                _savedViewsWindow.Show();
            }
            else
            {
                _savedViewsWindow.Activate();
            }
        }

        public void ShowEditDataSourceDialog(OccDataSourceModel dataSourceModel, bool bOpenOnActiveTab)
        {
            Window owner = null;
            // On the active-tab path the owner is whichever tab window holds the active tab; this
            // can be null and has no main-window fallback.
            if (bOpenOnActiveTab)
                owner = GetParentWindowOfActiveTab();
            else
            {
                // Reading Value resolves the dock manager. A current prime window that is not a
                // Window becomes null here and falls back to the main window.
                owner = _primeDockManager.Value.PrimeCurrentWindow as Window;
                if (owner == null)
                {
                    owner = Application.Current.MainWindow;
                }

            }

            var dlg = new EditDataSourceDialog();
            // The view model is set before the source, which the dialog hands to it.
            dlg.DataContext = ViewModelLocator.LocateViewModel<EditDataSourceDialogViewModel>();
            dlg.Owner = owner;
            // The dialog gets the close and z-index hooks directly instead of going through
            // RegisterWindow, so it is not handed to the orchestrator.
            dlg.Closed += _windowEventsComponent.ChildWindow_Closed;
            dlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            _windowZIndexComponent.MonitorWindowZIndexChanges(dlg);
            dlg.DataSource = dataSourceModel;
            dlg.ShowDialog();
        }

        public void ShowTagsWindow(TagsWindowViewModel tagsWindowViewModel)
        {
            // GetPrimeOrTabWindow returns null outside shared display mode when no single visible
            // prime window exists; the main window then owns the tags window.
            var tabWindow = GetPrimeOrTabWindow() ?? Application.Current.MainWindow;

            var tagsWindow = _commonWindowManager.CreateWindow<TagsWindow>(tagsWindowViewModel);
            tagsWindow.Owner = tabWindow;
            tagsWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // The tags window's size and position are kept in settings under the
            // TagsWindowPosition key.
            tagsWindow.EnabledSaveRestorePositionHelper("TagsWindowPosition", Settings.Default);
            tagsWindow.ShowDialog();
        }

        /// <summary>
        /// Handles creation of the Certificate Warning dialog box
        /// </summary>
        /// <param name="certificateWarningDialogViewModel">dialog view model</param>
        /// <returns>true if accepted</returns>
        public bool ShowCertificateWarningDialog(CertificateWarningDialogViewModel certificateWarningDialogViewModel)
        {
            // Any exception while building or showing the dialog is logged through DebugException
            // and treated as not accepted, so the caller receives false.
            try
            {
                var certificateWarningDialog = new CertificateWarningDialog(certificateWarningDialogViewModel);
                // No owner is set, so the dialog is centred on the screen rather than over a
                // window.
                certificateWarningDialog.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                certificateWarningDialog.DataContext = certificateWarningDialogViewModel;
                bool? result = certificateWarningDialog.ShowDialog();
                return result.Value;
            }
            catch(Exception ex)
            {
                ex.DebugException();
                return false;
            }
        }

        public bool ShowTagsResultsDialog(TagsResultsDialogViewModel tagsResultsDialogViewModel)
        {
            // Only one window can be active at a time, so this finds the focused TagsWindow or
            // null; with no focused tags window the main window owns the results dialog.
            Window tagsWindow = Application.Current.Windows.OfType<TagsWindow>().SingleOrDefault(t => t.IsActive);
            if (tagsWindow == null)
            {
                tagsWindow = Application.Current.MainWindow;
            }

            var resultsDialogWindow = _commonWindowManager.CreateWindow<TagsResultsDialog>(tagsResultsDialogViewModel);
            resultsDialogWindow.Owner = tagsWindow;
            resultsDialogWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            resultsDialogWindow.ShowDialog();

            // The answer is read from the view model's Proceed flag after the modal dialog closes,
            // not from ShowDialog's return value.
            return tagsResultsDialogViewModel.Proceed;
        }

        public void ShowStartExportDialog(StartExportDialogViewModel viewModel, Window ownerWindow = null)
        {
            // A caller-supplied owner takes priority. Otherwise the owner is the active TabWindow,
            // and it stays null when no tab window has focus.
            if (ownerWindow == null)
            {
                // Get the appropriate owner window
                ownerWindow = Application.Current.Windows.OfType<TabWindow>().SingleOrDefault(t => t.IsActive);
            }

            var startExportDialog = new StartExportDialog();
            startExportDialog.Owner = ownerWindow;
            startExportDialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            startExportDialog.DataContext = viewModel;
            _windowZIndexComponent.MonitorWindowZIndexChanges(startExportDialog);
            startExportDialog.ShowDialog();
        }

        public void ShowCustomQuickExportDialog(CustomQuickExportDialogViewModel viewModel, Window ownerWindow = null)
        {
            // Same owner rule as the start-export dialog: caller's window first, then the active
            // TabWindow, which may be null.
            if (ownerWindow == null)
            {
                // Get the appropriate owner window
                ownerWindow = Application.Current.Windows.OfType<TabWindow>().SingleOrDefault(t => t.IsActive);
            }

            var customQuickExportDialog = new CustomQuickExportDialog();
            customQuickExportDialog.Owner = ownerWindow;
            customQuickExportDialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            customQuickExportDialog.DataContext = viewModel;
            _windowZIndexComponent.MonitorWindowZIndexChanges(customQuickExportDialog);
            customQuickExportDialog.ShowDialog();
        }

        public void ShowExportsTrashBinWindow()
        {
            // The trash bin opens only on top of an open export archive window; with none open the
            // call does nothing. SingleOrDefault expects at most one archive window, which
            // ShowExportArchiveWindow keeps by reusing its instance.
            var exportArchiveWindow = Application.Current.Windows.OfType<ExportArchiveWindow>().SingleOrDefault();
            if (exportArchiveWindow != null)
            {
                var exportsTrashBinWindow = new ExportsTrashBinWindow();
                exportsTrashBinWindow.Owner = exportArchiveWindow;
                exportsTrashBinWindow.Closed += _windowEventsComponent.ChildWindow_Closed;
                exportsTrashBinWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                _windowZIndexComponent.MonitorWindowZIndexChanges(exportsTrashBinWindow);
                exportsTrashBinWindow.ShowDialog();
            }
        }

        public void ShowExportArchiveWindow()
        {
            // At most one archive window exists because an open one is brought to the front
            // instead of a second being created.
            var exportArchiveWindow = Application.Current.Windows.OfType<ExportArchiveWindow>().SingleOrDefault();

            if (exportArchiveWindow != null)
            {
                BringWindowToFront(exportArchiveWindow);
            }
            else
            {
                // The owner can be null. The window still opens centred on the screen, because
                // CenterScreen does not need an owner.
                var owner = GetPrimeOrTabWindow();
                exportArchiveWindow = new ExportArchiveWindow();
                exportArchiveWindow.Owner = owner;
                exportArchiveWindow.Closed += _windowEventsComponent.ChildWindow_Closed;
                exportArchiveWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                _windowZIndexComponent.MonitorWindowZIndexChanges(exportArchiveWindow);
                exportArchiveWindow.Show();
            }
        }

        /// <summary>
        /// Restores a minimized window, activates it, and switches Topmost on and straight off.
        /// That raises it above other windows in z-order without leaving it pinned on top; Focus
        /// then gives it keyboard focus.
        /// </summary>
        private void BringWindowToFront(Window window)
        {
            if (window.WindowState == WindowState.Minimized)
            {
                window.WindowState = WindowState.Normal;
            }

            window.Activate();
            window.Topmost = true;
            window.Topmost = false;
            window.Focus();
        }

        /// <summary>
        /// Every caller here uses the default true. Outside shared display mode the result is just
        /// the single visible PrimeWindow or null. In shared display mode the lookup falls through,
        /// in order: the visible PrimeWindow, a TabWindow docked to the prime, the active
        /// TabWindow, and a visible TabWindow.
        /// </summary>
        private Window GetPrimeOrTabWindow(bool sharedDisplayModeOnly = true)
        {
            Window window = null;

            try
            {
                // SingleOrDefault throws when more than one window matches. The catch below then
                // ends the search, so two visible prime windows make this method return null.
                window = Application.Current.Windows.OfType<PrimeWindow>().SingleOrDefault(t => t.Visibility == Visibility.Visible);
                if (sharedDisplayModeOnly && !IsSharedDisplayModeHack())
                    return window;

                if (window == null)
                {
                    // Each fallback step runs only while nothing has been found. A docked tab
                    // window is preferred over the focused one, for example when both exist.
                    window = Application.Current.Windows.OfType<TabWindow>().SingleOrDefault(w => w.PrimeDockPosition != PrimeDockPosition.None);
                }

                if (window == null)
                {
                    window = Application.Current.Windows.OfType<TabWindow>().SingleOrDefault(t => t.IsActive);
                }

                if (window == null)
                {
                    window = Application.Current.Windows.OfType<TabWindow>().SingleOrDefault(t => t.Visibility == Visibility.Visible);
                }
            }
            catch (Exception)
            {
                // intentionally ignored. Attempt to set the owner property when either no windows or multiple discrete windows are found will
                // result in a Wpf uncaught exception thrown.
            }

            return window;
        }

        /// <summary>
        /// The view mode selects both the title and one of two settings slots for the remembered
        /// position. ACKNOWLEDGABLE uses the Window1 values and DISMISSABLE the Window2 values.
        /// </summary>
        public AlertsBannerWindow NewAlertsBannerWindow(AlertsViewMode viewMode)
        {
            var window = new AlertsBannerWindow(viewMode);
            window.Title = viewMode == AlertsViewMode.ACKNOWLEDGABLE_BANNER_WINDOW ? Dranetia.Phoenix.Common.Resources.PhoenixStrings.AcknowledgableAlertsBannerWindowTitle : Dranetia.Phoenix.Common.Resources.PhoenixStrings.DismissableAlertsBannerWindowTitle;
            window.Closed += _windowEventsComponent.ChildWindow_Closed;
            // On close the current position is written to the slot for the mode and settings are
            // saved. A mode other than the two banner modes saves settings without changing any
            // position.
            window.Closed += (s, e) =>
            {
                if (viewMode == AlertsViewMode.ACKNOWLEDGABLE_BANNER_WINDOW)
                {
                    Settings.Default.AlertsBannerWindow1Top = window.Top;
                    Settings.Default.AlertsBannerWindow1Left = window.Left;
                }
                else if (viewMode == AlertsViewMode.DISMISSABLE_BANNER_WINDOW)
                {
                    Settings.Default.AlertsBannerWindow2Top = window.Top;
                    Settings.Default.AlertsBannerWindow2Left = window.Left;
                }

                Settings.Default.Save();
            };

            // int.MinValue marks a position that was never stored. It stays in place for any other
            // mode, so such banners always open centred.
            double savedTop = int.MinValue, savedLeft = int.MinValue;
            if (viewMode == AlertsViewMode.ACKNOWLEDGABLE_BANNER_WINDOW)
            {
                savedTop = Settings.Default.AlertsBannerWindow1Top;
                savedLeft = Settings.Default.AlertsBannerWindow1Left;
            }
            else if (viewMode == AlertsViewMode.DISMISSABLE_BANNER_WINDOW)
            {
                savedTop = Settings.Default.AlertsBannerWindow2Top;
                savedLeft = Settings.Default.AlertsBannerWindow2Left;
            }

            // A position counts as unsaved only when both values equal the sentinel. For example
            // Top 120 and Left 40 move the window to (40, 120), while both at int.MinValue centre
            // it.
            if (savedTop == int.MinValue && savedLeft == int.MinValue)
            {
                window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }
            else
            {
                CommonGlobalWindowManager.MoveAndResizeWindow(window, savedLeft, savedTop);
            }

            // Unlike NewLoginWindow, z-index monitoring starts before Show.
            _windowZIndexComponent.MonitorWindowZIndexChanges(window);
            window.Show();
            return window;
        }

        public void ShowDocumentViewerWindow(string filePath, string defaultFilePath = null)
        {
            // resolve paths
            string fullFilePath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), filePath);

            var viewModelContext = new ViewModelContext();
            viewModelContext.AddOrSetParam("filePath", fullFilePath);
            viewModelContext.AddOrSetParam("defaultFilePath", defaultFilePath);
            // The view model is located even when an existing window is reused; in that branch it
            // is not attached to anything.
            var docViewerVm = ViewModelLocator.LocateViewModel<DocumentViewerWindowViewModel>(viewModelContext);
            // see if there is an existing open instance
            var existingWindow = Application.Current.Windows.OfType<DocumentViewerWindow>().FirstOrDefault(t => t.FilePath == fullFilePath);
            if (existingWindow != null)
            {
                if (existingWindow.WindowState == WindowState.Minimized)
                {
                    existingWindow.WindowState = WindowState.Normal;
                }

                existingWindow.Activate();
                existingWindow.Topmost = true;
                existingWindow.Topmost = false;
                existingWindow.Focus();
            }
            else
            {
                // get prme desktop window to use as owner
                var primeWindow = Application.Current.Windows.OfType<PrimeWindow>().SingleOrDefault();
                // create new instance
                var docViewerWindow = new DocumentViewerWindow(fullFilePath);
                docViewerWindow.DataContext = docViewerVm;
                docViewerWindow.Owner = primeWindow;
                docViewerWindow.Closed += _windowEventsComponent.ChildWindow_Closed;
                // Each time the viewer is activated, the window component is asked to reactivate
                // topmost windows so they stay above it.
                docViewerWindow.Activated += (o, e) => _windowComponent.ActivateTopMostWindows();
                docViewerWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                _windowZIndexComponent.MonitorWindowZIndexChanges(docViewerWindow);
                docViewerWindow.Show();
            }
        }

        public void ShowAddPresetWindow(AddPresetWindowViewModel addPresetWindowViewModel)
        {
            // The owner is the tab window holding the active tab, or null when no open tab window
            // contains it.
            Window owner = GetParentWindowOfActiveTab();

            var addPresetWindow = new AddPresetWindow();
            addPresetWindow.DataContext = addPresetWindowViewModel;
            addPresetWindow.Owner = owner;
            addPresetWindow.Closed += _windowEventsComponent.ChildWindow_Closed;
            addPresetWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            _windowZIndexComponent.MonitorWindowZIndexChanges(addPresetWindow);
            addPresetWindow.ShowDialog();
        }

        /// <summary>
        /// Scans the opened TabWindows in the window component's order and returns the first whose
        /// TabCVM.TabViewModels contains the workspace's active tab view model, or null.
        /// </summary>
        private Window GetParentWindowOfActiveTab()
        {
            var tabManager = _windowComponent.GetOpenedWindows<TabWindow>();
            var activeTabViewModel = _workspaceManager.Value.GetActiveTabViewModel();
            Window parent = null;
            foreach (var tab in tabManager)
            {
                // Items that are not TabWindows, or whose DataContext is not a TabWindowViewModel,
                // are skipped through the null view model.
                var viewModel = tab as TabWindow == null ? null : tab.DataContext as TabWindowViewModel;
                if (viewModel != null && viewModel.TabCVM.TabViewModels.Contains(activeTabViewModel))
                {
                    parent = tab;
                    break;
                }
            }
            return parent;
        }

        public Window ShowSavedViewLauncherWindow(SavedViewLauncherPosition savedViewLauncherPosition)
        {
            //If we're in Tuscon and a "pop out" is open, find an active window.
            //Otherwise, try and get the "default" window.
            Window owner = null;
            // For PRIME the owner is the prime window, or failing that a tab window docked to it.
            // Any other position uses the active TabWindow; every lookup can end in null.
            if (savedViewLauncherPosition == SavedViewLauncherPosition.PRIME)
            {
                owner = Application.Current.Windows.OfType<PrimeWindow>().SingleOrDefault();
                if (owner == null)
                {
                    owner = Application.Current.Windows.OfType<TabWindow>().SingleOrDefault(w => w.PrimeDockPosition != PrimeDockPosition.None);
                }
            }
            else
            {
                owner = Application.Current.Windows.OfType<TabWindow>().SingleOrDefault(t => t.IsActive);
            }

            // If we already have a SavedViewLauncherWindow open, change owner and bring to front.
            var savedViewLauncherWindowType = typeof(SavedViewLauncherWindow);
            // A single launcher is kept by looking up its exact type among the keys of
            // _stateInfo.Windows.
            var previousWindow = _stateInfo.Windows.Select(kvp => kvp.Key).FirstOrDefault(w => w.GetType() == savedViewLauncherWindowType);
            if (previousWindow != null)
            {
                // An existing launcher is re-parented only when a new owner was found and differs;
                // a null owner leaves the old parent in place.
                if (owner != null && owner != previousWindow.Owner)
                {
                    //Change the parent
                    previousWindow.Owner = owner;
                }
                previousWindow.Activate();
                return previousWindow;
            }

            var savedViewLauncherWindow = new SavedViewLauncherWindow
            {
                Owner = owner,
                WindowStartupLocation = owner != null ? WindowStartupLocation.CenterOwner : WindowStartupLocation.CenterScreen
            };
            savedViewLauncherWindow.Closed += _windowEventsComponent.ChildWindow_Closed;
            _windowZIndexComponent.MonitorWindowZIndexChanges(savedViewLauncherWindow);

            savedViewLauncherWindow.Show();
            return savedViewLauncherWindow;
        }

        public void ShowUserPreferencesWindow(UserPreferencesWindowViewModel userPreferencesViewModel)
        {
            // Only one preferences window is kept: an open one is brought to the front and the
            // passed view model is not applied to it.
            var userPrefsWindow = Application.Current.Windows.OfType<UserPreferencesWindow>().SingleOrDefault();

            if (userPrefsWindow != null)
            {
                BringWindowToFront(userPrefsWindow);
                return;
            }

            var owner = GetPrimeOrTabWindow();
            userPrefsWindow = new UserPreferencesWindow();
            userPrefsWindow.DataContext = userPreferencesViewModel;
            userPrefsWindow.Owner = owner;
            userPrefsWindow.Closed += _windowEventsComponent.ChildWindow_Closed;
            // Centring falls back to the screen when GetPrimeOrTabWindow found no owner.
            userPrefsWindow.WindowStartupLocation = owner != null ? WindowStartupLocation.CenterOwner : WindowStartupLocation.CenterScreen;
            _windowZIndexComponent.MonitorWindowZIndexChanges(userPrefsWindow);
            userPrefsWindow.Show();
        }

        public void ShowConfigureWorkstationWindow(ConfigureWorkstationWindowViewModel configureWorkstationWindowViewModel)
        {
            var owner = GetPrimeOrTabWindow();
            // Unlike most windows here, neither ChildWindow_Closed nor z-index monitoring is
            // attached to this one.
            var configurationWindow = new ConfigureWorkstationWindow();
            configurationWindow.Owner = owner;
            configurationWindow.DataContext = configureWorkstationWindowViewModel;
            configurationWindow.ShowDialog();
        }

        public bool? ShowConfigureSystemConnectionWindow(ConfigureSystemConnectionWindowViewModel configureSiteConnectionWindowViewModel, Window parentWindow = null)
        {
            if (parentWindow == null)
            {
                // Without a caller-supplied parent, the shared-display lookup picks the owner, and
                // it may be null.
                parentWindow = GetPrimeOrTabWindow();
            }

            var configurationWindow = new ConfigureSystemConnectionWindow();
            configurationWindow.Owner = parentWindow;
            configurationWindow.DataContext = configureSiteConnectionWindowViewModel;
            configurationWindow.Closed += _windowEventsComponent.ChildWindow_Closed;
            _windowZIndexComponent.MonitorWindowZIndexChanges(configurationWindow);
            // The modal result is returned directly: true, false or null as set by the window's
            // DialogResult.
            return configurationWindow.ShowDialog();
        }

        public void ShowExportSiteListWindow(ExportSystemListWindowViewModel exportSiteListWindowViewModel, Window parentWindow = null)
        {
            if (parentWindow == null)
            {
                // Same parent rule as the connection window: the caller's window first, then
                // GetPrimeOrTabWindow.
                parentWindow = GetPrimeOrTabWindow();
            }

            var exportSiteList = new ExportSystemListWindow();
            exportSiteList.Owner = parentWindow;
            exportSiteList.DataContext = exportSiteListWindowViewModel;
            exportSiteList.Closed += _windowEventsComponent.ChildWindow_Closed;
            _windowZIndexComponent.MonitorWindowZIndexChanges(exportSiteList);
            exportSiteList.ShowDialog();
        }

        public void ShowImportSiteListWindow(ImportSystemListWindowViewModel importSiteListWindowViewModel, Window parentWindow = null)
        {
            if (parentWindow == null)
            {
                // Same parent rule as the export list: the caller's window first, then
                // GetPrimeOrTabWindow.
                parentWindow = GetPrimeOrTabWindow();
            }

            var importSiteList = new ImportSystemListWindow();
            importSiteList.Owner = parentWindow;
            importSiteList.DataContext = importSiteListWindowViewModel;
            importSiteList.Closed += _windowEventsComponent.ChildWindow_Closed;
            _windowZIndexComponent.MonitorWindowZIndexChanges(importSiteList);
            importSiteList.ShowDialog();
        }

        public bool? ShowLocalAdminLoginDialog(AdminLoginWindowViewModel adminLoginWindowViewModel)
        {
            // No owner, hooks or z-index monitoring are set, so the dialog stands alone and
            // returns its modal result.
            var adminLoginWindow = new AdminLoginWindow();
            adminLoginWindow.DataContext = adminLoginWindowViewModel;
            return adminLoginWindow.ShowDialog();
        }

        public bool? ShowUserCredentialsDialog(UserCredentialsWindowViewModel userCredentialsWindowViewModel)
        {
            // Like the admin login dialog, it is shown ownerless and only its modal result is
            // returned.
            var userCredentialsWindow = new UserCredentialsWindow();
            userCredentialsWindow.DataContext = userCredentialsWindowViewModel;
            return userCredentialsWindow.ShowDialog();
        }

        public void ShowMonitorConfigurationWindow(MonitorConfigurationWindowViewModel monitorConfigurationViewModel)
        {
            var monitorConfigurationWindow = new MonitorConfigurationWindow();
            monitorConfigurationWindow.DataContext = monitorConfigurationViewModel;
            // An open HighVisibilityDialog owns the window when there is one; otherwise the main
            // window does.
            var owner = Application.Current.Windows.OfType<HighVisibilityDialog>().FirstOrDefault();
            monitorConfigurationWindow.Owner = owner ?? Application.Current.MainWindow;
            monitorConfigurationWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            monitorConfigurationWindow.Closed += _windowEventsComponent.ChildWindow_Closed;
            _windowZIndexComponent.MonitorWindowZIndexChanges(monitorConfigurationWindow);
            monitorConfigurationWindow.ShowDialog();
        }

        public void ShowChangePasswordWindow(ChangePasswordWindowViewModel changePasswordViewModel)
        {
            // The owner is chosen in order: an open preferences window, then the first of the
            // window component's sorted windows, then a configure-workstation window, then the
            // main window.
            Window owner = Application.Current.Windows.OfType<UserPreferencesWindow>().FirstOrDefault();

            if (owner == null)
            {
                owner = _windowComponent.GetSortedWindows().FirstOrDefault();
            }
            if (owner == null)
            {
                owner = Application.Current.Windows.OfType<ConfigureWorkstationWindow>().FirstOrDefault() ?? Application.Current.MainWindow;
            }

            // A window that is not visible is not used as owner, and the dialog is shown
            // ownerless; WPF rejects an owner window that has never been shown.
            if(owner.IsVisible == false)
            {
                owner = null;
            }

            var changePasswordWindow = new ChangePasswordWindow();
            changePasswordWindow.DataContext = changePasswordViewModel;
            changePasswordWindow.Owner = owner;
            changePasswordWindow.Closed += _windowEventsComponent.ChildWindow_Closed;
            _windowZIndexComponent.MonitorWindowZIndexChanges(changePasswordWindow);
            changePasswordWindow.ShowDialog();
        }

        public LoginWindow NewLoginWindow()
        {
            // Only one login window is allowed. A second request logs a warning and returns the
            // existing window without changing it.
            var prevWindow = _windowComponent.GetOpenedWindows<LoginWindow>().FirstOrDefault();
            if (prevWindow != null)
            {
                Log.Warn("Login window not created because an instance already exists.");
                return prevWindow;
            }

            var window = new LoginWindow();
            window.Owner = Application.Current.MainWindow;
            window.Closed += _windowEventsComponent.ChildWindow_Closed;
            // The position is written to settings and saved on every close, so the next login
            // window opens where this one was.
            window.Closed += (s, e) =>
            {
                Settings.Default.LoginWindowTop = window.Top;
                Settings.Default.LoginWindowLeft = window.Left;
                Settings.Default.Save();
            };

            double savedTop = Settings.Default.LoginWindowTop;
            double savedLeft = Settings.Default.LoginWindowLeft;

            // Uses the same both-values sentinel as the alerts banners: only when Top and Left
            // both equal int.MinValue does the window open centred.
            if(savedTop == int.MinValue && savedLeft == int.MinValue)
            {
                window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }
            else
            {
                CommonGlobalWindowManager.MoveAndResizeWindow(window, savedLeft, savedTop);
            }
            window.Show();
            // Here z-index monitoring begins after the window is shown.
            _windowZIndexComponent.MonitorWindowZIndexChanges(window);
            return window;
        }

        public void ShowTabSaveAsWindow(TabSaveAsWindowViewModel tabSaveAsWindowViewModel, Window ownerWindow)
        {
            // The owner is exactly the caller's window, with no lookup or fallback.
            var saveAsWindow = new TabSaveAsWindow();
            saveAsWindow.DataContext = tabSaveAsWindowViewModel;
            saveAsWindow.Owner = ownerWindow;
            saveAsWindow.Closed += _windowEventsComponent.ChildWindow_Closed;
            saveAsWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            _windowZIndexComponent.MonitorWindowZIndexChanges(saveAsWindow);
            saveAsWindow.ShowDialog();
        }

        public void ShowCustomShortcutsWindow()
        {
            var primeWindow = Application.Current.Windows.OfType<PrimeWindow>().SingleOrDefault();
            var shortcutWindow = new CustomShortcutsWindow();
            shortcutWindow.Owner = primeWindow;
            shortcutWindow.Closed += _windowEventsComponent.ChildWindow_Closed;
            shortcutWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            _windowZIndexComponent.MonitorWindowZIndexChanges(shortcutWindow);
            shortcutWindow.ShowDialog();
        }

        public void ShowSavePresetWindow(SavePresetWindowViewModel savePresetViewModel)
        {
            //Pinned windows are not counted
            var owner = Application.Current.Windows.OfType<TabWindow>().SingleOrDefault(t => t.IsActive);

            var saveWindow = new SavePresetWindow();
            saveWindow.DataContext = savePresetViewModel;
            saveWindow.Owner = owner;
            saveWindow.Closed += _windowEventsComponent.ChildWindow_Closed;
            saveWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            _windowZIndexComponent.MonitorWindowZIndexChanges(saveWindow);
            saveWindow.ShowDialog();
        }

        public void ShowAboutWindow()
        {
            var aboutWindow = new AboutWindow();
            aboutWindow.Owner = Application.Current.MainWindow;
            aboutWindow.Closed += _windowEventsComponent.ChildWindow_Closed;
            _windowZIndexComponent.MonitorWindowZIndexChanges(aboutWindow);
            aboutWindow.ShowDialog();
        }

        public void ShowEventViewerNotFoundDialog()
        {
            // Shows a title and text with a single OK button through the confirmation dialog
            // component; the button model is given no second argument value.
            var cvm = new Common.Dialogs.ConfirmationDialogViewModel(
                            Common.Resources.PhoenixStrings.EventViewerNotFoundDialogTitle,
                            Common.Resources.PhoenixStrings.EventViewerNotFoundDialogText,
                            new Common.Dialogs.DialogButtonModel(Common.Resources.PhoenixStrings.OkButton, null));

            _confirmationDialogComponent.ShowConfirmationDialog(cvm);
        }

        public void ShowServerErrorDialog()
        {
            // A logoff request is broadcast through the messenger before the error dialog appears.
            Messenger.Default.Send(new RequestUserLogoffMessage(false));

            var cvm = new Common.Dialogs.ConfirmationDialogViewModel(
                            Common.Resources.PhoenixStrings.ServerErrorDialogTitle,
                            Common.Resources.PhoenixStrings.ServerErrorDialogText,
                            new Common.Dialogs.DialogButtonModel(Common.Resources.PhoenixStrings.ServerErrorButtonText, null));

            _confirmationDialogComponent.ShowConfirmationDialog(cvm);
        }

        public void ShowUserSessionErrorDialog(SerenitySessionExpiredMessage message = null)
        {
            string textMessage = string.Empty;
            // With multiple sites and a message, the text is prefixed with the name of the
            // configured site whose address matches the message host, and no logoff is requested.
            // In every other case the user is logged off and the plain text is shown.
            if (_loginManager.Value.ConfigurationModel.UseMultipleSites && message != null)
            {
                // AllSites builds a new list on each read, and the site is found by exact Address
                // equality with the host.
                textMessage = AllSites.FirstOrDefault(s => s.Address == message.Host).NameWithHeader() + Common.Resources.PhoenixStrings.UserSessionErrorDialogText;
            }
            else
            {
                Messenger.Default.Send(new RequestUserLogoffMessage(false));
                textMessage = Common.Resources.PhoenixStrings.UserSessionErrorDialogText;
            }

            var cvm = new Common.Dialogs.ConfirmationDialogViewModel(
                            Common.Resources.PhoenixStrings.UserSessionErrorDialogTitle,
                            textMessage,
                            new Common.Dialogs.DialogButtonModel(Common.Resources.PhoenixStrings.OkButton, null));

            _confirmationDialogComponent.ShowConfirmationDialog(cvm);
        }

        /// <summary>
        /// Each read queries the connection store and returns a new list; it is empty when the
        /// security manager, its repository or its store is null.
        /// </summary>
        public List<SystemModel> OnlineSites
        {
            get
            {
                if (_securityManager?.Repository?.ConnectionStore != null)
                {
                    return _securityManager.Repository.ConnectionStore.GetConnectedSites().ToList();
                }
                else
                {
                    return new List<SystemModel>();
                }
            }
        }

        /// <summary>
        /// Each read maps the configured sites to new SystemModel instances. The list is empty when
        /// the login manager's configuration or its sites are null; reading Value resolves the
        /// login manager.
        /// </summary>
        public List<SystemModel> AllSites
        {
            get
            {
                if (_loginManager?.Value?.ConfigurationModel?.Sites != null)
                {
                    return _loginManager.Value.ConfigurationModel.Sites?.Select(s => s.ToSystemModel()).ToList();
                }
                else
                {
                    return new List<SystemModel>();
                }                
            }
        }

        public List<SystemModel> OfflineSites
        {
            get
            {
                // The set difference uses SystemModelComparer to match sites, and Except also
                // drops duplicates. For example all {A, B, C} with online {B} gives {A, C}.
                return AllSites.Except(OnlineSites, new SystemModelComparer()).ToList();
            }
        }

        public void ShowSharedDisplayExitDialog()
        {
            // The exit dialog is owned by the main window and shown modally with the usual close
            // and z-index hooks.
            var exitWindow = new SharedDisplayExitDialog();
            exitWindow.Owner = Application.Current.MainWindow;
            exitWindow.Closed += _windowEventsComponent.ChildWindow_Closed;
            _windowZIndexComponent.MonitorWindowZIndexChanges(exitWindow);
            exitWindow.ShowDialog();
        }

        public PrimeWindow NewPrimeWindow(Point? windowPosition, double? height)
        {
            // Creation and placement are handled by the prime window component; this only forwards
            // the arguments.
            return _primeWindowComponent.NewPrimeWindow(windowPosition, height);
        }

        /// <summary>
        /// This updates the TabWindow context due to resolution change
        /// </summary>
        /// <param name="windowContext"></param>
        /// <returns></returns>
        public PrimeWindow UpdatePrimeWindowLocation(WindowContext windowContext)
        {
            return _primeWindowComponent.UpdatePrimeWindowLocation(windowContext);
        }

        public TabWindow NewTabWindow<TViewModel>(WindowContext windowContext, bool show) where TViewModel : SeViewModelBase
        {
            // Forwards to the tab window component, which decides whether the new tab window is
            // shown.
            return _tabWindowComponent.NewTabWindow<TViewModel>(windowContext, show);
        }

        public void ShowErrorDialog(ErrorDialogViewModel viewModel)
        {
            // Any pending update progress dialog is closed first and the shared reference cleared,
            // so the error dialog is not hidden behind it and the dialog is not closed twice.
            if (_stateInfo.UpdateProgressDialog != null)
            {
                _stateInfo.UpdateProgressDialog.Close();
                _stateInfo.UpdateProgressDialog = null;
            }

            _commonWindowManager.ShowErrorDialog(viewModel);
        }
        public SelectEventWindowViewModel ShowSelectEventWindow(IList<SituationModel> selectedSituations = null)
        {
            // An open select-event window is raised and its view model returned at once. In that
            // case no modal wait happens and selectedSituations is ignored.
            var existingWindow = Application.Current.Windows.OfType<SelectEventWindow>().SingleOrDefault();
            if (existingWindow != null)
            {
                if (existingWindow.WindowState == WindowState.Minimized)
                {
                    existingWindow.WindowState = WindowState.Normal;
                }

                existingWindow.Activate();
                existingWindow.Topmost = true;
                existingWindow.Topmost = false;
                existingWindow.Focus();
                return existingWindow.DataContext as SelectEventWindowViewModel;
            }

            var ownerWindow = Application.Current.Windows.OfType<TabWindow>().SingleOrDefault(t => t.IsActive);
            var selectEventWindow = new SelectEventWindow();
            selectEventWindow.Owner = ownerWindow;
            selectEventWindow.Closed += _windowEventsComponent.ChildWindow_Closed;
            selectEventWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            _windowZIndexComponent.MonitorWindowZIndexChanges(selectEventWindow);
            // The view model is read from the DataContext the window set up itself; if that is not
            // a SelectEventWindowViewModel, nothing is preselected and null is returned.
            var selectEventWindowViewModel = selectEventWindow.DataContext as SelectEventWindowViewModel;

            if(selectEventWindowViewModel != null && selectedSituations != null)
            {
                selectEventWindowViewModel.SelectItems(selectedSituations);
            }

            // The method blocks here until the modal window closes, so the returned view model
            // holds the user's final choice.
            selectEventWindow.ShowDialog();

            return selectEventWindowViewModel;
        }

        private bool IsSharedDisplayModeHack()
        {
            // True only when the common window manager also implements IGlobalWindowManager and
            // reports shared display mode; any other manager means false.
            return _commonWindowManager is IGlobalWindowManager && ((IGlobalWindowManager)_commonWindowManager).IsSharedDisplayMode;
        }

        public void ShowAddNewClipDialog(AddNewClipDialogViewModel viewModel, Window ownerWindow = null)
        {
            // A caller-supplied owner wins; otherwise the active TabWindow is used, or null when
            // none has focus.
            if (ownerWindow == null)
            {
                // Get the appropriate owner window
                ownerWindow = Application.Current.Windows.OfType<TabWindow>().SingleOrDefault(t => t.IsActive);
            }

            var addNewClipDialog = new AddNewClipDialog();
            addNewClipDialog.Owner = ownerWindow;
            addNewClipDialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            addNewClipDialog.DataContext = viewModel;
            _windowZIndexComponent.MonitorWindowZIndexChanges(addNewClipDialog);
            addNewClipDialog.ShowDialog();
        }

        public bool ShowAddFolderTagDialog(AddFolderTagDialogViewModel viewModel, Window ownerWindow = null)
        {
            if(ownerWindow == null)
            {
                // Get the appropriate owner window
                ownerWindow = Application.Current.Windows.OfType<TagsWindow>().SingleOrDefault(t => t.IsVisible);
            }

            var addFolderTagDialog = new AddFolderTagDialog();
            addFolderTagDialog.Owner = ownerWindow;
            addFolderTagDialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            addFolderTagDialog.DataContext = viewModel;
            _windowZIndexComponent.MonitorWindowZIndexChanges(addFolderTagDialog);
            addFolderTagDialog.ShowDialog();

            // The result is the view model's TagAdded flag, read after the modal dialog closes.
            return viewModel.TagAdded;
        }

        public bool ShowEditFolderTagDialog(EditFolderTagDialogViewModel viewModel, Window ownerWindow = null)
        {
            if (ownerWindow == null)
            {
                // Get the appropriate owner window
                ownerWindow = Application.Current.Windows.OfType<TagsWindow>().SingleOrDefault(t => t.IsVisible);
            }

            var editFolderTagDialog = new EditFolderTagDialog();
            editFolderTagDialog.Owner = ownerWindow;
            editFolderTagDialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            editFolderTagDialog.DataContext = viewModel;
            _windowZIndexComponent.MonitorWindowZIndexChanges(editFolderTagDialog);
            editFolderTagDialog.ShowDialog();

            // The result is the view model's TagUpdated flag, read after the dialog closes.
            return viewModel.TagUpdated;
        }

        public void ShowExpirationWarningDialog(IList<LicenseExpirationModel> licenseExpirations, bool showSystemNames, ExpirationWarningDialogType dialogType)
        {
            string title;
            string message;
            bool isFeatureDialogSkippable;
            // Sup warnings use the multi-system texts when system names are shown and are never
            // skippable. Feature warnings are skippable only for FeatureDismissible;
            // FeatureNonDismissible, for example, gives false.
            if (dialogType == ExpirationWarningDialogType.Sup)
            {
                title = showSystemNames ? Common.Resources.PhoenixStrings.ExpirationWarningMessageSupMsa : Common.Resources.PhoenixStrings.ExpirationWarningMessageSup;
                message = showSystemNames ? Common.Resources.PhoenixStrings.ExpirationImplicationsMessageSupMsa : Common.Resources.PhoenixStrings.ExpirationImplicationsMessageSup;
                isFeatureDialogSkippable = false;
            }
            else
            {
                title = Common.Resources.PhoenixStrings.ExpirationWarningMessageFeature;
                message = Common.Resources.PhoenixStrings.ExpirationImplicationsMessageFeature;
                isFeatureDialogSkippable = dialogType == ExpirationWarningDialogType.FeatureDismissible;
            }

            var viewModel = new ExpirationWarningDialogViewModel(title, message, licenseExpirations, showSystemNames, isFeatureDialogSkippable);
            // The dialog is built by the common window manager and shown modally without an owner;
            // its result is discarded.
            ShowDialog<ExpirationWarningDialog>(viewModel);
        }

        /// <summary>
        /// Creates the window through the common window manager, which binds the view model, then
        /// shows it modally with z-index monitoring.
        /// </summary>
        private bool? ShowDialog<T>(CommonViewModelBase viewModel) where T : Window
        {
            T window = _commonWindowManager.CreateWindow<T>(viewModel);
            return ShowDialog(window);
        }

        private bool? ShowDialog(Window window)
        {
            // Monitoring is attached before ShowDialog because ShowDialog blocks until the window
            // closes.
            _windowZIndexComponent.MonitorWindowZIndexChanges(window);
            return window.ShowDialog();
        }

        public void ShowEventViewerWindow()
        {
            // Only one event viewer is kept: an open one is brought to the front, and otherwise a
            // new one is owned by the shared-display lookup's window, which can be null.
            var eventViewerWindow = Application.Current.Windows.OfType<EventViewerWindow>().SingleOrDefault();

            if (eventViewerWindow != null)
            {
                BringWindowToFront(eventViewerWindow);
            }
            else
            {
                var owner = GetPrimeOrTabWindow();
                eventViewerWindow = new EventViewerWindow();
                eventViewerWindow.Owner = owner;
                eventViewerWindow.Closed += _windowEventsComponent.ChildWindow_Closed;
                _windowZIndexComponent.MonitorWindowZIndexChanges(eventViewerWindow);
                eventViewerWindow.Show();
            }
        }
    }
}
