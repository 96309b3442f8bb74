/*
 * Acts as the view model for a tab window. It builds the commands for docking Prime, full-screen
 * tab mode, reloading workspaces and closing windows, and tracks the plug-ins running in the
 * selected tab. Assigning TabCVM subscribes to the container's property changes. When the selected
 * tab changes, the full-screen command's availability is re-evaluated, RunningPlugins is rebuilt
 * and IsPluginInTab is recomputed on the dispatcher. Global key gestures go out through the
 * default Messenger and come back here, where Ctrl+Shift+E toggles full screen. Windows register a
 * token so that CloseAction can send each of them a close message.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Concurrency;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Common.Command;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Messages;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.UI.Core.Commands;
using Dranetia.Phoenix.UI.Messages;
using Dranetia.Phoenix.UI.Prime;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Util.Shutdown;
using Dranetia.Phoenix.UI.Tab.ViewModel;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Serenity.Resources.Custom.Messages;
using IOrchestrator = Dranetia.Phoenix.UI.Tucson.Core.IOrchestrator;

namespace Dranetia.Phoenix.UI.Tab
{
    public class TabWindowViewModel : Dranetia.Phoenix.UI.ViewModel.SeViewModelBase
    {
        /// <summary>
        /// Holds the Messenger tokens that CloseAction targets; because it is a set, a token
        /// registered twice still receives only one close message.
        /// </summary>
        readonly HashSet<Object> _registeredWindows = new HashSet<object>();
        readonly IOrchestrator _orchestrator;
        readonly IDispatcher _dispatcher;
        /// <summary>
        /// Starts at NotDocked, so IsPrimeDockedHere stays false until the PrimeDockPosition setter
        /// is used.
        /// </summary>
        PrimeDockPosition _primeDockedPosition = PrimeDockPosition.NotDocked;
        bool _isPluginInTab;
        bool _isLiveTimeVisible;
        TabContainerViewModelBase _tabCVM;
        readonly IWorkspaceManager _workspaceManager;
        bool _isFullScreenTabMode;
        private ICollectionView _runningPlugins;

        /// <summary>
        /// TabCVM is not assigned here, so ActiveTabViewModel is null and full screen cannot be
        /// entered until a container is set. Both Messenger registrations use this instance as the
        /// recipient.
        /// </summary>
        public TabWindowViewModel(IPrimeDockManager primeDockManager,
                                  IWorkspaceManager workspaceManager,
                                  IGlobalWindowManager globalWindowManager,
                                  ISchedulerFactory schedulerFactory,
                                  IDispatcher dispatcher,
                                  IOrchestrator orchestrator)
        {
            _orchestrator = orchestrator;
            PrimeDockManager = primeDockManager;
            _workspaceManager = workspaceManager;
            GlobalWindowManager = globalWindowManager;
            _dispatcher = dispatcher;

            DockPrimeHereCommand = new RelayCommand<ICanDockPrime>(ExecuteDockPrimeHereCommand);
            UndockPrimeCommand = new RelayCommand(ExecuteUndockPrimeCommandCommand);

            EnterFullScreenTabModeCommand = new RelayCommand(ExecuteEnterFullScreenTabModeCommand, CanExecuteEnterFullScreenTabModeCommand);
            ExitFullScreenTabModeCommand = new RelayCommand(ExecuteExitFullScreenTabModeCommand);
            ToggleFullScreenTabModeCommand = new RelayCommand(ExecuteToggleFullScreenTabModeCommand);
            GlobalKeybindingCommand = new KeyBindingCommand<InputGesture>(ExecuteGlobalKeybindingCommand);
            // Every gesture in GlobalKeyGestures.All triggers ExecuteGlobalKeybindingCommand,
            // which rebroadcasts it through the Messenger instead of handling it directly.
            GlobalKeybindingCommand.InputGestures.AddRange(GlobalKeyGestures.All);

            ReloadWorkspacesAndTabsCommand = new AsyncOneAtATimeCommand(ExecuteReloadWorkspacesAndTabsCommand);

            CloseWindowCommand = new RelayCommand<ITabWindow>(ExecuteCloseWindowCommand, CanExecuteCloseWindowCommand);

            SelectedTabPluginCountChangedCommand = new RelayCommand<DependencyPropertyChangedEventArgs>(ExecuteSelectedTabPluginCountChangedCommand);

            Scheduler = schedulerFactory.GetUIScheduler();
            // Seeds the value from the stored preference; later changes arrive as
            // UserPreferenceChangedMessage and are applied in OnUserPreferenceChanged.
            IsLiveTimeVisible = workspaceManager.UserPreferences.ShowTimeInWindow;

            Messenger.Default.Register<GlobalKeybindingCommandMessage>(this, ReceiveGlobalKeybindingCommandMessage);
            Messenger.Default.Register<UserPreferenceChangedMessage>(this, OnUserPreferenceChanged);
        }

        /// <summary>
        /// Called both by the bound command and by TabCVM_PropertyChanged, which passes default;
        /// the event args are never read.
        /// </summary>
        private void ExecuteSelectedTabPluginCountChangedCommand(DependencyPropertyChangedEventArgs e)
        {
            // Only a TabViewModel exposes CellViewModels; any other selected tab type, or no
            // selection, runs no plug-ins, so the list is emptied rather than left on a hidden tab.
            var selectedTab = this.TabCVM.SelectedTabViewModel as TabViewModel;
            // ListCollectionView needs a non-generic IList, hence the cast; the empty array yields
            // an empty view.
            UpdateRunningPlugins((System.Collections.IList)selectedTab?.CellViewModels ?? new object[0]);
            // Started without awaiting; exceptions are logged inside UpdateHasPluginInTab rather
            // than surfacing here.
            UpdateHasPluginInTab().RunAsync();
        }

        #region Commands

        public ICommand DockPrimeHereCommand { get; private set; }
        public RelayCommand UndockPrimeCommand { get; private set; }

        public RelayCommand EnterFullScreenTabModeCommand { get; private set; }
        public RelayCommand ExitFullScreenTabModeCommand { get; private set; }
        public RelayCommand ToggleFullScreenTabModeCommand { get; private set; }

        public KeyBindingCommand<InputGesture> GlobalKeybindingCommand { get; private set; }

        public IAsyncCommand ReloadWorkspacesAndTabsCommand { get; }

        /// <summary>
        /// Gets the CloseWindowCommand
        /// </summary>
        public RelayCommand<ITabWindow> CloseWindowCommand { get; }
        /// <summary>
        /// Command triggered when the selected tab's plugin count changes
        /// </summary>
        public ICommand SelectedTabPluginCountChangedCommand { get; }

        void ExecuteDockPrimeHereCommand(ICanDockPrime view)
        {
            // Hands this window's view to the dock manager, which performs the docking.
            PrimeDockManager.DockPrimeInTabWindow(view, PrimeDockPosition.NotDocked, true);
        }

        void ExecuteUndockPrimeCommandCommand()
        {
            PrimeDockManager.UndockPrimeToStandaloneWindow();
        }

        void ExecuteGlobalKeybindingCommand(InputGesture inputGuesture)
        {
            // Routes the gesture through the Messenger so that every registered receiver,
            // including ReceiveGlobalKeybindingCommandMessage below, sees it and can set Handled
            // to stop later receivers.
            Messenger.Default.Send(new GlobalKeybindingCommandMessage(inputGuesture));
        }

        bool CanExecuteEnterFullScreenTabModeCommand()
        {
            //Allow if there is a selected tab.
            return ActiveTabViewModel != null;
        }

        void ExecuteEnterFullScreenTabModeCommand()
        {
            IsFullScreenTabMode = true;
        }

        void ExecuteExitFullScreenTabModeCommand()
        {
            IsFullScreenTabMode = false;
        }

        void ExecuteToggleFullScreenTabModeCommand()
        {
            // ExecuteIfCan means the enter branch does nothing while no tab is selected; exit has
            // no CanExecute and always runs.
            if (IsFullScreenTabMode)
            {
                ExitFullScreenTabModeCommand.ExecuteIfCan();
            }
            else
            {
                EnterFullScreenTabModeCommand.ExecuteIfCan();
            }
        }

        Task ExecuteReloadWorkspacesAndTabsCommand()
        {
            return _workspaceManager.ReloadWorkspacesAndTabsAsync();
        }
        #endregion

        public IGlobalWindowManager GlobalWindowManager { get; }

        public IScheduler Scheduler { get; }

        /// <summary>
        /// There is no equality check, so every assignment notifies; IsPrimeDockedHere is raised
        /// too because it is derived from the same field.
        /// </summary>
        public PrimeDockPosition PrimeDockPosition
        {
            get => _primeDockedPosition;
            set
            {
                _primeDockedPosition = value;
                NotifyPropertyChanged(nameof(PrimeDockPosition));
                NotifyPropertyChanged(nameof(IsPrimeDockedHere));
            }
        }

        public TabContainerViewModelBase TabCVM
        {
            get => _tabCVM;
            set
            {
                // Detaches from the old container first, so its later selection changes no longer
                // reach this view model.
                if (_tabCVM != null)
                    _tabCVM.PropertyChanged -= TabCVM_PropertyChanged;
                Set(ref _tabCVM, value);
                if (_tabCVM != null)
                    _tabCVM.PropertyChanged += TabCVM_PropertyChanged;
                // Set after the window shows; Full screen reads the selected tab and MvvmLight 5's RelayCommand is told.
                EnterFullScreenTabModeCommand.RaiseCanExecuteChanged();
            }
        }

        private void TabCVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of selected tab matters; other container properties are ignored.
            if (e.PropertyName == nameof(TabContainerViewModelBase.SelectedTabViewModel))
            {
                EnterFullScreenTabModeCommand.RaiseCanExecuteChanged();
                ExecuteSelectedTabPluginCountChangedCommand(default);
            }
        }

        public ICollectionView RunningPlugins
        {
            get => _runningPlugins;
            set => Set(ref _runningPlugins, value);
        }

        /// <summary>
        /// Tokens come from the windows themselves and are later used to address CloseWindowMessage
        /// to each one.
        /// </summary>
        internal void RegisterWindow(object token)
        {
            _registeredWindows.Add(token);
        }

        internal void UnregisterWindow(object token)
        {
            _registeredWindows.Remove(token);
        }

        /// <summary>
        /// Reads straight through to the window manager and raises no change notification of its
        /// own.
        /// </summary>
        public bool IsSharedDisplayMode => GlobalWindowManager.IsSharedDisplayMode;

        public bool IsLiveTimeVisible
        {
            get => _isLiveTimeVisible;
            set => Set(ref _isLiveTimeVisible, value);
        }

        public bool IsPluginInTab
        {
            get => _isPluginInTab;
            set => Set(ref _isPluginInTab, value);
        }

        public IPrimeDockManager PrimeDockManager { get; }
        public bool IsPrimeDockedHere => _primeDockedPosition != PrimeDockPosition.NotDocked;
        public bool IsFullScreenTabMode
        {
            get => _isFullScreenTabMode;
            set => Set(ref _isFullScreenTabMode, value);
        }

        /// <summary>
        /// Null when there is no container or when the selected tab is not a TabViewModelBase;
        /// CanExecuteEnterFullScreenTabModeCommand relies on this.
        /// </summary>
        public Dranetia.Phoenix.UI.Tab.ViewModel.TabViewModelBase ActiveTabViewModel => TabCVM?.SelectedTabViewModel as TabViewModelBase;

        internal void ClearGraphics(int layerId)
        {
            _orchestrator.ClearGraphicLayer(layerId);
        }

        private void ReceiveGlobalKeybindingCommandMessage(GlobalKeybindingCommandMessage message)
        {
            //Return with no further action if the received gesture or message is null. Also no action if the message gesture has been handled.
            if (message == null || message.Gesture == null || message.Handled || !_tabCVM.ContainsSelectedCell)
            {
                return;
            }
            

            // Only KeyGestures are examined; other gesture types fall through unhandled for other
            // receivers.
            if (message.Gesture is KeyGesture keyGesture)
            {
                // The modifiers must match exactly, so Ctrl+Shift+E toggles but Ctrl+Alt+Shift+E
                // does not.
                if (keyGesture.Modifiers == (ModifierKeys.Control | ModifierKeys.Shift) && keyGesture.Key == Key.E)
                {
                    ToggleFullScreenTabModeCommand.ExecuteIfCan();
                    // Marking the message handled stops receivers that check Handled from acting
                    // on the same gesture again.
                    message.Handled = true;
                    return;
                }
            }
        }

        /// <summary>
        /// This is async void, so the catch keeps dispatcher failures from escaping unobserved;
        /// they are only logged.
        /// </summary>
        private async void UpdateRunningPlugins(System.Collections.IList list)
        {
            try
            {
                await _dispatcher.InvokeAsync(() =>
                {
                    // The view is created on the dispatcher because WPF collection views have
                    // thread affinity.
                    var listCollectionView = new ListCollectionView(list);
                    // The filter hides items that are not ICanShutdown or whose HasPlugin is
                    // false. For example, three cells with two hosting plug-ins give a view
                    // showing two.
                    listCollectionView.Filter = p => (p as ICanShutdown)?.HasPlugin ?? false;
                    RunningPlugins = listCollectionView;
                });
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
        }

        private async Task UpdateHasPluginInTab()
        {
            try
            {
                //Add invoke to avoid threading issues
                IsPluginInTab = await _dispatcher.InvokeAsync(() =>
                {
                    // Refresh re-applies the filter, since a cell's HasPlugin may have changed
                    // without the list changing.
                    RunningPlugins?.Refresh();
                    // Comparing with true turns a missing view (null) into false.
                    return RunningPlugins?.OfType<ICanShutdown>().Any(x => x.HasPlugin) == true;
                });
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
        }

        internal void CloseAction()
        {
            // close all windows
            // Copy the collection first so we don't modify while enumerating
            foreach (var token in _registeredWindows.ToList())
            {
                // A message sent with a token reaches only recipients registered with that same
                // token, so each window gets its own close message.
                Messenger.Default.Send(new CloseWindowMessage(), token);
            }
        }

        private void OnUserPreferenceChanged(UserPreferenceChangedMessage msg)
        {
            // Only this preference name is handled; the value is cast to bool, so a non-bool value
            // would throw InvalidCastException.
            if (msg.UserPreferenceName == "ShowTimeInWindow")
            {
                IsLiveTimeVisible = (bool)msg.UserPreferenceValue;
            }
        }

        public override void Cleanup()
        {
            base.Cleanup();
        }

        /// <summary>
        /// Method to check whether the CloseWindowCommand command can be performed
        /// </summary>
        bool CanExecuteCloseWindowCommand(ITabWindow tabWindow)
        {
            // A null parameter disables the command, so a control bound without a window appears
            // unavailable.
            return tabWindow != null;
        }

        /// <summary>
        /// Method to invoke when the CloseWindowCommand command is executed.
        /// </summary>
        void ExecuteCloseWindowCommand(ITabWindow tabWindow)
        {
            // CloseWindow on the window itself performs the close; this view model keeps no window
            // state.
            tabWindow?.CloseWindow();
        }
    }
}
