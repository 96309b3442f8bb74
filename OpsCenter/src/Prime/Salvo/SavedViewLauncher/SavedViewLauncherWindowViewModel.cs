/*
 * Sends a saved tab or workspace to one or more display destinations and tracks each destination's
 * reply status. The constructor starts loading the systems the user may add client events on, and
 * loads the saved views. Picking a system reloads its destinations, and picking a saved view
 * resets the statuses of the selected destinations. A launch reloads the chosen definition, sets
 * pending statuses and passes everything to the saved-view manager with this object as the reply
 * handler. Replies are moved onto the UI thread and held back while request ids are still unknown.
 * They are then matched by request id, device and monitor to advance each destination's status.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Data;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Dranetia.Phoenix.Common.Components.ComboBoxes;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Prime.Salvo.Models;
using Dranetia.Phoenix.UI.Prime.Salvo.SavedViews;
using Dranetia.Phoenix.UI.Tab;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Util.Keyboard;
using Dranetia.Phoenix.Shared.Util;
using GalaSoft.MvvmLight.Command;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Prime.Salvo.SavedViewLauncher
{
    /// <summary>
    /// Implements IHandlesLaunchReplyStatus so the saved-view manager can report launch replies
    /// back through HandleReplyStatus.
    /// </summary>
    public class SavedViewLauncherWindowViewModel : SeViewModelBase, IHandlesLaunchReplyStatus
    {
        private readonly ISavedViewManager _savedViewManager;
        private readonly ITabLayoutManager _tabLayoutManager;
        private readonly IWorkspaceManager _workspaceManager;
        private readonly ISecurityManager _securityManager;
        private readonly IKeyboardShortcutManager _keyboardShortcutManager;
        private readonly IGlobalWindowManager _globalWindowManager;
        private readonly ILoginManager _loginManager;

        public RelayCommand ClearBothListsCommand { get; private set; }
        public RelayCommand LaunchCommand { get; private set; }
        public RelayCommand<DestinationModel> DeleteDestinationCommand { get; private set; }
        public RelayCommand<ItemSelectedEventArgs> DestinationSelectedCommand { get; private set; }

        /// <summary>
        /// These collections are created once and only cleared or refilled, so bindings and the
        /// sort and grouping set on their default views in the constructor stay attached.
        /// </summary>
        private readonly ObservableCollection<SavedViewDefinitionModel> _availableSavedViews = new ObservableCollection<SavedViewDefinitionModel>();
        private readonly ObservableCollection<DestinationModel> _availableDestinations = new ObservableCollection<DestinationModel>();
        private readonly ObservableCollection<DestinationModel> _selectedDestinations = new ObservableCollection<DestinationModel>();
        private readonly ObservableCollection<SystemModel> _availableSystems = new ObservableCollection<SystemModel>();

        private SavedViewDefinitionModel _selectedSavedView;
        /// <summary>
        /// Incremented by each destination load. A load that finds a newer value after an await
        /// stops adding, so a quick change of system cannot mix two systems' destinations.
        /// </summary>
        private int _destinationLoadVersion;
        /// <summary>
        /// True while LaunchViews is awaited and destinations do not yet have their request ids.
        /// Replies that arrive meanwhile are stored in _pendingLaunchReplies.
        /// </summary>
        private bool _isAwaitingLaunchIds;
        /// <summary>
        /// Each entry holds a reply id, status, device id and monitor id. Entries are replayed in
        /// arrival order once the ids are assigned.
        /// </summary>
        private readonly List<Tuple<Guid, LaunchReplyStatus, string, string>> _pendingLaunchReplies = new List<Tuple<Guid, LaunchReplyStatus, string, string>>();
        private bool _isCurrentlyExecutingLaunchCommand;
        private bool _forceViewAcceptance;
        /// <summary>
        /// When true, a tab or workspace found deleted after the reload is still launched from the
        /// definition held locally, instead of the list being rebuilt.
        /// </summary>
        public bool CanLaunchDeletedViews;

        public SavedViewLauncherWindowViewModel(
            ISavedViewManager savedViewManager,
            ITabLayoutManager tabLayoutManager,
            IWorkspaceManager workspaceManager,
            ISecurityManager securityManager,
            IKeyboardShortcutManager keyboardShortcutManager,
            IGlobalWindowManager globalWindowManager,
            ILoginManager loginManager)
        {
            _savedViewManager = savedViewManager;
            _tabLayoutManager = tabLayoutManager;
            _workspaceManager = workspaceManager;
            _securityManager = securityManager;
            _keyboardShortcutManager = keyboardShortcutManager;
            _globalWindowManager = globalWindowManager;
            _loginManager = loginManager;

            ClearBothListsCommand = new RelayCommand(ExecuteClearSelectedDestinationsCommand, CanExecuteClearSelectedDestinationsCommand);
            LaunchCommand = new RelayCommand(ExecuteLaunchCommand, CanExecuteLaunchCommand);
            DeleteDestinationCommand = new RelayCommand<DestinationModel>(ExecuteDeleteDestinationCommand);
            DestinationSelectedCommand = new RelayCommand<ItemSelectedEventArgs>(ExecuteDestinationSelectedCommand);

            // Sorting and grouping go on the collection's default view, which is the one a WPF
            // binding to AvailableSavedViews uses, so the list shows names in order within each
            // view-type group.
            AddCollectionViewSort(_availableSavedViews, "Name", ListSortDirection.Ascending);
            AddCollectionViewGroup(_availableSavedViews, "ViewTypeGroupHeaderName");

            // Must be attached before the populate calls below, because those set SelectedSystem
            // and SelectedSavedView and rely on this handler reacting.
            PropertyChanged += SavedViewLauncherViewModel_PropertyChanged;
            // MvvmLight 5's RelayCommand is told; the CommandManager does not ask it again.
            _selectedDestinations.CollectionChanged += (s, e) => RaiseLaunchAndClearCanExecuteChanged();

            // Started without awaiting: the systems load awaits a permission check per site, while
            // the saved views below load synchronously at once.
            PopulateSystemsAsync().RunAsync();
            PopulateSavedViews();
        }

        /// <summary>
        /// Each connected site is awaited in turn for AddClientEvent permission, so systems are
        /// added in the order the store returns them. When exactly one system is allowed it is
        /// selected automatically, and the PropertyChanged handler then starts loading its
        /// destinations. With zero or several systems the user must choose one.
        /// </summary>
        private async Task PopulateSystemsAsync()
        {
            // Setting null does not start a destination load, because the handler only loads for a
            // non-null system.
            SelectedSystem = null;
            AvailableSystems.Clear();

            foreach (var system in _securityManager.Repository.ConnectionStore.GetConnectedSites())
            {
                if (await _securityManager.Repository.Events.HasAddClientEventPermission(system.SystemId))
                {
                    AvailableSystems.Add(system);
                }
                else
                {
                    Log.Debug($"Skipping system \"{system.Name}\" due to lack of AddClientEvent permission.");
                }
            }

            if (AvailableSystems.Count == 1)
            {
                SelectedSystem = AvailableSystems.First();
            }

            // AreMultipleSystemsAvailable is computed from the list, so its change has to be
            // raised by hand after the list is filled.
            NotifyPropertyChanged("AreMultipleSystemsAvailable");
        }

        /// <summary>
        /// Both lists are cleared first, so changing system drops any destinations the user had
        /// selected. Devices are taken in name order. A monitor wall gives one entry aimed at its
        /// first monitor. Any other device gives one entry for the device itself plus one entry per
        /// monitor numbered above zero. Example: a plain device with monitors 0, 1 and 2 gives
        /// three entries, namely the device, monitor 1 and monitor 2.
        /// </summary>
        private async Task PopulateDestinations()
        {
            // Keeping the incremented value lets each await below check whether a newer load has
            // started since.
            var loadVersion = ++_destinationLoadVersion;
            SelectedDestinations.Clear();
            AvailableDestinations.Clear();

            if (SelectedSystem == null)
            {
                Log.Debug("no selected System");
                return;
            }
            
            var destinations = await _securityManager.Repository.Devices.GetUiAndMonitorDevicesAsync(null, SelectedSystem.SystemId);
            // A later call raised the counter during the await, so this result belongs to an older
            // selection and is dropped.
            if (loadVersion != _destinationLoadVersion)
            {
                return;
            }
            foreach (var d in destinations.OrderBy(d => d.Name))
            {
                var destination = new DestinationModel(d, SelectedSystem);
                var monitors = await d.GetMonitorsAsync(null, false);
                if (loadVersion != _destinationLoadVersion)
                {
                    return;
                }

                if (destination.IsMonitorWall)
                {
                    var firstMon = monitors.FirstOrDefault();
                    // A first monitor numbered 0, or no monitor at all, leaves MonitorId null. A
                    // first monitor numbered 3 gives "3".
                    destination.SerDestination.MonitorId = firstMon?.Number > 0 ? firstMon?.Number.ToString() : null;

                    AvailableDestinations.Add(destination);
                }
                else
                {
                    AvailableDestinations.Add(destination);

                    // Monitors numbered 0 or below get no entry of their own.
                    monitors = monitors.Where(sm => sm.Number > 0).ToList();
                    foreach (var m in monitors)
                    {
                        var enumeratedDest = new DestinationModel(d, SelectedSystem);
                        enumeratedDest.SerDestination.MonitorId = m?.Number.ToString();
                        AvailableDestinations.Add(enumeratedDest);
                    }
                }
            }
        }

        /// <summary>
        /// Only workspaces flagged as explicitly saved are offered. The shown order still comes
        /// from the sort on the collection's default view.
        /// </summary>
        private void PopulateSavedWorkspaces()
        {
            if (_workspaceManager == null || _workspaceManager.WorkspaceDefinitions == null)
            {
                return;
            }

            var explicitlySavedViews =
                    _workspaceManager.WorkspaceDefinitions.Where(t => t.IsExplicitlySaved).OrderBy(t => t.Name);

            foreach (var workspace in explicitlySavedViews.ToList())
            {
                var view = new SavedWorkspaceDefinitionModel(workspace);
                AvailableSavedViews.Add(view);
            }
        }

        /// <summary>
        /// Workspaces are added before tabs. Resetting the selection raises the SelectedSavedView
        /// change, which sets the selected destinations back to Unknown and clears their request
        /// ids.
        /// </summary>
        private void PopulateSavedViews()
        {
            if (AvailableSavedViews != null)
            {
                AvailableSavedViews.Clear();
                SelectedSavedView = null;
            }

            PopulateSavedWorkspaces();
            PopulateSavedTabs();
        }

        private void PopulateSavedTabs()
        {
            if (_workspaceManager == null || _workspaceManager.TabDefinitions == null)
            {
                return;
            }

            List<TabDefinitionModel> tabs = new List<TabDefinitionModel>();

            // only show investigations if the current user has playback permissions
            if (_securityManager.SerSystem?.HasPlaybackPermission ?? false)
            {
                tabs = _workspaceManager.TabDefinitions.OrderBy(t => t.Name).ToList();
            }
            else
            {
                tabs = _workspaceManager.TabDefinitions.Where(t => t.TabType != TabType.Investigation).OrderBy(t => t.Name).ToList();
            }

            foreach (var t in tabs)
            {
                var view = new SavedTabDefinitionModel(t);
                // Tabs owned by another user that are not global show a user icon.
                view.IsUserIconVisible = view.Owner != _workspaceManager.CurrentUser.Name && !view.IsGlobalView;
                view.IsSequence = t.IsSequence;

                AvailableSavedViews.Add(view);
            }
        }

        /// <summary>
        /// Duplicates are found by Id, not by reference. If one exists the method returns false and
        /// leaves the list unchanged.
        /// </summary>
        private bool TryAddToAvailableSavedViews(SavedViewDefinitionModel viewDefinition)
        {
            if (AvailableSavedViews.Any(view => Equals(view.Id, viewDefinition.Id)))
            {
                return false;
            } 
            AvailableSavedViews.Add(viewDefinition);
            return true;
        }

        private void AddCollectionViewGroup(System.Collections.ICollection collection, string groupPropertyName)
        {
            // The cast relies on WPF's default view for a list being a ListCollectionView, which
            // derives from CollectionView.
            var cv = (CollectionView)CollectionViewSource.GetDefaultView(collection);
            var groupDescription = new PropertyGroupDescription(groupPropertyName);
            cv.GroupDescriptions.Add(groupDescription);
        }

        private void AddCollectionViewSort(System.Collections.ICollection collection, string sortPropertyName, ListSortDirection sortDirection)
        {
            var cv = (CollectionView)CollectionViewSource.GetDefaultView(collection);
            cv.SortDescriptions.Add(new SortDescription(sortPropertyName, sortDirection));
        }

        /// <summary>
        /// Any entry with exactly the same name, compared ordinally, is replaced by the given
        /// model. The model is marked non-global and then selected, which resets the statuses of
        /// the selected destinations.
        /// </summary>
        public void AddToSavedViewsCollectionAndMakeSelected(SavedViewDefinitionModel model)
        {
            if (model == null)
            {
                return;
            }

            model.IsGlobalView = false;


            var existingModel =
                AvailableSavedViews.Where(sv => string.Equals(sv.Name, model.Name)).FirstOrDefault();
            if (existingModel != null)
            {
                this.AvailableSavedViews.Remove(existingModel);
            }

            // Contains compares with Equals, so the same instance is never added twice even when
            // no entry had its name.
            if (!AvailableSavedViews.Contains(model))
            {
                AvailableSavedViews.Add(model);
            }

            SelectedSavedView = model;
        }

        /// <summary>
        /// A destination is added only once; the list's change re-raises Launch and Clear, which
        /// depend on it.
        /// </summary>
        private void ExecuteDestinationSelectedCommand(ItemSelectedEventArgs e)
        {
            if (e.Item is DestinationModel destination && !SelectedDestinations.Contains(destination))
            {
                SelectedDestinations.Add(destination);
            }
        }

        /// <summary>
        /// The status goes back to Unknown even when the destination is not in the selected list.
        /// Removing it raises CollectionChanged, which refreshes Launch and Clear.
        /// </summary>
        private void ExecuteDeleteDestinationCommand(DestinationModel destinationModel)
        {
            if (destinationModel != null)
            {
                destinationModel.Status = DestinationStatus.Unknown;
                if (SelectedDestinations.Contains(destinationModel))
                {
                    SelectedDestinations.Remove(destinationModel);
                }
            }
        }

        /// <summary>
        /// A selected saved view alone enables Clear, even when no destination is selected.
        /// </summary>
        private bool CanExecuteClearSelectedDestinationsCommand()
        {
            return SelectedSavedView != null || (SelectedDestinations != null && SelectedDestinations.Count > 0);
        }

        private void ExecuteClearSelectedDestinationsCommand()
        {
            // Clearing the selected list raises CollectionChanged, which refreshes both commands.
            SelectedDestinations.Clear();
            // Statuses are reset on every available destination, not only on those just removed
            // from the selection.
            ClearAllDestinationsStatus();
        }

        /// <summary>
        /// Launch needs a saved view, at least one destination and no launch already running. The
        /// last condition blocks a second click while the awaits below are pending.
        /// </summary>
        private bool CanExecuteLaunchCommand()
        {
            return !IsCurrentlyExecutingLaunchCommand && SelectedSavedView != null && SelectedDestinations != null && SelectedDestinations.Count > 0;
        }

        /// <summary>
        /// Declared async void because a RelayCommand action cannot return a task. The finally
        /// block re-enables the command on every exit, including the early returns taken for
        /// deleted views.
        /// </summary>
        private async void ExecuteLaunchCommand()
        {
            try
            {
                IsCurrentlyExecutingLaunchCommand = true;

                var tabsToLaunch = new List<ISerTab>();
                var workspacesToLaunch = new List<ISerWorkspace>();

                if (SelectedSavedView is SavedTabDefinitionModel)
                {
                    // The current-tab placeholders and entries with an empty Id are launched as
                    // held, without a reload or lookup.
                    if (SelectedSavedView.Name != PhoenixStrings.CurrentTabText && SelectedSavedView.Name != PhoenixStrings.CurrentInvestigationTabText && SelectedSavedView.Id != Guid.Empty)
                    {
                        // Reloading first lets a tab deleted elsewhere be found before the launch.
                        // When the tab still exists, the freshly loaded definition is launched
                        // instead of the cached one.
                        await _workspaceManager.ReloadTabsAsync();

                        var tab = _workspaceManager.TabDefinitions?.FirstOrDefault(t => t.TabID == SelectedSavedView.Id);
                        if (tab == null)
                        {
                            // Standard tabs get the tab wording, and every other tab type gets the
                            // investigation wording.
                            string errorText = ((SavedTabDefinitionModel)SelectedSavedView).Tab.TabType == TabType.Standard ? PhoenixStrings.TabError : PhoenixStrings.InvestigationError;
                            string infoText = ((SavedTabDefinitionModel)SelectedSavedView).Tab.TabType == TabType.Standard ? PhoenixStrings.SelectedTabDeleted : PhoenixStrings.SelectedInvestigationDeleted;
                            var confirmation = new ConfirmationDialogViewModel(errorText,
                                                                               infoText,
                                                                               new DialogButtonDefaultCancel(PhoenixStrings.OkButton));
                            _globalWindowManager.ShowConfirmationDialog(confirmation);

                            if (CanLaunchDeletedViews)
                            {
                                tabsToLaunch.Add(((SavedTabDefinitionModel)SelectedSavedView).Tab);
                            }
                            else
                            {
                                // The rebuilt list drops the deleted entry and clears the
                                // selection, so nothing is launched and the selected destinations
                                // return to Unknown.
                                PopulateSavedViews();
                                return;
                            }
                        }
                        else
                        {
                            tabsToLaunch.Add(tab.Tab);
                        }
                    }
                    else
                    {
                        tabsToLaunch.Add(((SavedTabDefinitionModel)SelectedSavedView).Tab);
                    }
                }
                else if (SelectedSavedView is SavedWorkspaceDefinitionModel)
                {
                    // Workspaces follow the same reload-then-look-up steps as tabs, matched by Id.
                    await _workspaceManager.ReloadWorkspacesAsync();

                    var workspace = _workspaceManager.WorkspaceDefinitions?.FirstOrDefault(w => w.Id == SelectedSavedView.Id);
                    if (workspace == null)
                    {
                        var confirmation = new ConfirmationDialogViewModel(
                            PhoenixStrings.WorkspaceError,
                            PhoenixStrings.SelectedWorkspaceDeleted,
                            new DialogButtonDefaultCancel(PhoenixStrings.OkButton));
                        _globalWindowManager.ShowConfirmationDialog(confirmation);

                        if (CanLaunchDeletedViews)
                        {
                            workspacesToLaunch.Add(((SavedWorkspaceDefinitionModel)SelectedSavedView).Workspace);
                        }
                        else
                        {
                            PopulateSavedViews();
                            return;
                        }
                    }
                    else
                    {
                        workspacesToLaunch.Add(workspace.SerWorkspace);
                    }
                }

                // A forced launch starts destinations at PendingDisplay and any other launch
                // starts them at PendingAcceptance. The reply transitions below depend on which of
                // the two was set.
                if (ForceViewAcceptance)
                {
                    SetDestinationsStatusForAll(DestinationStatus.PendingDisplay);
                }
                else
                {
                    SetDestinationsStatusForAll(DestinationStatus.PendingAcceptance);
                }

                // Buffering is switched on before LaunchViews is called, so a reply that arrives
                // before the ids are assigned is stored instead of being matched against old ids.
                _pendingLaunchReplies.Clear();
                _isAwaitingLaunchIds = true;
                // The manager returns one reply id per system id, and every destination on that
                // system shares it.
                var launchReplySystemGuids = await _savedViewManager.LaunchViews(tabsToLaunch, workspacesToLaunch, SelectedDestinations.Select(d => d.SerDestination).ToList(), ForceViewAcceptance, this);
                foreach (var destination in SelectedDestinations)
                {
                    if (launchReplySystemGuids.TryGetValue(destination.SerDestination.SystemId, out Guid currentId))
                    {
                        destination.CurrentRequestId = currentId;
                    }
                    else
                    {
                        // A destination whose system got no reply id is marked Error at once.
                        destination.CurrentRequestId = Guid.Empty;
                        destination.Status = DestinationStatus.Error;
                    }
                }

                // The flag is lowered before the replay so that HandleReplyStatus processes each
                // stored reply instead of storing it again. The replay walks a copy of the list.
                _isAwaitingLaunchIds = false;
                foreach (var reply in _pendingLaunchReplies.ToList())
                {
                    HandleReplyStatus(reply.Item1, reply.Item2, reply.Item3, reply.Item4);
                }
                _pendingLaunchReplies.Clear();
            }
            finally
            {
                // Also lowered here, so that if LaunchViews throws, later replies are handled
                // instead of being stored forever.
                _isAwaitingLaunchIds = false;
                IsCurrentlyExecutingLaunchCommand = false;
            }
        }

        /// <summary>
        /// Replies are matched by request id and monitor id. A reply with no device id applies to
        /// every matching destination. A reply with a device id updates only the first destination
        /// whose uuid and monitor both match. With ForceDisplay a pending status becomes the
        /// matching arrived status, and with TerminalAccepted an arrived status becomes Accepted or
        /// Displayed.
        /// </summary>
        public void HandleReplyStatus(Guid replyId, LaunchReplyStatus status, string deviceId, string monitorId)
        {
            DestinationModel matchingDestination;

            // Replies come in on the event notifier's thread. They are handled on the UI thread, where
            // the launch sets the wait flag and replays the buffered replies, so none is lost or reordered.
            if (System.Windows.Application.Current?.Dispatcher.CheckAccess() == false)
            {
                DispatchHelper.DispatchIfNeeded(() => HandleReplyStatus(replyId, status, deviceId, monitorId));
                return;
            }

            // Runs only on the UI thread, so this check and the launch's lowering of the flag
            // cannot interleave.
            if (_isAwaitingLaunchIds)
            {
                _pendingLaunchReplies.Add(Tuple.Create(replyId, status, deviceId, monitorId));
                return;
            }

            // The query is lazy and runs again on each Count call and on the loop below.
            var matchingDestinations = SelectedDestinations.Where(d => d.CurrentRequestId == replyId && d.SerDestination.MonitorId == monitorId);
            Log.Debug($"{status}: {matchingDestinations.Count()} destinations match replyId \"{replyId}\"");
            // A reply for an earlier launch, or for destinations that are not selected, matches
            // nothing and is ignored.
            if (matchingDestinations.Count() <= 0)
                return;

            if (deviceId == null)
            {
                foreach (var dest in matchingDestinations)
                {
                    // For NotConnected: a destination that arrived awaiting acceptance becomes
                    // Timeout, one that arrived awaiting display becomes Error, and one still
                    // pending becomes Offline. Accepted, Displayed and other statuses are left
                    // alone.
                    if (status == LaunchReplyStatus.NotConnected)
                    {
                        if (dest.Status == DestinationStatus.ArrivedPendingAcceptance)
                        {
                            dest.Status = DestinationStatus.Timeout;
                        }
                        if (dest.Status == DestinationStatus.ArrivedPendingDisplay)
                        {
                            dest.Status = DestinationStatus.Error;
                        }
                        else if (dest.Status == DestinationStatus.PendingAcceptance || dest.Status == DestinationStatus.PendingDisplay)
                        {
                            dest.Status = DestinationStatus.Offline;
                        }
                    }
                    else if (status == LaunchReplyStatus.Error)
                    {
                        dest.Status = DestinationStatus.Error;
                    }
                }
                return;
            }

            // Only the first destination that matches both device uuid and monitor is updated.
            matchingDestination =
                matchingDestinations.FirstOrDefault(dm => dm.SerDestination.DestinationUuid.Equals(deviceId) && dm.SerDestination.MonitorId == monitorId);

            if (matchingDestination == null)
            {
                return;
            }

            switch (status)
            {
                // Acceptance counts only after arrival: ArrivedPendingAcceptance becomes Accepted
                // and ArrivedPendingDisplay becomes Displayed. A destination still in a pending
                // state stays as it is.
                case LaunchReplyStatus.TerminalAccepted:
                    if (matchingDestination.Status == DestinationStatus.ArrivedPendingAcceptance)
                    {
                        matchingDestination.Status = DestinationStatus.Accepted;
                    }
                    else if (matchingDestination.Status == DestinationStatus.ArrivedPendingDisplay)
                    {
                        matchingDestination.Status = DestinationStatus.Displayed;
                    }
                    break;
                // Marks arrival while keeping the kind of wait. For example, PendingDisplay
                // becomes ArrivedPendingDisplay and PendingAcceptance becomes
                // ArrivedPendingAcceptance.
                case LaunchReplyStatus.ForceDisplay:
                    if (matchingDestination.Status == DestinationStatus.PendingDisplay)
                    {
                        matchingDestination.Status = DestinationStatus.ArrivedPendingDisplay;
                    }
                    else if (matchingDestination.Status == DestinationStatus.PendingAcceptance)
                    {
                        matchingDestination.Status = DestinationStatus.ArrivedPendingAcceptance;
                    }
                    break;
                // Rejected replaces any current status.
                case LaunchReplyStatus.Rejected:
                    matchingDestination.Status = DestinationStatus.Denied;
                    break;
            }
        }

        private void ClearAllDestinationsStatus()
        {
            foreach (var d in AvailableDestinations)
            {
                d.Status = DestinationStatus.Unknown;
            }
        }

        /// <summary>
        /// Choosing another saved view sets the selected destinations back to Unknown and clears
        /// their request ids, so late replies from an earlier launch can no longer match them. A
        /// change to a non-null system starts a new destination load, while null starts none.
        /// </summary>
        private void SavedViewLauncherViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (string.Equals(e.PropertyName, "SelectedSavedView"))
            {
                SetDestinationsStatusForAll(DestinationStatus.Unknown, true);
                RaiseLaunchAndClearCanExecuteChanged();
            }
            else if (string.Equals(e.PropertyName, "SelectedSystem"))
            {
                if (SelectedSystem != null)
                {
                    PopulateDestinations().RunAsync();
                }
            }
        }

        private void RaiseLaunchAndClearCanExecuteChanged()
        {
            LaunchCommand.RaiseCanExecuteChanged();
            ClearBothListsCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Only selected destinations are changed, and available destinations that are not selected
        /// keep their status.
        /// </summary>
        private void SetDestinationsStatusForAll(DestinationStatus status, bool clearRequestIDs = false)
        {
            foreach (var dest in SelectedDestinations)
            {
                dest.Status = status;
                if (clearRequestIDs)
                {
                    dest.CurrentRequestId = Guid.Empty;
                }
            }
        }

        public ObservableCollection<SavedViewDefinitionModel> AvailableSavedViews
        {
            get { return _availableSavedViews; }
        }

        /// <summary>
        /// Raises the change on every set, even with the same value, so the handler resets the
        /// statuses each time.
        /// </summary>
        public SavedViewDefinitionModel SelectedSavedView
        {
            get { return _selectedSavedView; }
            set
            {
                _selectedSavedView = value;
                NotifyPropertyChanged("SelectedSavedView");
            }
        }

        public ObservableCollection<DestinationModel> AvailableDestinations
        {
            get
            {
                return _availableDestinations;
            }
        }

        public ObservableCollection<DestinationModel> SelectedDestinations
        {
            get
            {
                return _selectedDestinations;
            }
        }

        public bool ForceViewAcceptance
        {
            get
            {
                return _forceViewAcceptance;
            }

            set
            {
                _forceViewAcceptance = value;
                NotifyPropertyChanged("ForceViewAcceptance");
            }
        }

        /// <summary>
        /// Notifies only when the value actually changes, and refreshes Launch because Launch
        /// cannot run while this is true.
        /// </summary>
        public bool IsCurrentlyExecutingLaunchCommand
        {
            get
            {
                return _isCurrentlyExecutingLaunchCommand;
            }
            set
            {
                if (_isCurrentlyExecutingLaunchCommand != value)
                {
                    _isCurrentlyExecutingLaunchCommand = value;

                    NotifyPropertyChanged("IsCurrentlyExecutingLaunchCommand");
                    LaunchCommand.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// Computed from the list, so PopulateSystemsAsync raises its change by hand.
        /// </summary>
        public bool AreMultipleSystemsAvailable => _availableSystems.Count > 1;

        private SystemModel _selectedSystem;
        public SystemModel SelectedSystem
        {
            get => _selectedSystem;
            // The change notification from Set is what triggers the destination load in the
            // PropertyChanged handler.
            set => Set(ref _selectedSystem, value);
        }

        public ObservableCollection<SystemModel> AvailableSystems => _availableSystems;
    }
}
