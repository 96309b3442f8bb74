/*
 * Backs the prime view by forwarding undock and side-swap commands to the dock manager and by
 * sending a logoff request message on logout. It exposes the current prime window, its screen, the
 * docked window and login configuration values for binding. The constructor registers for
 * ConfigurationSavedMessage on the default messenger and Cleanup unregisters, so
 * configuration-derived properties are refreshed only between those two calls. The dock state
 * flags are plain fields set from outside; their setters raise change notifications but do not
 * reach the dock manager.
 */
using System.Windows;
using System.Windows.Forms;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.UI.Alerts;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Playback.Managers;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.ViewModel;

namespace Dranetia.Phoenix.UI.Prime
{
    public class PrimeViewModel : SeViewModelBase
    {
        private readonly IPrimeDockManager _primeDockManager;
        private bool _aboutToBeDocked;
        private PrimeDockPosition _dockedInTabWindow;

        private readonly IGlobalWindowManager _globalWindowManager;

        public RelayCommand UndockPrimeCommand { get; private set; }
        public RelayCommand LogoutCommand { get; private set; }
        public RelayCommand SwapPrimeSideCommand { get; private set; }

        private readonly ILoginManager _loginManager;
        private readonly IAlertsManager _eventNotificationsManager;
        private readonly IBookmarkManager _bookmarkManager;
        public IBookmarkManager BookmarkManager { get { return _bookmarkManager; } }
        private readonly IWorkspaceManager _workspaceManager;
        private bool _userHasViewBookmarkPermission;

        public PrimeViewModel(IPrimeDockManager primeDockManager, IGlobalWindowManager globalWindowManager, 
                              ILoginManager loginManager, IAlertsManager eventNotificationsManager, IBookmarkManager bookmarkManager,
                              IWorkspaceManager workspaceManager)
        {
            _primeDockManager = primeDockManager;

            _globalWindowManager = globalWindowManager;
            _loginManager = loginManager;
            _eventNotificationsManager = eventNotificationsManager;
            _bookmarkManager = bookmarkManager;
            _workspaceManager = workspaceManager;

            UndockPrimeCommand = new RelayCommand(UndockPrimeToStandaloneWindow);
            LogoutCommand = new RelayCommand(ExecuteLogoutCommand);
            SwapPrimeSideCommand = new RelayCommand(ExecuteSwapPrimeSideCommand);

            Messenger.Default.Register<ConfigurationSavedMessage>(this, OnConfigurationSaved);
        }

        public override void Cleanup()
        {
            Log.Debug("Cleanup");

            // Removes every messenger registration for this instance, so OnConfigurationSaved is
            // no longer called after cleanup.
            Messenger.Default.Unregister(this);

            base.Cleanup();
        }

        internal void UndockPrimeToStandaloneWindow()
        {
            _primeDockManager.UndockPrimeToStandaloneWindow();
        }

        /// <summary>
        /// Setting this also raises DockedTabWindow so bindings re-read it, although that property
        /// reads the dock manager rather than this field. The setter notifies on every assignment,
        /// even when the value is unchanged.
        /// </summary>
        public PrimeDockPosition IsDockedInTabWindow
        {
            get { return _dockedInTabWindow;}
            set
            {
                _dockedInTabWindow = value;
                NotifyPropertyChanged("IsDockedInTabWindow");
                NotifyPropertyChanged("DockedTabWindow");
            }
        }

        public bool IsAboutToBeDocked
        {
            get { return _aboutToBeDocked; }
            set 
            {
                _aboutToBeDocked = value;
                NotifyPropertyChanged("IsAboutToBeDocked");
            }
        }

        public ILoginManager LoginManager
        {
            get { return _loginManager; }
        }

        public Window PrimeWindow
        {
            get { return _primeDockManager.PrimeCurrentWindow as Window; }
        }

        public Screen PrimeScreen
        {
            // Computed on each read from PrimeWindow through GetScreen; it raises no change
            // notification of its own.
            get { return PrimeWindow.ValueOrDefault(w => w.GetScreen()); }
        }

        public Window DockedTabWindow
        {
            get
            {
                // Null while the prime is undocked. When docked, the current window is returned
                // only if it is a WPF Window, since the as cast otherwise gives null.
                return _primeDockManager.IsPrimeDocked ? (_primeDockManager.PrimeCurrentWindow as Window) : null;
            }
        }

        public bool UserHasViewBookmarkPermission
        {
            get { return _userHasViewBookmarkPermission; }
            // The setter compares before notifying, so assigning the same value again raises
            // nothing.
            private set
            {
                if (_userHasViewBookmarkPermission != value)
                {
                    _userHasViewBookmarkPermission = value;
                    NotifyPropertyChanged("UserHasViewBookmarkPermission");
                }
            }
        }

        public bool IsMultiServerModeSelected
        {
            // Read live from the login configuration model on each access. OnConfigurationSaved
            // raises this property and WorkstationName so bindings fetch the new values.
            get { return _loginManager.ConfigurationModel.UseMultipleSites; }
        }

        public string WorkstationName
        {
            get { return _loginManager.ConfigurationModel.WorkstationName; }
        }

        private void OnConfigurationSaved(ConfigurationSavedMessage obj)
        {
            NotifyPropertyChanged("IsMultiServerModeSelected");
            NotifyPropertyChanged("WorkstationName");
        }

        private void ExecuteLogoutCommand()
        {
            Messenger.Default.Send(new RequestUserLogoffMessage(false));
        }

        public IPrimeDockManager PrimeDockManager
        {
            get { return _primeDockManager; }
        }

        private void ExecuteSwapPrimeSideCommand()
        {
            _primeDockManager.SwapPrimeSide();
        }
    }
}
