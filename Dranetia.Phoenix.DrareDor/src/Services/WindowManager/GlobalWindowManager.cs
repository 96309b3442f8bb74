/*
 * Builds, configures and shows the application's WPF windows and dialogs from one place, returning
 * each dialog's outcome to the caller. Most methods follow the same path: construct the window,
 * cast its DataContext to the expected view model, push the caller's input into that view model,
 * set Owner to the current Application.MainWindow, hand the window to the inherited modal dialog
 * service, then read a result property back off the view model. A few windows are held in fields
 * so later calls can reactivate, replace or close them: the login window, splash screen, process
 * dialog view model, change-password window and two non-modal windows. StartApplication expects
 * the login flow to have run first, because it closes and cleans up the login window once the main
 * window is on screen.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.Threading;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Dialogs.ExpirationWarning;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Paging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Services;
using Dranetia.Phoenix.Common.Services.ModalDialog;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.Maps.Models;
using Dranetia.Phoenix.DrareDor.Components.Dialogs;
using Dranetia.Phoenix.DrareDor.Login;
using Dranetia.Phoenix.DrareDor.MainWindow;
using Dranetia.Phoenix.DrareDor.Messages;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Models.Interface;
using Dranetia.Phoenix.DrareDor.Properties;
using Dranetia.Phoenix.DrareDor.Tabs.Config;
using Dranetia.Phoenix.DrareDor.Tabs.Events;
using Dranetia.Phoenix.DrareDor.Tabs.Licensing;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.Types;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.ViewModels;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.Views;
using Dranetia.Phoenix.DrareDor.Tabs.Recording.Schedules;
using Dranetia.Phoenix.DrareDor.Tabs.Reports;
using Dranetia.Phoenix.DrareDor.Tabs.Rules.Responses;
using Dranetia.Phoenix.DrareDor.Tabs.Rules.Triggers;
using Dranetia.Phoenix.DrareDor.Tabs.User;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using Dranetia.Phoenix.DrareDor.Utils;
using Dranetia.Phoenix.DrareDor.Views;
using Dranetia.Phoenix.Shared.Dialogs;
using Dranetia.Phoenix.DrareDor.ViewModel;

using Dranetia.Phoenix.Common.Windows;
namespace Dranetia.Phoenix.DrareDor.Services.WindowManager
{
    /// <summary>
    /// This class provides some helper functions for creating and displaying new
    /// windows.  Whilst allowing any class the ability to create a new window of any type,
    /// it also keeps track of the active windows.  Which means the ability to bring
    /// existing non-modal windows into the foreground.
    /// </summary>
    public class GlobalWindowManager : CommonGlobalWindowManager, IGlobalWindowManager
    {
        /// <summary>
        /// Width handed to the workstation account confirmation dialog only; the other confirmation
        /// dialogs here use WindowManagerConstants widths or pass no width at all.
        /// </summary>
        private readonly double _workstationAccountConfirmationDialogWidth = 450d;
        /// <summary>
        /// Device source for the ResultFormatter and for GetDeviceDetails, which resolves host IDs
        /// against its MasterList and DataSourcesMasterList to build readable "name - address"
        /// lines.
        /// </summary>
        private readonly IDeviceListManager _devicemgr;
        /// <summary>
        /// Created once in the constructor from the device manager and resource helper, then shared
        /// by the add-device and command failure dialogs to turn service responses into bullet
        /// entries.
        /// </summary>
        private readonly ResultFormatter _resultFormatter;
        /// <summary>
        /// Set while a login window exists. ShowLoginWindow activates it instead of building a
        /// second one, and only StartApplication closes it and sets it back to null.
        /// </summary>
        private LoginWindow _loginWindow = null;
        /// <summary>
        /// Created by ShowSplashScreen and closed by HideProcessWindow, which every
        /// ShowProcessWindow call runs first, so opening a process dialog also takes the splash
        /// screen down.
        /// </summary>
        private SplashScreen _splashScreen = null;
        /// <summary>
        /// View model of the one process dialog being tracked. ShowProcessWindow replaces it after
        /// hiding the previous one, and HideProcessWindow closes, cleans up and clears it.
        /// </summary>
        private ProcessWindowViewModel _processWindowViewModel = null;
        /// <summary>
        /// Lazy, so the login service is only created when Value is first read, which happens in
        /// ShowDiscoverSummaryWindow's login check rather than in this constructor.
        /// </summary>
        private readonly Lazy<IUserLoginService> _userLoginServiceProvider;
        /// <summary>
        /// Supplies the selected site's SystemId to the resource selection windows; with no
        /// selected site, the local network view context string is used instead.
        /// </summary>
        private readonly ISiteListManager _siteManager;
        /// <summary>
        /// Single non-modal instance. ShowManageSystemsWindow reuses it while it is open, and its
        /// Closed handler sets the field back to null.
        /// </summary>
        private ManageSystemsWindow _manageSystemsWindow = null;
        /// <summary>
        /// Single non-modal instance, handled like the manage systems window: reused while open,
        /// cleared by its Closed handler.
        /// </summary>
        private ActivationInstructionsWindow _activationInstructionsWindow = null;
        /// <summary>
        /// Holds the persisted flag for hiding the workstation account confirmation, which that
        /// dialog both writes and reads back.
        /// </summary>
        private readonly IAppEnvironment _appEnvironment;
        /// <summary>
        /// Loaded at the start of StartApplication, before the main window is configured and shown.
        /// </summary>
        private readonly ILocalConfiguration _localConfiguration;
        /// <summary>
        /// Loaded in StartApplication when it is not null, and passed into the discover devices
        /// view model.
        /// </summary>
        private readonly IDriverListManager _driverListManager;
        private readonly IAppResourceHelper _appResourceHelper;
        /// <summary>
        /// Resolved by StartApplication and made the application's MainWindow there.
        /// </summary>
        private DrareDorWindow _mainWindow = null;
        /// <summary>
        /// Passed into the discover devices view model together with the driver list manager.
        /// </summary>
        private readonly ISerenityClientService _serenityService;
        /// <summary>
        /// Stored by ShowChangePasswordWindow so ShowProcessWindow can parent a process dialog to
        /// it when a closeable is supplied.
        /// </summary>
        private ChangePasswordWindow _changePasswordWindow = null;

        /// <summary>
        /// Keeps the services that the window methods use and builds the shared ResultFormatter.
        /// The modal dialog service goes to the base class constructor, and every modal show below
        /// runs through _modalDialogService.
        /// </summary>
        public GlobalWindowManager(IOCCManager occManager, IDeviceListManager devicemgr,
            Lazy<IUserLoginService> userLoginServiceProvider, ISiteListManager siteManager,
            IServiceManager serviceManager, IGrpcClientService grpcClient, ISerenityClientService serClient,
            IAppEnvironment appEnvironment, IReportsManager reportsManager, ILocalConfiguration localConfiguration, IDriverListManager driverListManager, 
            IAppResourceHelper appResourceHelper, IModalDialogService modalDialogService) : base(modalDialogService)
        {
            _devicemgr = devicemgr;
            _userLoginServiceProvider = userLoginServiceProvider;
            _siteManager = siteManager;
            _appEnvironment = appEnvironment;
            _localConfiguration = localConfiguration;
            _driverListManager = driverListManager;
            _appResourceHelper = appResourceHelper;
            _serenityService = serClient;
            // Built after _devicemgr and _appResourceHelper are assigned, since it is constructed
            // from both fields.
            _resultFormatter = new ResultFormatter(_devicemgr, _appResourceHelper);
        }

        /// <summary>
        /// Brings up the main window after login. Each step is awaited in turn: resolve the window,
        /// load local configuration, load drivers, configure the local server through the main view
        /// model. Only after all of that is the window made MainWindow and shown, so the view sees
        /// loaded data. The login window, if any, is closed last.
        /// </summary>
        public async Task StartApplication(Action action = null)
        {
            // The window comes from the locator, so its DataContext is whatever the locator wires
            // up; the code below expects a DrareDorWindowViewModel there.
            _mainWindow = ViewModelLocator.Resolve<DrareDorWindow>();
            // An as cast gives null for any other DataContext type, and the
            // ConfigureLocalVxProServer call below relies on the cast succeeding.
            DrareDorWindowViewModel windowViewModel = _mainWindow.DataContext as DrareDorWindowViewModel;

            await _localConfiguration.Load();

            // Driver loading is skipped entirely when no driver list manager was injected; the
            // other loads always run.
            if (_driverListManager != null)
            {
                await _driverListManager.Load();
            }

            await windowViewModel.ConfigureLocalVxProServer();

            // Switching MainWindow before showing it means dialogs created afterwards with Owner =
            // Application.Current.MainWindow are parented to the main window rather than the login
            // window.
            Application.Current.MainWindow = _mainWindow;
            // The optional callback runs after MainWindow is switched but before the window is
            // shown.
            action?.Invoke();
            Application.Current.MainWindow.Show();

            // The login window is closed only after the main window is shown, so the main window
            // is already on screen when the login window goes away.
            if (_loginWindow != null)
            {
                _loginWindow.Close();

                // Its view model is cleaned up explicitly, and the field is cleared so a later
                // ShowLoginWindow call builds a fresh login window.
                if (_loginWindow.DataContext is LoginWindowViewModel windowModel)
                {
                    windowModel.Cleanup();
                }
                _loginWindow = null;
            }
        }

        /// <summary>
        /// Creates the login window on the first call, makes it MainWindow and shows it modally;
        /// while the field is still set, later calls just activate the existing window. Any
        /// exception is logged at debug level and not rethrown, so callers get no failure signal.
        /// </summary>
        public void ShowLoginWindow(Action action = null)
        {
            try
            {
                if (_loginWindow == null)
                {
                    _loginWindow = ViewModelLocator.Resolve<LoginWindow>();
                    // Made MainWindow before it is shown, so dialogs raised while logging in
                    // receive the login window as their owner.
                    Application.Current.MainWindow = _loginWindow;
                    if (action != null)
                    {
                        // The callback runs after the window becomes MainWindow but before the
                        // modal show.
                        action();
                    }
                    // The field stays set after this call returns; StartApplication is what clears
                    // it.
                    _modalDialogService.ShowModalDialog(_loginWindow);
                }
                else
                {
                    _loginWindow.Activate();
                }
            }
            catch (Exception e)
            {
                Log.DebugException("Error occured while showing login window", e);
            }
        }

        /// <summary>
        /// Shows the account creation window owned by the current MainWindow. Nothing is returned,
        /// and exceptions are logged rather than passed on.
        /// </summary>
        public void ShowWorkstationAccountCreationWindow()
        {
            try
            {
                WorkstationAccountCreationWindow window = new WorkstationAccountCreationWindow()
                {
                    Owner = Application.Current.MainWindow
                };
                _modalDialogService.ShowModalDialog(window);
            }
            catch (Exception e)
            {
                Log.DebugException("Error occured while showing Workstation account creation window", e);
            }
        }

        /// <summary>
        /// Returns the trimmed name left in the view model after the dialog closes, or an empty
        /// string when anything throws. Example: defaultName "  Weekly " left unchanged by the user
        /// comes back as "Weekly".
        /// </summary>
        public string ShowSaveReportTemplateWindow(string templateId, string defaultName)
        {
            // Starts empty so that an exception thrown before the name is read still returns an
            // empty string.
            string returnTemplateName = String.Empty;
            try
            {
                SaveTemplateWindow window = new SaveTemplateWindow()
                {
                    Owner = Application.Current.MainWindow
                };
                // The view model is prefilled with the default name and template ID, so the dialog
                // opens showing the suggested name.
                SaveTemplateWindowViewModel viewModel = window.DataContext as SaveTemplateWindowViewModel;
                viewModel.Name = defaultName;
                viewModel.TemplateId = templateId;

                _modalDialogService.ShowModalDialog(window);
                // The name is read however the dialog was closed, because the dialog's own result
                // is not looked at here.
                returnTemplateName = viewModel.Name.Trim();
            }
            catch (Exception e)
            {
                Log.DebugException("Error occurred while showing Save Template window", e);
            }
            // Trimming again leaves an already trimmed name unchanged; a null name becomes an
            // empty string.
            return returnTemplateName?.Trim() ?? string.Empty;
        }


        /// <summary>
        /// Sets up the shared SelectResourceWindow for picking report sources and returns the view
        /// model's Result. It returns FAILED when that result is null or when any step throws.
        /// </summary>
        public SaveResponseType ShowSelectReportSourceWindow(ReportTemplateModel selectedReportSchema, string reportSourceType)
        {
            try
            {
                SelectResourceWindow window = new SelectResourceWindow()
                {
                    Owner = Application.Current.MainWindow
                };
                SelectResourceWindowViewModel viewModel = window.DataContext as SelectResourceWindowViewModel;
                // Example: with no selected site, SiteId becomes the string form of
                // ViewContexts.LOCAL_NETWORK.
                viewModel.SiteId = _siteManager.SelectedSite?.SystemId ?? ViewContexts.LOCAL_NETWORK.ToString();
                viewModel.CurrentReportTemplate = selectedReportSchema;
                viewModel.SourceTypeLabel = reportSourceType;
                // The selection list header comes from the report strings, unlike
                // ShowResourceEditWindow, which uses the same window for permissions.
                viewModel.ReportSourceSelectionViewModel.SelectedSourceListHeader = PhoenixStrings.ReportSelectedSourceListHeader;

                _modalDialogService.ShowModalDialog(window);
                // The view model was already dereferenced above, so reaching this line means it
                // was not null; the fallback covers only a null Result.
                return viewModel?.Result ?? SaveResponseType.FAILED;
            }
            catch (Exception e)
            {
                Log.DebugException("Error occurred while showing Select Report Source Window", e);
                return SaveResponseType.FAILED;
            }
        }

        /// <summary>
        /// Passes the system ID and selected devices into the view model and returns its Result
        /// after close. Any exception is logged and the method falls through to return false.
        /// </summary>
        public bool ShowEnableDataSourcesWindow(IList<DrareDorDeviceModel> devices, string systemId)
        {
            try
            {
                EnableDataSourcesWindow window = new EnableDataSourcesWindow()
                {
                    Owner = Application.Current.MainWindow
                };
                EnableDataSourcesWindowViewModel viewModel = window.DataContext as EnableDataSourcesWindowViewModel;
                viewModel.SystemId = systemId;
                viewModel.SelectedDevices = devices;
                _modalDialogService.ShowModalDialog(window);
                return viewModel.Result;
            }
            catch (Exception e)
            {
                Log.DebugException("Error occurred while showing Enable data sources window", e);
            }
            return false;
        }

               
        /// <summary>
        /// Shows a single OK warning that has a "do not show" checkbox, and returns whether the box
        /// was ticked, not which button was pressed.
        /// </summary>
        public bool ShowWarningDialog(string message)
        {
            ConfirmationDialogViewModel viewModel = new ConfirmationDialogViewModel(PhoenixStrings.RolePermissionWarningTitle, message, WindowManagerConstants.CheckboxDialogWidth, PhoenixStrings.DonotshowCheckbox, new DialogButtonModel(PhoenixStrings.OkLabel));
            ShowConfirmationDialog(viewModel);
            return viewModel.DoNotShowThisWarning;
        }

        /// <summary>
        /// Maps a Cancel/Proceed confirmation with a "do not show" checkbox onto four statuses by
        /// combining two booleans: whether Proceed was chosen and whether the box was ticked.
        /// </summary>
        public ConfirmationDialogStatus ShowConfirmationDialog(string message)
        {
            ConfirmationDialogViewModel viewModel = new ConfirmationDialogViewModel(
                PhoenixStrings.RolePermissionWarningTitle,
                message,
                null,
                PhoenixStrings.DonotshowCheckbox,
                new DialogButtonDefaultCancel(PhoenixStrings.CancelButton),
                new DialogButtonModel(PhoenixStrings.ProceedLabel));

            var result = ShowConfirmationDialog(viewModel) == true; // make false if result is null
            var hide = viewModel.DoNotShowThisWarning;
            // Example: the user ticks the box and presses Cancel, so result is false and hide is
            // true, which gives CANCEL_AND_HIDE; Proceed with the box unticked gives PROCEED.
            return result ? hide ? ConfirmationDialogStatus.PROCEED_AND_HIDE : ConfirmationDialogStatus.PROCEED :
                hide ? ConfirmationDialogStatus.CANCEL_AND_HIDE : ConfirmationDialogStatus.CANCEL;
        }

        /// <summary>
        /// Asks whether to create a workstation account. A ticked "do not show" box is saved to the
        /// app environment straight away, whichever button was pressed. Accept returns ACCEPT; any
        /// other close returns a NO_THANKS status.
        /// </summary>
        public WorkstationConfirmationStatus ShowWorkstationAccountConfirmationDialog()
        {
            try
            {
                ConfirmationDialogViewModel viewModel = new ConfirmationDialogViewModel(PhoenixStrings.WorkstationAccountConfirmationWindowTitle,
                PhoenixStrings.UserCredentialSaveWindowText, _workstationAccountConfirmationDialogWidth, PhoenixStrings.SaveUserAccountDonotshowCheckbox,
                new DialogButtonCancel(PhoenixStrings.SaveUserAccountNoThanksButtonText),
                new DialogButtonDefault(PhoenixStrings.CreateAccountButtonText));

                //Result of if user wants to create or not.
                bool? dialogResult = ShowConfirmationDialog(viewModel);

                //Maintaining the choice user made whether to show warning window or net in AppEnvironment file.
                if (viewModel.DoNotShowThisWarning)
                {
                    // Saved before the button result is examined, so the choice persists even when
                    // the user goes on to accept.
                    _appEnvironment.HideWorkstationAccountConfirmationDialog = true;
                    _appEnvironment.Save();
                }

                // Only an explicit true counts as accepting; false and null both fall through to
                // the NO_THANKS statuses.
                if (dialogResult == true)
                {
                    return WorkstationConfirmationStatus.ACCEPT;
                }

                // The hide flag is read back from the environment, so a flag already set before
                // this dialog also yields NO_THANKS_AND_HIDE.
                return _appEnvironment.HideWorkstationAccountConfirmationDialog ? WorkstationConfirmationStatus.NO_THANKS_AND_HIDE : WorkstationConfirmationStatus.NO_THANKS;
            }
            catch (Exception e)
            {
                Log.DebugException("Error occured while showing Workstation account creation confirmation window", e);
            }
            //By default user wants to create a workstation account.
            return WorkstationConfirmationStatus.ACCEPT;
        }

        /// <summary>
        /// The Log Off button is built with the supplied command. Returns true only when the dialog
        /// result is true; false or null give false.
        /// </summary>
        public bool PerformLogout(ICommand command)
        {
            ConfirmationDialogViewModel viewModel = new ConfirmationDialogViewModel(PhoenixStrings.LogOff,
                                PhoenixStrings.LogOutPromptLabel,
                                new DialogButtonCancel(),
                                new DialogButtonModel(PhoenixStrings.LogOff, command, true));

            bool? result = ShowConfirmationDialog(viewModel);
            return result.HasValue && result.Value;
        }

        /// <summary>
        /// Same shape as PerformLogout, except the Exit button gets no command. Returns true only
        /// for an explicit true result.
        /// </summary>
        public bool PromptToExitApplication()
        {
            ConfirmationDialogViewModel viewModel = new ConfirmationDialogViewModel(PhoenixStrings.ExitLabel,
                                                      PhoenixStrings.ExitPromptLabel,
                                                      new DialogButtonCancel(), 
                                                      new DialogButtonModel(PhoenixStrings.ExitLabel, null, true));

            bool? result = ShowConfirmationDialog(viewModel);
            return result.HasValue && result.Value;
        }

        /// <summary>
        /// Uses the caller's view model as DataContext. The window is kept in a field before the
        /// modal show, so a process dialog opened while it is up can be parented to it.
        /// </summary>
        public void ShowChangePasswordWindow(ChangePasswordWindowViewModel changePasswordViewModel)
        {
            _changePasswordWindow = new ChangePasswordWindow();
            _changePasswordWindow.DataContext = changePasswordViewModel;
            _changePasswordWindow.Owner = Application.Current.MainWindow;

            _modalDialogService.ShowModalDialog(_changePasswordWindow);
        }

        /// <summary>
        /// Both branches show the same title and session-expired message. An Exit button is added
        /// only when showExitButton is true; otherwise no buttons are passed to the view model.
        /// </summary>
        public void HandleConnectionFailure(bool showExitButton)
        {
            if (showExitButton)
            {
                ShowConfirmationDialog(new ConfirmationDialogViewModel(PhoenixStrings.ConnectionFailedTitle, 
                    PhoenixStrings.SessionExpiredMessage, new DialogButtonDefaultExit()));
            }
            else
            {
                ShowConfirmationDialog(new ConfirmationDialogViewModel(PhoenixStrings.ConnectionFailedTitle, 
                    PhoenixStrings.SessionExpiredMessage));
            }
        }

        /// <summary>
        /// Builds the view model with the driver and service dependencies and shows the discovery
        /// window. After close, returns the view model's Result, or null when the DataContext is
        /// not that view model.
        /// </summary>
        public IInvokeDiscoveryRequest ShowDiscoverDeviceWindow()
        {
            DiscoverDevicesWindowViewModel windowViewModel = new DiscoverDevicesWindowViewModel(_driverListManager, _serenityService);
            DiscoverDevicesWindow window = new DiscoverDevicesWindow(windowViewModel);
            window.Owner = Application.Current.MainWindow;
            _modalDialogService.ShowModalDialog(window);
            return (window.DataContext as DiscoverDevicesWindowViewModel)?.Result;
        }

        /// <summary>
        /// GetResult is read only when the dialog returns true; false or null give back null, so
        /// callers can treat null as "nothing to add".
        /// </summary>
        public AddGenericDeviceMessage ShowCreateGenericDeviceDialog()
        {
            CreateGenericDeviceDialog window = new CreateGenericDeviceDialog();
            window.Owner = Application.Current.MainWindow;

            bool? result = _modalDialogService.ShowModalDialog(window);
            return (result.HasValue && result.Value) ? window.GetResult() : null;
        }

        /// <summary>
        /// Marshals through MvvmLight's DispatcherHelper, which runs the lambda at once when
        /// already on the UI thread and queues it otherwise. Off the UI thread, this method can
        /// therefore return before the summary appears.
        /// </summary>
        public void ShowDiscoverSummaryWindow(DiscoverSummaryModel discoverSummaryModel)
        {
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                // The login check below runs when the queued work executes, not when this method
                // is called, so a logout in between still keeps the summary hidden. The window is
                // built either way.
                DiscoverSummaryWindowViewModel windowViewModel = new DiscoverSummaryWindowViewModel(discoverSummaryModel);
                DiscoverSummaryWindow window = new DiscoverSummaryWindow(windowViewModel);
                // Topmost, so the summary stays above other windows while it is shown.
                window.Topmost = true;
                window.Owner = Application.Current.MainWindow;

                // Do not display if user logged out
                if (_userLoginServiceProvider.Value.IsUserLoggedIn)
                {
                    _modalDialogService.ShowModalDialog(window);
                }
            });
        }

        /// <summary>
        /// Shows the splash screen without blocking, so the optional callback runs while it is
        /// visible. HideProcessWindow is what closes it.
        /// </summary>
        public void ShowSplashScreen(Action action = null)
        {
            _splashScreen = new SplashScreen();
            _splashScreen.Show();

            if (action != null)
            {
                action();
            }
        }

        /// <summary>
        /// Convenience overload: passes a null emphasized title and forwards every other argument
        /// unchanged.
        /// </summary>
        public void ShowProcessWindow(string dialogTitle, string dialogText, bool isRequiredProgressSpinner = false, Action action = null, ICloseable window=null)
        {           
            ShowProcessWindow(dialogTitle, null, dialogText, isRequiredProgressSpinner, action, window);
        }

        /// <summary>
        /// Runs on the UI thread through DispatcherHelper. The previous process dialog and any
        /// splash screen are hidden first, then a new view model is stored in the field, so only
        /// the newest process dialog is tracked. Exceptions are logged at debug level.
        /// </summary>
        public void ShowProcessWindow(string dialogTitle, string dialogEmphasizedTitle, string dialogText, bool isRequiredProgressSpinner = false, Action action = null, ICloseable window=null)
        {
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                try
                {
                    // HideProcessWindow also closes a splash screen left by ShowSplashScreen, so a
                    // splash and a process dialog are never tracked together.
                    HideProcessWindow();
                    _processWindowViewModel = new ProcessWindowViewModel(dialogTitle, dialogEmphasizedTitle, dialogText, isRequiredProgressSpinner);
                    ProcessWindow dialog = new ProcessWindow(_processWindowViewModel);

                    // When a closeable is supplied, the dialog is parented to the change-password
                    // window stored by ShowChangePasswordWindow instead of the main window.
                    if (window != null)
                    {
                        dialog.Owner = _changePasswordWindow;
                    }
                    else if (dialog != Application.Current.MainWindow)
                    {
                        dialog.Owner = Application.Current.MainWindow;           // If dialog is the main window, don't set an owner (Since it would block the main window from being displayed)
                    }
                    // Closing runs through the view model: raising CloseRequested closes this
                    // particular dialog instance.
                    _processWindowViewModel.CloseRequested += (s, e) => dialog.Close();
                    // The callback runs after the dialog is built and wired up but before it is
                    // shown.
                    action?.Invoke();
                    _modalDialogService.ShowModalDialog(dialog);
                }
                catch (Exception ex)
                {
                    Log.DebugException("Exception occurs while displaying process dialog.", ex);
                }
            });
        }

        /// <summary>
        /// Closes and cleans up the tracked process view model, then closes the splash screen,
        /// clearing both fields. With neither set, nothing happens, so repeated calls are harmless.
        /// </summary>
        public void HideProcessWindow()
        {
            if (_processWindowViewModel != null)
            {
                _processWindowViewModel.Close();
                _processWindowViewModel.Cleanup();
                _processWindowViewModel = null;
            }

            if (_splashScreen != null)
            {
                _splashScreen.Close();
                _splashScreen = null;
            }
        }

        /// <summary>
        /// Opens ShowVxSiteWindow with the add title. The passed site becomes the original info,
        /// and IsAddVxSystem is true only when a site is passed. Returns FAILED when the
        /// DataContext is not the expected view model or its Result is null.
        /// </summary>
        public AddSiteResponseType ShowAddNewVxSiteWindow(DrareDorSiteModel site = null)
        {
            ShowVxSiteWindow window = new ShowVxSiteWindow
            {
                Title = PhoenixStrings.AddNewVxSiteInfoTooltip,
                HeaderText = PhoenixStrings.AddNewVxSiteInfoTooltip
            };
            ShowVxSiteWindowViewModel windowViewModel = window.DataContext as ShowVxSiteWindowViewModel;
            windowViewModel.OriginalSiteInfo = site;
            windowViewModel.IsAddVxSystem = site != null;
            // Owner is set after the view model is prepared; unlike the edit variant, it is not
            // part of the initializer.
            window.Owner = Application.Current.MainWindow;

            _modalDialogService.ShowModalDialog(window);
            return (window.DataContext as ShowVxSiteWindowViewModel)?.Result ?? AddSiteResponseType.FAILED;
        }

        /// <summary>
        /// Opens the same site window for editing. With clearPassword true, the view model is
        /// flagged as a password reset and the current site's password is emptied before the dialog
        /// opens; with false, both are left untouched. Returns UpdateResult or FAILED.
        /// </summary>
        public UpdateSiteResponseType ShowEditVxSiteWindow(DrareDorSiteModel site, bool clearPassword = false, bool isHandlingSerenityException = false)
        {
            ShowVxSiteWindow window = new ShowVxSiteWindow
            {
                Owner = Application.Current.MainWindow,
                Title = PhoenixStrings.EditVxSiteInfoTooltip,
                HeaderText = PhoenixStrings.EditVxSiteInfoTooltip
            };
            
            ShowVxSiteWindowViewModel windowViewModel = window.DataContext as ShowVxSiteWindowViewModel;
            windowViewModel.OriginalSiteInfo = site;
            // Tells the view model whether the edit was raised while handling a service exception;
            // it is set before the password handling and before the dialog is shown.
            windowViewModel.IsHandlingSerenityException = isHandlingSerenityException;
            if (clearPassword)
            {
                windowViewModel.IsPasswordReset = clearPassword;
                windowViewModel.CurrentSiteInfo.Password = string.Empty;
            }
            
            _modalDialogService.ShowModalDialog(window);
            return windowViewModel?.UpdateResult ?? UpdateSiteResponseType.FAILED;
        }

        /// <summary>
        /// Keeps one non-modal manage systems window. The first call builds and shows it; later
        /// calls restore it if minimized and bring it to the front. The Closed handler clears the
        /// field, so a call after closing builds a new window.
        /// </summary>
        public void ShowManageSystemsWindow()
        {
            if (_manageSystemsWindow == null)
            {
                ManageSystemsWindow window = new ManageSystemsWindow();
                window.EnabledSaveRestorePositionHelper("ManageSystemsWindowPosition", Properties.Settings.Default);
                window.Title = PhoenixStrings.ManageSystemsLabel;
                // No owner and not topmost, so it acts as an independent window that can sit
                // behind the main window and be minimized on its own.
                window.Owner = null;
                window.Topmost = false;
                window.IsWindowMaximizable = false;
                window.IsWindowMinimizable = true;
                window.Closed += ManageSystemsWindowClosed;
                window.Show();
                // The field is set once the window is shown, and the return skips the
                // restore-and-activate path meant for an existing window.
                _manageSystemsWindow = window;
                return;
            }
            else if (_manageSystemsWindow.WindowState == WindowState.Minimized)
            {
                // Restoring first matters because Activate alone leaves a minimized window
                // minimized.
                _manageSystemsWindow.WindowState = WindowState.Normal;
            }
            _manageSystemsWindow.Activate();
        }

        /// <summary>
        /// Unsubscribes and clears the field, so the closed window is no longer referenced and the
        /// next show call creates a new one.
        /// </summary>
        private void ManageSystemsWindowClosed(object sender, EventArgs e)
        {
            (sender as Window).Closed -= new EventHandler(ManageSystemsWindowClosed);
            _manageSystemsWindow = null;
        }

        /// <summary>
        /// Shows a topmost error with a single OK button of the default/cancel kind, with no result
        /// returned.
        /// </summary>
        public void ShowErrorDialog(string title, string message)
        {
            ConfirmationDialog dialog = new ConfirmationDialog(new ConfirmationDialogViewModel(title, message, new DialogButtonDefaultCancel(PhoenixStrings.OkButton)))
            {
                Topmost = true
            }; 

            // WPF makes the first window created the application's MainWindow when none is set. If
            // that happened to this dialog, making it its own owner would throw, so the owner is
            // left unset.
            if (dialog != Application.Current.MainWindow)
            {
                dialog.Owner = Application.Current.MainWindow;
            }

            _modalDialogService.ShowModalDialog(dialog);
        }

        /// <summary>
        /// Returns the modal result unchanged, so callers can tell true, false and null apart.
        /// </summary>
        public bool? ShowAutoDismissConfirmationDialog(AutoDismissConfirmationViewModel viewModel)
        {
            AutoDismissConfirmationDialog autoDismissDialog = new AutoDismissConfirmationDialog(viewModel);
            autoDismissDialog.Topmost = true;
            autoDismissDialog.Owner = Application.Current.MainWindow;
            return _modalDialogService.ShowModalDialog(autoDismissDialog);
        }

        /// <summary>
        /// Shows the caller's bulleted list view model topmost over the main window, with optional
        /// header emphasis text, and returns the raw modal result.
        /// </summary>
        public bool? ShowBulletedListConfirmationDialog(BulletedListConfirmationDialogViewModel viewModel, string headerTextEmphasis = null)
        {
            BulletedListConfirmationDialog bulletedListConfirmationDialog = new BulletedListConfirmationDialog(viewModel);
            bulletedListConfirmationDialog.Topmost = true;
            bulletedListConfirmationDialog.Owner = Application.Current.MainWindow;
            bulletedListConfirmationDialog.HeaderTextEmphasis = headerTextEmphasis;           
            return _modalDialogService.ShowModalDialog(bulletedListConfirmationDialog);;
        }

        /// <summary>
        /// Shows the about window modally over the main window; nothing is returned.
        /// </summary>
        public void ShowAboutWindow()
        {
            AboutWindow window = new AboutWindow();
            window.Owner = Application.Current.MainWindow;
            _modalDialogService.ShowModalDialog(window);
        }

        /// <summary>
        /// Prefills the site address only when both the system details and the expected view model
        /// exist. After close it returns the view model's IsCompanyNameSet flag. No owner is
        /// assigned to this window.
        /// </summary>
        public bool ShowBasicSystemSetupWindow(SystemModel systemDetails)
        {
            SystemConfigWindow window = new SystemConfigWindow();
            SystemConfigWindowViewModel viewModel = window.DataContext as SystemConfigWindowViewModel;

            if (systemDetails != null && viewModel != null)
            {
                viewModel.SiteAddress = systemDetails.Address;
            }

            _modalDialogService.ShowModalDialog(window);
            // This second cast has no null guard, unlike the check above.
            return (window.DataContext as SystemConfigWindowViewModel).IsCompanyNameSet;
        }

        /// <summary>
        /// Tells the view model which delete option is available, then returns the option it holds
        /// after close, or null when the DataContext is not the expected type or the view model
        /// holds none.
        /// </summary>
        public DeviceDeleteOptions? ShowDeleteOptionAndConfirmationWindow(DeviceDeleteOptions availableDeleteOption)
        {
            DeleteOptionSelectionWindow window = new DeleteOptionSelectionWindow();
            window.Owner = Application.Current.MainWindow;
            DeleteOptionSelectionWindowViewModel viewModel = window.DataContext as DeleteOptionSelectionWindowViewModel;
            viewModel.AvailableDeleteOption = availableDeleteOption;
            _modalDialogService.ShowModalDialog(window);
            return (window.DataContext as DeleteOptionSelectionWindowViewModel)?.Result;
        }

        /// <summary>
        /// Passes the camera selection flags to the view model's Initialize before showing, then
        /// returns whatever MappedRecorder the view model holds after close.
        /// </summary>
        public DrareDorDataStorageModel ShowMapDeviceRecorderWindow(bool is3rdPartyCameraSelected = false, bool isClosedAuthCamerasSelected = false, bool isImmersiveCameraSelected = false, bool isVxSRequiredFor3rdParty = false)
        {
            MapDeviceRecorderWindow window = new MapDeviceRecorderWindow
            {
                Topmost = true
            };

            // Direct cast, so a DataContext of another type throws InvalidCastException here
            // instead of giving null.
            MapDeviceRecorderWindowViewModel viewModel = (MapDeviceRecorderWindowViewModel)window.DataContext;
            viewModel.Initialize(is3rdPartyCameraSelected, isClosedAuthCamerasSelected, isImmersiveCameraSelected, isVxSRequiredFor3rdParty);
            window.Owner = Application.Current.MainWindow;
            _modalDialogService.ShowModalDialog(window);
            return viewModel.MappedRecorder;
        }

        /// <summary>
        /// Hands the devices to the view model's initializer before showing. No result is returned,
        /// so any assignment has to happen inside the dialog.
        /// </summary>
        public void ShowRecorderAssignmentWindow(List<DrareDorDeviceModel> devicesToAssign)
        {
            RecorderAssignmentWindow window = new RecorderAssignmentWindow();
            RecorderAssignmentWindowViewModel viewModel = (RecorderAssignmentWindowViewModel)window.DataContext;
            viewModel.InitializeRecorderAssignmentWindow(devicesToAssign);
            window.Owner = Application.Current.MainWindow;
            _modalDialogService.ShowModalDialog(window);
        }

        /// <summary>
        /// Shows a Win32 save dialog through the modal dialog service and returns the chosen path,
        /// or null when the user cancels or closes it.
        /// </summary>
        public string ShowSaveFileDialog(string title, string defaultExt, string filter = "*.*", string defaultFileName = null)
        {
            Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog();
            saveFileDialog.DefaultExt = defaultExt;
            saveFileDialog.Filter = filter;
            saveFileDialog.CheckPathExists = true;
            saveFileDialog.Title = title;
            // FilterIndex is one-based in this dialog, so 1 selects the first entry of the filter
            // string.
            saveFileDialog.FilterIndex = 1;
            // RestoreDirectory puts the process's current directory back after the dialog closes,
            // so browsing folders here does not change relative paths elsewhere.
            saveFileDialog.RestoreDirectory = true;

            if (defaultFileName.HasValue())
            {
                saveFileDialog.FileName = defaultFileName;
            }

            // GetValueOrDefault turns a null result into false, so cancel and a plain close both
            // return null.
            bool valueResult = _modalDialogService.ShowModalDialog(saveFileDialog).GetValueOrDefault();
            if (valueResult)
            {
                return saveFileDialog.FileName;
            }

            return null;
        }

        /// <summary>
        /// Nothing is shown for a null or empty list. With syncMasterList true, host IDs become
        /// "name - address" lines through GetDeviceDetails; otherwise the raw IDs are listed.
        /// Duplicates are dropped. Example: IDs [a, a, b] with syncMasterList false give the
        /// bullets a and b.
        /// </summary>
        public void ShowDeviceErrorDialog(List<string> failedHostIds, string title, string message, bool syncMasterList = true)
        {
            // A null list makes the lifted comparison null > 0, which is false, so no separate
            // null check is needed.
            if (failedHostIds?.Count > 0)
            {
                string[] deviceDetails = (syncMasterList ? GetDeviceDetails(failedHostIds) : failedHostIds).Distinct().ToArray();
                var viewModel = new BulletedListConfirmationDialogViewModel(title, message, deviceDetails);
                ShowBulletedListConfirmationDialog(viewModel);
            }
        }

        /// <summary>
        /// Nothing is shown for a null or empty status list. The formatter builds the bullet
        /// settings from the responses, the system name, the sync flag and the mapped recorder's
        /// name, which is null when no recorder is given.
        /// </summary>
        public void ShowAddDeviceStatusDialog(IList<KeyValuePair<string, ServiceResponse>> deviceStatusList,
            string title, string message, string systemName, DrareDorDataStorageModel mappedRecorder = null, bool syncMasterList = true)
        {
            if (deviceStatusList != null && deviceStatusList.Any())
            {
                IList<ResultFormatSetting> uniqueDeviceNames = _resultFormatter.GetAddDeviceFailureMessage(deviceStatusList, systemName, syncMasterList, mappedRecorder?.Name);
                BulletedListConfirmationDialogViewModel viewModel = new BulletedListConfirmationDialogViewModel(title, message, uniqueDeviceNames);
                ShowBulletedListConfirmationDialog(viewModel);
            }
        }

        /// <summary>
        /// Each non-null data source becomes "Name (type description)". Null entries are skipped
        /// and identical lines are merged. Example: two entries named Lobby with the same type
        /// produce one bullet.
        /// </summary>
        public void ShowDataSourceErrorDialog(List<DrareDorDataSourceModel> failedDataSources, string title, string message)
        {
            if (failedDataSources?.Count > 0)
            {
                List<string> failedDataSourceDetails = new List<string>();

                failedDataSources.ForEach((DrareDorDataSourceModel dataSource) =>
                {
                    if (dataSource != null)
                    {
                        failedDataSourceDetails.Add(dataSource.Name + " (" + dataSource.Type.GetDescription() + ")");
                    }
                });

                string[] deviceDetails = failedDataSourceDetails.Distinct().ToArray();
                var viewModel = new BulletedListConfirmationDialogViewModel(title, message, deviceDetails);
                ShowBulletedListConfirmationDialog(viewModel);
            }
        }

        /// <summary>
        /// Edit mode follows from passing roleDetails; without it, a new empty role model is
        /// edited. headerText falls back to the add-role header. The header emphasis is the role's
        /// name when it has one and the site name otherwise.
        /// </summary>
        public RoleResponseModel ShowAddOrUpdateRoleWindow(string vxSiteName, DrareDorRoleModel roleDetails = null,
            string headerText = null, string originalRoleId = null)
        {
            AddRoleWindow window = new AddRoleWindow();
            AddRoleWindowViewModel windowViewModel = window.DataContext as AddRoleWindowViewModel;
            windowViewModel.SelectedRole = roleDetails ?? new DrareDorRoleModel();
            window.HeaderText = headerText ?? PhoenixStrings.AddRoleWindowHeader;
            windowViewModel.IsEditMode = roleDetails != null;
            // Passed straight through as CopiedRoleId; it is null by default.
            windowViewModel.CopiedRoleId = originalRoleId;

            if (roleDetails?.Name != null)
            {
                window.HeaderTextEmphasis = roleDetails.Name;
            }
            else
            {
                window.HeaderTextEmphasis = vxSiteName; //Dialog box heading has role name or site name
            }

            window.Owner = Application.Current.MainWindow;

            _modalDialogService.ShowModalDialog(window);
            // Result is read directly, so the DataContext must be an AddRoleWindowViewModel, or
            // the earlier assignments already throw.
            return windowViewModel.Result;
        }

        /// <summary>
        /// When the DataContext is not an AddUserWindowViewModel, the window is never shown and a
        /// FAILED response with an empty name comes back.
        /// </summary>
        public AddUserResponseModel ShowAddNewVxUserWindow(string vxSiteName,
            ObservableKeyedList<string, DrareDorRoleModel> roleList, bool hasAssignRolesPermission)
        {
            AddUserWindow window = new AddUserWindow();
            window.HeaderTextEmphasis = vxSiteName; //Dialog box heading has site name
            window.Owner = Application.Current.MainWindow;
            AddUserWindowViewModel windowViewModel = window.DataContext as AddUserWindowViewModel;

            if (windowViewModel != null)
            {
                windowViewModel.IsEditMode = false;
                // Copied into a new List, so adding or removing roles in the view model leaves the
                // caller's keyed list as it was.
                windowViewModel.Roles = new List<DrareDorRoleModel>(roleList);
                windowViewModel.HasAssignRolesPermission = hasAssignRolesPermission;
                // Called after Roles and the assign-roles permission are set on the view model.
                windowViewModel.PopulateEditUserRoles();

                _modalDialogService.ShowModalDialog(window);

                // The name comes from the current user info left in the view model after close,
                // with an empty string when it cannot be read.
                return new AddUserResponseModel()
                {
                    AddUserResponseType = (window.DataContext as AddUserWindowViewModel)?.Result ?? AddUserResponseType.FAILED,
                    Name = (window.DataContext as AddUserWindowViewModel)?.CurrentUserInfo.Name ?? ""
                };
            }

            return new AddUserResponseModel()
            {
                AddUserResponseType = AddUserResponseType.FAILED,
                Name = ""
            };
        }

        /// <summary>
        /// Chooses the view model by map type. The world map option resolves one view model; Raster
        /// or Dwg resolves a file-based one set up with an extension and an open-file filter. Any
        /// other option throws ArgumentException before a dialog is built.
        /// </summary>
        public MapDrawingModel ShowAddMapDialog(MapTypeSelectionOption mapTypeOption)
        {
            AddMapDialogViewModel viewModel;

            if (mapTypeOption == MapTypeSelectionOption.EsriWorldMap)
            {
                viewModel = ViewModelLocator.Resolve<AddWorldMapDialogViewModel>();
            }
            else if (mapTypeOption == MapTypeSelectionOption.Raster || mapTypeOption == MapTypeSelectionOption.Dwg)
            {
                // Example: Dwg gives default extension .dwg and the drawings filter; Raster gives
                // .png with a filter for jpg, jpeg and png images.
                viewModel = ViewModelLocator.Resolve<AddFileBasedMapDialogViewModel>();
                ((AddFileBasedMapDialogViewModel)viewModel).MapType = mapTypeOption;
                ((AddFileBasedMapDialogViewModel)viewModel).DefaultFileExtension = mapTypeOption == MapTypeSelectionOption.Dwg ? ".dwg" : ".png";
                ((AddFileBasedMapDialogViewModel)viewModel).OpenFileFilter = mapTypeOption == MapTypeSelectionOption.Dwg ? "Drawings | *.dwg;" : "Images | *.jpg; *.jpeg; *.png;";
            }
            else
            {
                // nameof passes the parameter name as the exception's message text.
                throw new ArgumentException(nameof(mapTypeOption));
            }

            SimpleAddMapDialog dialog = new SimpleAddMapDialog
            {
                Owner = Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                DataContext = viewModel
            };

            _modalDialogService.ShowModalDialog(dialog);

            // SavedMap is whatever the view model holds after the dialog closes.
            return viewModel.SavedMap;
        }

        /// <summary>
        /// Hosts the import utility (a drawing imported into a geodatabase) in a modal dialog.
        /// </summary>
        public void ShowAddMapDialog(ImportUtilityViewModel viewModel)
        {
            // The caller's view model becomes the DataContext of a HighVisibilityDialog whose
            // content is a new ImportUtilityView; nothing is returned.
            _modalDialogService.ShowModalDialog(new HighVisibilityDialog
            {
                Owner = Application.Current.MainWindow,
                Content = new ImportUtilityView(),
                DataContext = viewModel
            });
        }

        /// <summary>
        /// Loads the given user into edit mode, copying BypassLdap from the model, with a fresh
        /// copy of the role list. Returns the update response code, or FAILED when no response is
        /// set.
        /// </summary>
        public UpdateUserResponseType ShowEditVxUserWindow(DrareDorUserModel user,
            ObservableKeyedList<string, DrareDorRoleModel> roleList)
        {
            AddUserWindow window = new AddUserWindow();
            window.Owner = Application.Current.MainWindow;
            window.HeaderText = PhoenixStrings.EditVxUserWindowTitle;
            window.HeaderTextEmphasis = user.Name;
            AddUserWindowViewModel windowViewModel = window.DataContext as AddUserWindowViewModel;
            windowViewModel.IsEditMode = true;
            windowViewModel.OriginalUserInfo = user;
            windowViewModel.IsBypassLdap = user.BypassLdap;
            windowViewModel.Roles = new List<DrareDorRoleModel>(roleList);
            // Roles are assigned before this call, the same order as in the add-user path.
            windowViewModel.PopulateEditUserRoles();
            _modalDialogService.ShowModalDialog(window);
            return windowViewModel?.UpdateResponse?.Code ?? UpdateUserResponseType.FAILED;
        }

        /// <summary>
        /// Shows the global user settings window modally; nothing is returned.
        /// </summary>
        public void ShowGlobalUserSettingsWindow()
        {
            GlobalUserSettingsWindow window = new GlobalUserSettingsWindow();
            window.Owner = Application.Current.MainWindow;
            _modalDialogService.ShowModalDialog(window);
        }

        /// <summary>
        /// Reuses SelectResourceWindow to edit a permission's resource restrictions. Only the first
        /// element of permissionSchemas is used, and it is expected to be a permission schema
        /// model. Returns the view model's SavedPermission after close.
        /// </summary>
        public DrareDorPermissionSchemaModel ShowResourceEditWindow(object[] permissionSchemas, string permissionName,
            DrareDorPermissionSchemaModel permissionSchemaMasterList)
        {
            SelectResourceWindow window = new SelectResourceWindow
            {
                Owner = Application.Current.MainWindow
            };

            SelectResourceWindowViewModel viewModel = window.DataContext as SelectResourceWindowViewModel;
            viewModel.SiteId = _siteManager.SelectedSite?.SystemId ?? ViewContexts.LOCAL_NETWORK.ToString();
            viewModel.IsResourceEdit = true;
            viewModel.SourceTypeLabel = PhoenixStrings.ManageResourceRestriction ?? "";
            window.HeaderTextEmphasis = permissionName;
            // The view model receives the result of Copy on the master list, and the selected
            // permission below is looked up in that same copy, so the selection is an item of the
            // list the view model holds.
            viewModel.PermissionSchemaMasterList = permissionSchemaMasterList.Copy();
            // An empty array throws IndexOutOfRangeException here, so callers must pass at least
            // one schema.
            DrareDorPermissionSchemaModel selectedPermission = permissionSchemas[0] as DrareDorPermissionSchemaModel;
            // Matches by PrivilegeValue with ordinal string comparison; no match leaves
            // SelectedPermission null.
            viewModel.SelectedPermission = viewModel.PermissionSchemaMasterList.FlatPermissionList
                .FirstOrDefault(permission => string.Equals(permission.PrivilegeValue, selectedPermission.PrivilegeValue));

            _modalDialogService.ShowModalDialog(window);
            return viewModel?.SavedPermission;
        }

        /// <summary>
        /// Copies the situations into a new array and then a list, so the view model's list is
        /// separate from the caller's. The view model is cleaned up after the dialog closes but
        /// before its Result is read.
        /// </summary>
        public SaveResponseType ShowEditDataSourcesAssociationWindow(IList<DrareDorSituationModel> situations)
        {
            AssociatedDataSourcesWindow window = new AssociatedDataSourcesWindow()
            {
                Owner = Application.Current.MainWindow
            };

            AssociatedDataSourcesWindowViewModel windowViewModel = (AssociatedDataSourcesWindowViewModel)window.DataContext;
            // The selection view model is set to data sources before the list header is set.
            windowViewModel.DataSourceSelectionViewModel.SourceType = SourceType.DATASOURCE;
            windowViewModel.DataSourceSelectionViewModel.SelectedSourceListHeader = PhoenixStrings.EventsAssociatedDataSourcesSelectedListHeader;
            
            DrareDorSituationModel[] selectedSituations = new DrareDorSituationModel[situations.Count];
            situations.CopyTo(selectedSituations, 0);
            windowViewModel.SelectedSituations = selectedSituations.ToList();
            // Example: one situation gives its UserFriendlyName as the header; zero or several
            // give the generic multiple-selection title.
            windowViewModel.WindowHeader = windowViewModel.SelectedSituations.Count == 1 ? windowViewModel.SelectedSituations.FirstOrDefault().UserFriendlyName : PhoenixStrings.AssociatedDataSourcesTitleOnMultipleSelection;

            _modalDialogService.ShowModalDialog(window);
            windowViewModel.Cleanup();
            return windowViewModel.Result;
        }

        /// <summary>
        /// Both the add and update results start as FAILED, so any path that skips the dialog
        /// returns failure.
        /// </summary>
        public AddOrEditResponseModel ShowAddOrEditRecordingGroupWindow(DrareDorScheduleModel scheduleModel, bool isEditMode = false)
        {
            AddOrEditResponseModel responseModel = new AddOrEditResponseModel()
            {
                UpdateScheduleResponseType = UpdateScheduleResponseType.FAILED,
                AddScheduleResponseModel = new AddScheduleResponseModel()
                {
                    AddScheduleResponseType = AddScheduleResponseType.FAILED
                }
            };

            AddOrEditRecordingGroupWindow window = new AddOrEditRecordingGroupWindow();
            AddOrEditRecordingGroupWindowViewModel viewModel = window.DataContext as AddOrEditRecordingGroupWindowViewModel;

            if (viewModel != null)
            {
                // The starting schedule is set before the selected sources, and both happen before
                // the dialog is shown.
                viewModel.SetStartingSchedule(scheduleModel, isEditMode);

                if (viewModel.DataSourceSelectionViewModel != null)
                {
                    // A null schedule starts with an empty selection; otherwise the schedule's
                    // Sources are copied into a new collection.
                    viewModel.DataSourceSelectionViewModel.SelectedSources = new BatchedObservableCollection<ISourceTag>(scheduleModel?.Sources.ToList() ?? new List<DrareDorDataSourceModel>());
                    // Edit mode takes precedence; a schedule outside edit mode means duplicating
                    // an existing group, and no schedule means creating one.
                    if (isEditMode)
                    {
                        window.HeaderText = PhoenixStrings.EditRecordingGroupWindowHeaderTitle;
                    }
                    else if (scheduleModel != null)
                    {
                        window.HeaderText = PhoenixStrings.DuplicateRecordingGroupWindowHeaderTitle;
                    }
                    else
                    {
                        window.HeaderText = PhoenixStrings.CreateRecordingGroupWindowHeaderTitle;
                    }
                    window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    window.Owner = Application.Current.MainWindow;

                    _modalDialogService.ShowModalDialog(window);

                    // The DataContext is read again after close; if it is no longer the expected
                    // type, both results stay FAILED.
                    AddOrEditRecordingGroupWindowViewModel result = window.DataContext as AddOrEditRecordingGroupWindowViewModel;

                    if (result != null)
                    {
                        responseModel.AddScheduleResponseModel = result.AddResult;
                        responseModel.UpdateScheduleResponseType = result.UpdateResult;
                    }
                    else
                    {
                        responseModel.AddScheduleResponseModel.AddScheduleResponseType = AddScheduleResponseType.FAILED;
                        responseModel.UpdateScheduleResponseType = UpdateScheduleResponseType.FAILED;
                    }
                }
            }

            return responseModel;
        }

        /// <summary>
        /// Uses the caller's recorders view model as DataContext, shown topmost and centered on the
        /// main window; returns the raw modal result.
        /// </summary>
        public bool? ShowRecorderConfigurationWindow(ManageVXSiteRecordersViewModel recordersViewModel)
        {
            RecorderConfigurationWindow window = new RecorderConfigurationWindow
            {
                DataContext = recordersViewModel,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                Owner = Application.Current.MainWindow,
                Topmost = true
            };

            return _modalDialogService.ShowModalDialog(window);
        }

        /// <summary>
        /// Puts the schedule, the optional async action and the time table ID into the view model
        /// before showing. The header emphasis reads scheduleModel.Name, so a null schedule throws.
        /// Returns AddResult after close.
        /// </summary>
        public AddTriggerResponseType ShowAddTriggerWindow(DrareDorScheduleModel scheduleModel, string timeTableId, Func<Task> action = null)
        {
            AddOrEditTriggerWindow window = new AddOrEditTriggerWindow();

            (window.DataContext as AddOrEditTriggerWindowViewModel).CurrentSchedule = scheduleModel;
            (window.DataContext as AddOrEditTriggerWindowViewModel).AddTriggerAction = action;
            (window.DataContext as AddOrEditTriggerWindowViewModel).TimeTableId = timeTableId;
            window.HeaderText = PhoenixStrings.NewRecordingBehaviorForHeader;
            window.HeaderTextEmphasis = scheduleModel.Name;
            window.Owner = Application.Current.MainWindow;

            _modalDialogService.ShowModalDialog(window);

            return (window.DataContext as AddOrEditTriggerWindowViewModel).AddResult;
        }

        /// <summary>
        /// Same window as ShowAddTriggerWindow, plus the existing trigger and IsEditMode set to
        /// true; returns UpdateResult instead of AddResult.
        /// </summary>
        public UpdateTriggerResponseType ShowEditTriggerWindow(DrareDorScheduleModel scheduleModel, DrareDorScheduleTriggerModel triggerModel,
            string timeTableId, Func<Task> action = null)
        {
            AddOrEditTriggerWindow window = new AddOrEditTriggerWindow();

            (window.DataContext as AddOrEditTriggerWindowViewModel).CurrentSchedule = scheduleModel;
            (window.DataContext as AddOrEditTriggerWindowViewModel).AddTriggerAction = action;
            (window.DataContext as AddOrEditTriggerWindowViewModel).CurrentTrigger = triggerModel;
            (window.DataContext as AddOrEditTriggerWindowViewModel).TimeTableId = timeTableId;
            window.Owner = Application.Current.MainWindow;
            window.HeaderText = PhoenixStrings.EditRecordingBehaviorForHeader;
            window.HeaderTextEmphasis = scheduleModel.Name;
            (window.DataContext as AddOrEditTriggerWindowViewModel).IsEditMode = true;

        
            _modalDialogService.ShowModalDialog(window);
            return (window.DataContext as AddOrEditTriggerWindowViewModel).UpdateResult;
        }

        /// <summary>
        /// Awaits the view model's Initialize, which receives the data source task, before showing
        /// the dialog. When the DataContext is not that view model, the preset FAILED result is
        /// returned and nothing is shown.
        /// </summary>
        public async Task<SelectRecordingSourcesResponseModel> ShowSelectRecordingSourcesWindow(Task<IList<DrareDorDataSourceModel>> dataSourcesTask,
            IList<string> selectedTags, IList<string> selectedDataSourceIds)
        {
            SelectRecordingSourcesWindow dialog = new SelectRecordingSourcesWindow();
            SelectRecordingSourcesResponseModel result = new SelectRecordingSourcesResponseModel()
            {
                SelectRecordingSourcesResponseType = SelectRecordingSourcesResponseType.FAILED
            };

            if (dialog.DataContext is SelectRecordingSourcesWindowViewModel selectRecordingSourcesViewModel)
            {
                await selectRecordingSourcesViewModel.Initialize(dataSourcesTask, selectedTags, selectedDataSourceIds);
                dialog.HeaderText = PhoenixStrings.SelectRecordingSourcesWindowHeaderTitle;
                dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                dialog.Owner = Application.Current.MainWindow;
                _modalDialogService.ShowModalDialog(dialog);
                result = selectRecordingSourcesViewModel.AddResult;
            }

            return result;
        }

        /// <summary>
        /// Closing each tracked window raises its Closed event, whose handler clears the matching
        /// field.
        /// </summary>
        public void CloseAllNonModalWindows()
        {
            if (_manageSystemsWindow != null)
            {
                _manageSystemsWindow.Close();
            }
            _activationInstructionsWindow?.Close();
        }

        /// <summary>
        /// Shows the licensing window centered on the main window and returns the view model's
        /// Result, or FAILED when it is null or the DataContext is another type.
        /// </summary>
        public AutoLicenseResultType ShowAddLicenseActivationWindow()
        {
            AddLicensingWindow window = new AddLicensingWindow()
            {
                Owner = Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                Title = string.Format(PhoenixStrings.AddLicenseWindowTitle)
            };
            _modalDialogService.ShowModalDialog(window);
            return (window.DataContext as AddLicensingWindowViewModel)?.Result ?? AutoLicenseResultType.FAILED;
        }

        /// <summary>
        /// Single non-modal instance, managed like the manage systems window, but without the
        /// position helper and owner settings.
        /// </summary>
        public void ShowActivationInstructionsWindow()
        {
            if (_activationInstructionsWindow == null)
            {
                ActivationInstructionsWindow window = new ActivationInstructionsWindow();
                window.Closed += ActivationInstructionsWindowClosed;
                window.Show();
                _activationInstructionsWindow = window;
                return;
            }
            else if (_activationInstructionsWindow.WindowState == WindowState.Minimized)
            {
                _activationInstructionsWindow.WindowState = WindowState.Normal;
            }
            _activationInstructionsWindow.Activate();
        }

        /// <summary>
        /// Builds and shows the password dialog through DispatcherHelper, capturing the modal
        /// result in windowResult, which starts as false. When called on the UI thread, the lambda
        /// runs inline, so the dialog's result is what gets returned.
        /// </summary>
        public bool? ShowGetPasswordWindow(GetPasswordDialogViewModel dialogModel)
        {
            bool? windowResult = false;
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                GetPasswordDialog dialog = new GetPasswordDialog(dialogModel)
                {
                    Topmost = true,
                    Owner = Application.Current.MainWindow
                };
                windowResult = _modalDialogService.ShowModalDialog(dialog);
            });
            return windowResult;
        }

        /// <summary>
        /// Unsubscribes and clears the field, so the next ShowActivationInstructionsWindow call
        /// builds a new window.
        /// </summary>
        private void ActivationInstructionsWindowClosed(object sender, EventArgs e)
        {
            (sender as Window).Closed -= new EventHandler(ActivationInstructionsWindowClosed);
            _activationInstructionsWindow = null;
        }

        /// <summary>
        /// Turns host IDs into "name - address" lines. An ID that is a key of MasterList is looked
        /// up as a device by DeviceID; any other ID is looked up as a data source and reported with
        /// its parent device's name and address. Example: device Cam1 with host address H gives
        /// "Cam1 - H".
        /// </summary>
        private List<string> GetDeviceDetails(List<string> deviceIds)
        {
            List<string> correspondingDeviceDetails = new List<string>();

            // Any throws on a null list; the only caller here passes a list it has already checked
            // is non-empty.
            if (deviceIds.Any())
            {
                deviceIds.ForEach((string hostId) =>
                {
                    // Null or empty IDs are skipped, as are IDs that match nothing.
                    if (!string.IsNullOrEmpty(hostId))
                    {
                        if (_devicemgr.MasterList.ContainsKey(hostId))
                        {
                            DrareDorDeviceModel matchingDevice = 
                                _devicemgr.MasterList.FirstOrDefault((DrareDorDeviceModel device) => 
                                    device.DeviceID.Equals(hostId));

                            if (matchingDevice != null)
                            {
                                correspondingDeviceDetails.Add(matchingDevice.Name + " - " + matchingDevice.HostAddress);
                            }
                        }
                        else
                        {
                            var matchingDataSource = _devicemgr.DataSourcesMasterList.FirstOrDefault((DrareDorDataSourceModel dataSource) => 
                            dataSource.DataSourceID.Equals(hostId));

                            if (matchingDataSource != null)
                            {
                                // Data sources with no device or no host address add nothing.
                                if (!string.IsNullOrEmpty(matchingDataSource.Device?.HostAddress))
                                {
                                    correspondingDeviceDetails.Add(matchingDataSource.Device?.Name + " - " + matchingDataSource.Device.HostAddress);
                                }
                            }
                        }
                    }
                });
            }

            return correspondingDeviceDetails;
        }

        /// <summary>
        /// Appends each unauthenticated device to the view model's list before showing, then
        /// returns the selection option the view model holds after close.
        /// </summary>
        public DeviceSelection ShowDeviceSelectionOptionWindow(IList<DrareDorDeviceModel> unAuthenticatedDevices)
        {
            DeviceSelectionWindow window = new DeviceSelectionWindow();
            window.Owner = Application.Current.MainWindow;
            DeviceSelectionWindowViewModel viewModel = window.DataContext as DeviceSelectionWindowViewModel;

            foreach (var device in unAuthenticatedDevices)
            {
                viewModel.UnAuthenticatedDevicesList.Add(device);
            }

            _modalDialogService.ShowModalDialog(window);
            return viewModel.DeviceSelectionOption;

        }

        public bool ShowAddOrEditMemberSystemWindow(DrareDorMemberModel memberModel=null)
        {
            AddOrEditMemberSystemWindow window = new AddOrEditMemberSystemWindow();
            window.Owner = Application.Current?.MainWindow;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            (window.DataContext as AddOrEditMemberSystemWindowViewModel).MemberModel = memberModel;
            // Example: IsNewMember true gives the add title and no header message; a null model or
            // an existing member gives the edit title, with the member's name (null for a null
            // model) as the message.
            window.HeaderText = memberModel?.IsNewMember == true ? PhoenixStrings.AddMemberSystemWindowTitle : PhoenixStrings.EditMemberSystemWindowTitle;
            window.HeaderMessage = memberModel?.IsNewMember == true ? null : memberModel?.Name;
            _modalDialogService.ShowModalDialog(window);
            return (window.DataContext as AddOrEditMemberSystemWindowViewModel)?.Result?? false;
        }

        /// <summary>
        /// Passes the LDAP settings to the test window. Returns false when the DataContext is not
        /// the expected view model or its Result is null.
        /// </summary>
        public bool ShowLdapTestConnectionWindow(LdapModel ldapModel)
        {
            LdapTestConnectionWindow window = new LdapTestConnectionWindow();
            window.Owner = Application.Current?.MainWindow;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            (window.DataContext as LdapTestConnectionWindowViewModel).Ldap = ldapModel;
            _modalDialogService.ShowModalDialog(window);
            return (window.DataContext as LdapTestConnectionWindowViewModel)?.Result ?? false;
        }

        /// <summary>
        /// Same pattern as the LDAP test: the SMTP model goes into the view model, and false comes
        /// back when no result is available.
        /// </summary>
        public bool ShowSmtpTestConnectionWindow(DrareDorSmtpModel smtpModel)
        {
            SmtpTestConnectionWindow window = new SmtpTestConnectionWindow();
            window.Owner = Application.Current?.MainWindow;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            (window.DataContext as SmtpTestConnectionWindowViewModel).SmtpModel = smtpModel;
            _modalDialogService.ShowModalDialog(window);
            return (window.DataContext as SmtpTestConnectionWindowViewModel)?.Result ?? false;
        }

        /// <summary>
        /// Same pattern for the SMS test, using the Twilio settings model.
        /// </summary>
        public bool ShowSmsTestConnectionWindow(DrareDorTwilioModel twilioModel)
        {
            SMSTestConnectionWindow window = new SMSTestConnectionWindow();
            window.Owner = Application.Current?.MainWindow;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            (window.DataContext as SMSTestConnectionWindowViewModel).TwilioModel = twilioModel;
            _modalDialogService.ShowModalDialog(window);
            return (window.DataContext as SMSTestConnectionWindowViewModel)?.Result ?? false;
        }

        /// <summary>
        /// Informational window; the raw modal result is returned.
        /// </summary>
        public bool? ShowSmsTwilioInfoWindow()
        {
            SMSTwilioInfoWindow window = new SMSTwilioInfoWindow();
            window.Owner = Application.Current?.MainWindow;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            return _modalDialogService.ShowModalDialog(window);
        }

        /// <summary>
        /// Builds one string in which each distinct entry is preceded by two newlines and a bullet,
        /// then substitutes it into message with string.Format, so message should contain {0}.
        /// Example: [A, A, B] gives two bullets, A then B.
        /// </summary>
        public void ShowErrorDialogWithBulletedPoints(IList<string> list, string title, string message)
        {
            if (list != null && list.Any())
            {
                string listedPoints = string.Empty;
                list = list.Distinct().ToList();
                // ToList gives a List, whose ForEach is used, because the parameter is typed as
                // IList.
                list.ToList().ForEach((string deviceDetails) =>
                {
                    listedPoints += Environment.NewLine + Environment.NewLine + "•   " + deviceDetails;
                });

                ConfirmationDialog dialog = new ConfirmationDialog(new ConfirmationDialogViewModel(title, String.Format(message, listedPoints)))
                {
                    Topmost = true
                };

                // Skips the owner when this dialog became MainWindow itself, as in
                // ShowErrorDialog.
                if (dialog != Application.Current.MainWindow)
                {
                    dialog.Owner = Application.Current.MainWindow;
                }
                _modalDialogService.ShowModalDialog(dialog);
            }
        }

        /// <summary>
        /// Exactly one failure, from a response or an unsupported device, gets a confirmation
        /// dialog naming that device; any other count gets a bulleted list. Example: 2 responses
        /// and 0 unsupported give the "failed" title; 2 and 1 give the "partially" title.
        /// </summary>
        public void ShowCommandErrorDialog(string commandName, IList<KeyValuePair<string, ServiceResponse>> responses, List<string> unSupportedDevices)
        {
            string title = string.Empty;

            // A total of zero also goes to the else branch and shows an empty bulleted list.
            if (responses.Count + unSupportedDevices.Count == 1)
            {
                string dialogTitle = string.Format(PhoenixStrings.CommandFailureTitle, commandName);
                string deviceName;
                string responseMessage;

                // A failed response takes precedence; otherwise the single entry must be the
                // unsupported device, and its message is built from the unsupported sub-header.
                if (responses.Count == 1)
                {
                    deviceName = _resultFormatter.GetDeviceName(responses.First().Key);
                    responseMessage = responses.First().Value.Message;
                }
                else
                {
                    deviceName = _resultFormatter.GetDeviceName(unSupportedDevices[0]);
                    responseMessage = string.Format(PhoenixStrings.CommandUnSupportedSubHeader, commandName) + Environment.NewLine + Environment.NewLine + deviceName;
                }

                // The message is laid out as the error label, the response text, a blank line,
                // then the generic failure text.
                string dialogMessage = $"{PhoenixStrings.ErrorBoldLabel} {Environment.NewLine}{responseMessage} {Environment.NewLine}{Environment.NewLine}{PhoenixStrings.CommandFailedMessage}";

                ShowConfirmationDialog(new ConfirmationDialogViewModel(dialogTitle, dialogMessage, deviceName, new DialogButtonModel(PhoenixStrings.OkButton)));
            }
            else
            {
                if (unSupportedDevices.Count > 0)
                {
                    title = string.Format(PhoenixStrings.CommandFailedPartiallyTitle, commandName);
                }
                else
                {
                    title = string.Format(PhoenixStrings.CommandFailedDialogTitle, commandName);
                }

                // The formatter merges failed responses and unsupported devices into one list of
                // bullet settings for the command.
                IList<ResultFormatSetting> finalFailedList = _resultFormatter.GetCommandFailureMessages(commandName, responses, unSupportedDevices);

                // A fixed width from WindowManagerConstants is applied to the bulleted dialog.
                ShowBulletedListConfirmationDialog(new BulletedListConfirmationDialogViewModel(title, string.Empty, finalFailedList, new DialogButtonModel(PhoenixStrings.OkButton))
                {
                    DialogWidth = WindowManagerConstants.BulletedListConfirmationDialogWidth
                });
            }
        }

        /// <summary>
        /// Shows the time table window in its default add state and returns its Result, or a FAILED
        /// response when it is null.
        /// </summary>
        public AddTimeTableResponseModel ShowAddTimeTableWindow()
        {
            AddOrEditTimeTableWindow window = new AddOrEditTimeTableWindow();
            window.Owner = Application.Current.MainWindow;
            _modalDialogService.ShowModalDialog(window);
            return (window.DataContext as AddOrEditTimeTableWindowViewModel)?.Result ?? new AddTimeTableResponseModel() { ResponseType = AddTimeTableResponseType.FAILED };
        }

        /// <summary>
        /// Sets edit mode, the original table and the selection model before showing. Returns
        /// UpdateResult, or FAILED when it is null.
        /// </summary>
        public UpdateTimeTableResponseType ShowEditTimeTableWindow(DrareDorTimeTableModel timeTableModel, SelectTimeTablesModel selectTimeTablesModel)
        {
            AddOrEditTimeTableWindow window = new AddOrEditTimeTableWindow();
            window.Owner = Application.Current.MainWindow;
            window.HeaderText = PhoenixStrings.EditTimeTableWindowTitle;
            window.HeaderTextEmphasis = timeTableModel.Name;
            AddOrEditTimeTableWindowViewModel windowViewModel = window.DataContext as AddOrEditTimeTableWindowViewModel;
            windowViewModel.IsEditMode = true;
            windowViewModel.OriginalTimeTable = timeTableModel;
            windowViewModel.SelectTimeTablesModel = selectTimeTablesModel;
            _modalDialogService.ShowModalDialog(window);
            return windowViewModel?.UpdateResult ?? UpdateTimeTableResponseType.FAILED;
        }

        /// <summary>
        /// Uses the add path (IsEditMode false) with OriginalTimeTable set and the copy title, and
        /// reports through Result as an add does.
        /// </summary>
        public AddTimeTableResponseModel ShowCopyTimeTableWindow(DrareDorTimeTableModel timeTableModel)
        {
            AddOrEditTimeTableWindow window = new AddOrEditTimeTableWindow();
            window.Owner = Application.Current.MainWindow;
            window.HeaderText = PhoenixStrings.CopyTimeTableWindowTitle;
            window.HeaderTextEmphasis = timeTableModel.Name;
            AddOrEditTimeTableWindowViewModel windowViewModel = window.DataContext as AddOrEditTimeTableWindowViewModel;
            windowViewModel.IsEditMode = false;
            windowViewModel.OriginalTimeTable = timeTableModel;
            _modalDialogService.ShowModalDialog(window);
            return windowViewModel?.Result ?? new AddTimeTableResponseModel() { ResponseType = AddTimeTableResponseType.FAILED };
        }

        /// <summary>
        /// A null model returns at once with DialogResult false and a null selection. Otherwise the
        /// current selection seeds the selector and the view model gets a clone of the model. After
        /// close, the selector's contents come back as time tables, with DialogResult true only for
        /// a true result.
        /// </summary>
        public SelectTimeTablesResponseModel ShowSelectTimeTablesWindow(SelectTimeTablesModel selectTimeTablesModel)
        {
            SelectTimeTablesResponseModel result = new SelectTimeTablesResponseModel()
            {
                DialogResult = false,
                SelectedTimeTables = selectTimeTablesModel?.SelectedTimeTables
            };

            if (selectTimeTablesModel == null)
            {
                return result;
            }

            SelectTimeTablesWindow window = new SelectTimeTablesWindow();
            window.Owner = Application.Current.MainWindow;
            SelectTimeTablesWindowViewModel windowViewModel = window.DataContext as SelectTimeTablesWindowViewModel;
            TimeTableSelectionViewModel scheduleSelectionViewModel = windowViewModel.ScheduleSelectionViewModel;

            if (scheduleSelectionViewModel != null)
            {
                // The selector's collection is a new ObservableCollection built from the caller's
                // list, so changes in the dialog leave the caller's list unchanged.
                scheduleSelectionViewModel.SelectedSources = new ObservableCollection<ISourceTag>(selectTimeTablesModel.SelectedTimeTables);
            }
            // The view model works on a clone, so edits inside the dialog do not alter the
            // caller's model.
            windowViewModel.SelectTimeTablesModel = selectTimeTablesModel.Clone() as SelectTimeTablesModel;
            bool? windowResult = _modalDialogService.ShowModalDialog(window);
            List<DrareDorTimeTableModel> timeTables = new List<DrareDorTimeTableModel>();

            // The selection is read however the dialog closed; entries that are not time table
            // models become null through the as cast.
            foreach (var timeTable in scheduleSelectionViewModel.SelectedSources)
            {
                timeTables.Add(timeTable as DrareDorTimeTableModel);
            }
            result.DialogResult = windowResult.HasValue ? windowResult.Value : false;
            result.SelectedTimeTables = timeTables;
            return result;
        }

        /// <summary>
        /// Passes the selected rule to the view model and uses its name as header emphasis, so a
        /// null rule throws. Returns the raw modal result.
        /// </summary>
        public bool? ShowResponseConfigurationWindow(DrareDorRuleModel selectedRule)
        {
            ResponseConfigurationWindow window = new ResponseConfigurationWindow();
            window.Owner = Application.Current.MainWindow;
            window.HeaderText = PhoenixStrings.EditResponsesWindowHeaderText;
            window.HeaderTextEmphasis = selectedRule.Name;
            (window.DataContext as ResponseConfigurationWindowViewModel).SelectedRule = selectedRule;
            return _modalDialogService.ShowModalDialog(window);
        }

        /// <summary>
        /// The header is replaced only when HasValue accepts dialogTitle. Without the expected view
        /// model, nothing is shown and false is returned; otherwise a null result also becomes
        /// false.
        /// </summary>
        public bool ShowTriggerSelectionWindow(string ruleName, RuleTriggerModel ruleTriggerModel, string dialogTitle = null)
        {
            TriggerSelectionWindow window = new TriggerSelectionWindow();
            if (dialogTitle.HasValue())
            {
                window.HeaderText = dialogTitle;
            }
            TriggerSelectionWindowViewModel viewModel = window.DataContext as TriggerSelectionWindowViewModel;
            if (viewModel != null)
            {
                window.Owner = Application.Current.MainWindow;
                viewModel.SetInitialSelection(ruleTriggerModel);
                viewModel.RuleName = ruleName;
                return _modalDialogService.ShowModalDialog(window).GetValueOrDefault();
            }
            return false;
        }

        /// <summary>
        /// Unlike the trigger window, the title override checks only for null, so an empty string
        /// replaces the header.
        /// </summary>
        public bool ShowEventSourceSelectionWindows(string ruleName, RuleTriggerModel ruleTriggerModel,
            bool creatingNewTrigger = false, string dialogTitle = null, bool showSelectTagOption = true)
        {
            EventSourceSelectionWindow window = new EventSourceSelectionWindow();
            if (dialogTitle != null)
            {
                window.HeaderText = dialogTitle;
            }
            EventSourceSelectionWindowViewModel viewModel = window.DataContext as EventSourceSelectionWindowViewModel;
            if (viewModel != null)
            {
                window.Owner = Application.Current.MainWindow;
                viewModel.SetRuleTrigger(ruleTriggerModel, creatingNewTrigger);
                viewModel.RuleName = ruleName;
                viewModel.ShowSelectTagOption = showSelectTagOption;
                return _modalDialogService.ShowModalDialog(window).GetValueOrDefault();
            }
            return false;
        }

        /// <summary>
        /// The header is formatted with the audio source's name and the selection starts empty.
        /// Returns true only when the dialog returns true; a missing view model or selection view
        /// model means nothing is shown and false is returned.
        /// </summary>
        public bool ShowSetVideoAssociations(DrareDorDataSourceModel audioSource)
        {
            bool windowResult = false;            

            AddVideoAssociationsView dialog = new AddVideoAssociationsView();
            AddVideoAssociationsViewModel viewModel = dialog.DataContext as AddVideoAssociationsViewModel;

            if (viewModel != null)
            {
                viewModel.AudioSource = audioSource;
                viewModel.HeaderText = string.Format(PhoenixStrings.AddVideoAssociationsViewHeader, audioSource.Name);

                var dataSourceSelectionViewModel = viewModel.DataSourceSelectionViewModel;
                if (dataSourceSelectionViewModel != null)
                {
                    dataSourceSelectionViewModel.SelectedSources = new BatchedObservableCollection<ISourceTag>(new List<DrareDorDataSourceModel>());

                    dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    dialog.Owner = Application.Current.MainWindow;

                    windowResult = _modalDialogService.ShowModalDialog(dialog).GetValueOrDefault();
                }
            }

            return windowResult;
        }

        /// <summary>
        /// The feature variant never shows site names and passes the caller's disabling and
        /// snoozing flags. No owner is set. Returns whether the user snoozed the warning.
        /// </summary>
        public bool ShowFeatureExpirationWarningWindow(IList<LicenseExpirationModel> licenseExpirations, bool allowDisabling, bool allowSnoozing)
        {
            ExpirationWarningDialog window = new ExpirationWarningDialog();
            ExpirationWarningDialogViewModel viewModel = new ExpirationWarningDialogViewModel(
                PhoenixStrings.ExpirationWarningMessageFeature,
                PhoenixStrings.ExpirationImplicationsMessageFeature,
                licenseExpirations,
                false,
                allowDisabling,
                allowSnoozing);

            window.DataContext = viewModel;
            _modalDialogService.ShowModalDialog(window);
            return viewModel.IsSnoozed;
        }

        /// <summary>
        /// showSiteName picks the Msa message pair and is also passed to the view model; disabling
        /// is off in this variant. Returns IsSnoozed after close.
        /// </summary>
        public bool ShowSupExpirationWarningWindow(IList<LicenseExpirationModel> licenseExpirations, bool showSiteName, bool allowSnoozing)
        {
            string messageText;
            string implicationsText;

            if (showSiteName)
            {
                messageText = PhoenixStrings.ExpirationWarningMessageSupMsa;
                implicationsText = PhoenixStrings.ExpirationImplicationsMessageSupMsa;
            }
            else
            {
                messageText = PhoenixStrings.ExpirationWarningMessageSup;
                implicationsText = PhoenixStrings.ExpirationImplicationsMessageSup;
            }

            ExpirationWarningDialog window = new ExpirationWarningDialog();
            ExpirationWarningDialogViewModel viewModel = new ExpirationWarningDialogViewModel(
                messageText,
                implicationsText,
                licenseExpirations,
                showSiteName,
                false,
                allowSnoozing);

            window.DataContext = viewModel;
            _modalDialogService.ShowModalDialog(window);
            return viewModel.IsSnoozed;
        }

        /// <summary>
        /// Shown only when the DataContext is the expected view model, with no owner set; nothing
        /// is returned to the caller.
        /// </summary>
        public void ShowReplaceDeviceDialog(DrareDorDeviceModel oldDevice)
        {
            ReplaceDeviceDialog dialog = new ReplaceDeviceDialog();
            ReplaceDeviceDialogViewModel viewModel =
                dialog.DataContext as ReplaceDeviceDialogViewModel;

            if (viewModel != null)
            {
                viewModel.OldDevice = oldDevice;
                _modalDialogService.ShowModalDialog(dialog);
            }
        }

        /// <summary>
        /// Passes both devices to the view model and shows the dialog centered on the main window;
        /// if the DataContext is another type, nothing is shown.
        /// </summary>
        public void ShowReplaceDeviceConfirmationDialog(DrareDorDeviceModel oldDevice, DrareDorDeviceModel newDevice)
        {
            ReplaceDeviceConfirmationDialog window = new ReplaceDeviceConfirmationDialog();

            ReplaceDeviceConfirmationDialogViewModel viewModel =
                window.DataContext as ReplaceDeviceConfirmationDialogViewModel;

            if (viewModel != null)
            {
                window.Owner = Application.Current.MainWindow;
                window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                viewModel.OldDevice = oldDevice;
                viewModel.NewDevice = newDevice;
                _modalDialogService.ShowModalDialog(window);
            }
        }
    }
}
