/*
 * Drives the alerts list and banners by wrapping the manager's alert collection in a sorted
 * ListCollectionView whose filter depends on ViewMode. It exposes either that whole view or only
 * its top alert, depending on IsExpanded. UI commands forward acknowledge, suppress, snooze,
 * dismiss and launch actions to IAlertsManager. After acknowledge, suppress or snooze, a
 * neighbouring alert is picked for auto-expansion. The view is rebuilt on a ViewMode or
 * sort-preference change and refreshed when the manager reports a snooze change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Data;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Ioc;
using CommonServiceLocator;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.UI.Prime.PluginsList;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Phoenix.UI.Tab;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Serenity;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Serenity.Resources.Custom.Messages;
using Functional.Option;
using static Dranetia.Phoenix.Common.Logging.Log;

namespace Dranetia.Phoenix.UI.Alerts
{
    public class AlertsViewModel : SeViewModelBase
    {
        private readonly IGlobalWindowManager _globalWindowManager;
        private readonly IAlertsManager _alertsManager;
        private readonly IWorkspaceManager _workspaceManager;

        private bool _expanded;
        private bool _mouseOver;
        private AlertsViewMode _viewMode;
        private ListCollectionView _expandedItemsView;
        private AutoExpandAlertModel _autoExpandAlert;
        /// <summary>
        /// True while an acknowledge-all request is being awaited, and used to keep the command
        /// from running twice at once.
        /// </summary>
        private bool _isAcknowledgeAllInProgress;

        public AlertsViewModel(IAlertsManager alertsManager, IGlobalWindowManager globalWindowManager, IWorkspaceManager workspaceManager, AvailablePluginList pluginList)
        {
            _alertsManager = alertsManager;
            _globalWindowManager = globalWindowManager;
            _workspaceManager = workspaceManager;

            // The handler re-applies filters after snooze changes and refreshes the collapsed
            // banner item.
            _alertsManager.AlertsProcessed += AlertsProcessed;
            // Discovery adds the plug-ins as it finds them, also after this view model is made.
            pluginList.AvailablePlugins.CollectionChanged += (s, e) => NotifyPropertyChanged(nameof(IsEventViewerPluginAvailable));

            SnoozeCommand = new RelayCommand<object[]>(ExecuteSnoozeCommand);
            SuppressCommand = new RelayCommand<IAlert>(ExecuteSuppressCommand);
            UnsuppressCommand = new RelayCommand<IAlert>(ExecuteUnsuppressCommand);
            AcknowledgeCommand = new RelayCommand<IAlert>(ExecuteAcknowledgeCommand);
            AcknowledgeAllCommand = new AsyncDelegateCommand(ExecuteAcknowledgeAllCommand, CanExecuteAcknowledgeAllCommand);
            DismissCommand = new RelayCommand<IAlert>(ExecuteDismissCommand);
            DismissAllCommand = new RelayCommand(ExecuteDismissAllCommand);
            ShowAllCommand = new RelayCommand(ExecuteShowAllCommand);
            EventsLogCommand = new RelayCommand(ExecuteEventsLogCommand);
            AlertSingleClickedCommand = new RelayCommand<AlertClickEventArgs>(ExecuteAlertSingleClickedCommand);
            AlertDoubleClickedCommand = new RelayCommand<AlertClickEventArgs>(ExecuteAlertDoubleClickedCommand);
            MouseEnterCommand = new RelayCommand<MouseEventArgs>(ExecuteMouseEnterCommand);
            MouseLeaveCommand = new RelayCommand<MouseEventArgs>(ExecuteMouseLeaveCommand);

            // Lets a change to the alert sort preference rebuild the view, as handled in
            // UserPreferencesChangedHandler.
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<UserPreferenceChangedMessage>(this, UserPreferencesChangedHandler);
        }

        /// <summary>
        /// Filters on a ListCollectionView are not re-run when an alert's IsSnoozed changes, so a
        /// reported snooze change forces Refresh to hide snoozed alerts or show woken ones. When
        /// collapsed, VisibleItemsView returns a new one-item array on each read, so it is
        /// re-announced so that the banner picks up the current top alert.
        /// </summary>
        private void AlertsProcessed(object sender, AlertsProcessedEventArgs e)
        {
            if (e.WasAlertSnoozeChanged && ExpandedItemsView != null)
            {
                ExpandedItemsView.Refresh();
            }

            if (!IsExpanded)
            {
                NotifyPropertyChanged("VisibleItemsView");
            }
        }

        public RelayCommand<IAlert> AcknowledgeCommand { get; private set; }

        public IAsyncCommand AcknowledgeAllCommand { get; private set; }

        public RelayCommand<AlertClickEventArgs> AlertDoubleClickedCommand { get; private set; }

        public RelayCommand<AlertClickEventArgs> AlertSingleClickedCommand { get; private set; }

        public IAlertsManager AlertsManager => _alertsManager;

        public RelayCommand DismissAllCommand { get; private set; }

        public RelayCommand<IAlert> DismissCommand { get; private set; }

        public RelayCommand EventsLogCommand { get; private set; }

        public bool IsExpanded
        {
            get
            {
                return _expanded;
            }
            set
            {
                if (_expanded == value)
                {
                    return;
                }

                _expanded = value;

                NotifyPropertyChanged("IsExpanded");
                // VisibleItemsView switches between the full view and the single top alert on this
                // flag, so its binding must be told as well.
                NotifyPropertyChanged("VisibleItemsView");
            }
        }

        public RelayCommand<MouseEventArgs> MouseEnterCommand { get; private set; }

        public RelayCommand<MouseEventArgs> MouseLeaveCommand { get; private set; }

        public RelayCommand ShowAllCommand { get; private set; }

        public RelayCommand<object[]> SnoozeCommand { get; private set; }

        public RelayCommand<IAlert> SuppressCommand { get; private set; }

        public RelayCommand<IAlert> UnsuppressCommand { get; private set; }

        public AlertsViewMode ViewMode
        {
            get
            {
                return _viewMode;
            }
            set
            {
                // The mode is stored before CreateView runs, because CreateView chooses its filter
                // by reading ViewMode.
                _viewMode = value;

                // do not refresh view if mouse is over it and view is shrinked, because banner is going to disappear during click! 
                // i.e. we are still in shinked mode and banner automatically starts disappearing. takes ~ 600 ms
                // so when users click a command button, it is not a banner button! so actual item under the mouse is triggers command for 
                // underlying list
                if (_mouseOver && !IsExpanded && ActiveAlert != null)
                {
                    // On this early return the new mode is kept, but the view still filters for
                    // the previous mode and no change is announced.
                    return; 
                }

                ExpandedItemsView = CreateView();
                if (_viewMode == AlertsViewMode.NORMAL_WINDOW)
                {
                    // The normal window always shows the whole list, while the other modes keep
                    // their current IsExpanded value.
                    IsExpanded = true;
                }

                NotifyPropertyChanged("ViewMode");
                NotifyPropertyChanged("VisibleItemsView");

            }
        }

        public IEnumerable VisibleItemsView
        {
            get
            {
                // Example: with the view ordered X, Y, the collapsed state yields just [X], and
                // the expanded state yields the collection view holding both.
                return IsExpanded ? (IEnumerable)ExpandedItemsView : SingleItemsView;
            }
        }

        private IEnumerable<IAlert> SingleItemsView
        {
            get
            {
                // An empty array rather than null keeps the bound list valid when the filter
                // excludes every alert.
                return (ActiveAlert == null) ? Dranetia.Phoenix.Common.Collections.Empty.Array<IAlert>() : new[] { ActiveAlert };
            }
        }

        public IAlert ActiveAlert
        {
            get
            {
                // ExpandedItemsView is built on first read, so this is null only when the filtered
                // view has no items. Otherwise it is the first item in sort order.
                return ExpandedItemsView.Cast<IAlert>().FirstOrDefault();
            }
        }

        private ListCollectionView CreateView()
        {
            // The view wraps the manager's collection directly rather than copying it. The cast
            // requires AlertList to implement IList.
            ListCollectionView collectionView = new ListCollectionView((IList)AlertsManager.Alerts);

            ISerPhxUserPreferences prefs = _workspaceManager?.UserPreferences;
            if (prefs != null)
            {
                // When Severity is chosen it becomes the primary key and the timestamp only breaks
                // ties. Example with t1<t2<t3: A(severity 1, t1), B(severity 2, t3) and C(severity
                // 1, t2) sort as C, A, B by severity, or as B, C, A by time alone.
                if (prefs.AlertSortType == AlertSortType.Severity)
                {
                    collectionView.SortDescriptions.Add(new SortDescription("Severity", ListSortDirection.Ascending));
                }
            }
            
            collectionView.SortDescriptions.Add(new SortDescription("Timestamp", ListSortDirection.Descending));
            // With no LiveSortingProperties set, ListCollectionView uses the SortDescriptions
            // properties for live sorting. Items therefore move when Severity or Timestamp change,
            // without a Refresh.
            collectionView.IsLiveSorting = true;

            // NORMAL_WINDOW, and any mode not listed here, gets no filter and shows every alert.
            // The footer shows all alerts needing acknowledgement. The acknowledgeable banner
            // further drops snoozed, suppressed and non-popup ones. The dismissable banner shows
            // popup alerts that need no acknowledgement.
            switch (ViewMode)
            {
                case AlertsViewMode.WINDOW_FOOTER:
                    collectionView.Filter = item => ((IAlert)item).NeedsAcknowledgement;
                    break;
                case AlertsViewMode.ACKNOWLEDGABLE_BANNER_WINDOW:
                    collectionView.Filter = item => {
                                                        var alert = (IAlert)item;
                                                        return alert.NeedsAcknowledgement && !alert.IsSnoozed && !alert.IsSuppressed && alert.PopupBanner;
                                                    };
                    break;
                case AlertsViewMode.DISMISSABLE_BANNER_WINDOW:
                    collectionView.Filter = item => {
                                                        var alert = (IAlert)item;
                                                        return !alert.NeedsAcknowledgement && alert.PopupBanner;
                                                    };
                    break;
            }

            return collectionView;
        }

        private async void ExecuteAcknowledgeCommand(IAlert model)
        {
            // The index is taken before the awaited call because the acknowledged alert may leave
            // the filtered view, and SetAutoExpandAlert needs its former position.
            int indexCurrent = ExpandedItemsView.IndexOf(model);
            bool isAcknowledgeSuccessful = await _alertsManager.Acknowledge(model);

            if (isAcknowledgeSuccessful)
            {
                SetAutoExpandAlert(model, indexCurrent);
            }
        }

        /// <summary>
        /// Example: with Count 3 and indexCurrent 2, indexExpand becomes 3, past the last index 2,
        /// so it falls back to 1; with indexCurrent 0 it picks 1. Count is read when this runs,
        /// after the manager call, so it reflects the view at that moment.
        /// </summary>
        private void SetAutoExpandAlert(IAlert currentAlert, int indexCurrent)
        {
            // make sure at least we have 1 alert in the list other tthan the disappearing one

            // also, we are not going to auto expand if there is no alert in the list! that is vital since, 
            // AutoExpandAlert = nullify means new alert will hit actually raise expectation on the new alert!!! 
            if (indexCurrent >= 0 && ExpandedItemsView.Count > 1)
            {
                // first try item below it. if it is on the last row, try item above index!
                bool isFound = false;
                int indexExpand = indexCurrent + 1;
                if (indexExpand >= 0 && indexExpand <= (ExpandedItemsView.Count - 1))
                { 
                    isFound = true;
                }
                else
                {
                    indexExpand = indexCurrent - 1;
                    if (indexExpand >= 0 && indexExpand <= (ExpandedItemsView.Count - 1))
                    {
                        isFound = true;
                    }
                }

                if (isFound)
                {
                    var item = ExpandedItemsView.GetItemAt(indexExpand) as IAlert;
                    if (item != null && item.CanExpand)
                    {
                        // A new model stamped with the current UTC time is created for each
                        // choice.
                        AutoExpandAlert = new AutoExpandAlertModel(item);
                        return;
                    }
                }
            }

            // Reached when indexCurrent is -1, when the view holds at most one item, or when the
            // chosen neighbour is missing or cannot expand.
            AutoExpandAlert = null;
        }

        private bool CanExecuteAcknowledgeAllCommand()
        {
            return !IsAcknowledgeAllInProgress;
        }

        private async Task ExecuteAcknowledgeAllCommand()
        {
            if (ConfirmAcknowledgeAll())
            {
                // Setting the flag makes CanExecute false and raises CanExecuteChanged, which
                // disables the command while the request is awaited. The finally block clears the
                // flag even if AcknowledgeAll throws.
                IsAcknowledgeAllInProgress = true;
                try
                {
                    await _alertsManager.AcknowledgeAll();
                }
                finally
                {
                    IsAcknowledgeAllInProgress = false;
                }
            }
        }

        protected bool ConfirmAcknowledgeAll()
        {
            var viewModel = new ConfirmationDialogViewModel(
                            PhoenixStrings.AcknowledgeAllAlertsDialogTitle,
                            PhoenixStrings.AcknowledgeAllAlertsDialogText,
                            new DialogButtonCancel(),
                            new DialogButtonDefault());

            // Any dialog result other than true, including null, counts as a refusal, so nothing
            // is acknowledged.
            return _globalWindowManager.ShowConfirmationDialog(viewModel) == true;
        }

        private void ExecuteAlertDoubleClickedCommand(AlertClickEventArgs args)
        {
              _alertsManager.LaunchAssociatedVideo(args.Alert);    
        }

        private void ExecuteAlertSingleClickedCommand(AlertClickEventArgs args)
        {
            IAlert alert = args.Alert;

            if (alert.CanExpand)
            {
                // Toggles only when the list is not in expanded-view mode, or to collapse an item
                // already expanded on its own. With IsViewExpanded true and IsSingleItemExpanded
                // false, the click does nothing.
                if (!alert.IsViewExpanded || alert.IsSingleItemExpanded)
                {
                    alert.IsSingleItemExpanded = !alert.IsSingleItemExpanded;
                }
            }
        }

        private void ExecuteDismissAllCommand()
        {
            if (ConfirmDismissAll())
            {
                _alertsManager.DismissAll();
            }
        }

        protected bool ConfirmDismissAll()
        {
            var viewModel = new ConfirmationDialogViewModel(
                            PhoenixStrings.DismissAllAlertsDialogTitle,
                            PhoenixStrings.DismissAllAlertsDialogText,
                            new DialogButtonCancel(),
                            new DialogButtonDefault());

            // As with acknowledge-all, only a true result dismisses every alert.
            return _globalWindowManager.ShowConfirmationDialog(viewModel) == true;
        }

        private void ExecuteDismissCommand(IAlert model)
        {
            _alertsManager.Dismiss(model);
        }

        private void ExecuteEventsLogCommand()
        {
            _alertsManager.LaunchEventLog();
        }

        private void ExecuteMouseEnterCommand(MouseEventArgs obj)
        {
            // Only the ViewMode setter reads this flag, to hold off rebuilding while a collapsed
            // banner is under the pointer.
            _mouseOver = true;
            Debug("_mouseOver = true");
        }

        private void ExecuteMouseLeaveCommand(MouseEventArgs obj)
        {
            _mouseOver = false;
            Debug("_mouseOver = false");
        }

        private void ExecuteShowAllCommand()
        {
            IsExpanded = !IsExpanded;

        }

        private void ExecuteSnoozeCommand(object[] parameters)
        {
            // The command parameter must be a two-item array holding the alert and then the
            // interval. Any other shape or type throws.
            if (parameters.Length != 2 || !(parameters[0] is IAlert) || !(parameters[1] is SnoozeInterval))
            {
                throw new ArgumentException("The must be 2 parameters, first one being type IAlert, and second one being type SnoozeInterval.");
            }

            var snoozeInterval = (SnoozeInterval)parameters[1];
            var alert = (IAlert)parameters[0];

            // The index is taken before snoozing, for the same reason as in acknowledge. Snooze
            // returns nothing, so auto-expansion is always recalculated.
            int indexCurrent = ExpandedItemsView.IndexOf(alert);
            // The interval's Value is passed as the duration in seconds that IAlertsManager.Snooze
            // expects.
            _alertsManager.Snooze(alert, snoozeInterval.Value);
            
            SetAutoExpandAlert(alert, indexCurrent);
        }

        private async void ExecuteSuppressCommand(IAlert alert)
        {
            int indexCurrent = ExpandedItemsView.IndexOf(alert);
            // Only a successful suppress moves auto-expansion; on failure AutoExpandAlert is left
            // as it was.
            bool isSuppressed = await _alertsManager.Suppress(alert);

            if (isSuppressed)
            {
                SetAutoExpandAlert(alert, indexCurrent);
            }
        }

        private void ExecuteUnsuppressCommand(IAlert alert)
        {
            _alertsManager.Unsuppress(alert);
        }

        public ListCollectionView ExpandedItemsView
        {
            get {
                // Built lazily on first read, so ActiveAlert and the commands can use the view
                // before any ViewMode is assigned. Until then CreateView sees the enum's default
                // value.
                return _expandedItemsView ?? (_expandedItemsView = CreateView());
            }
            set
            {
                // VisibleItemsView is re-announced only when Set reports that a different view was
                // stored.
                if (Set(ref _expandedItemsView, value))
                {
                    NotifyPropertyChanged("VisibleItemsView");
                }
            }
        }

        public AutoExpandAlertModel AutoExpandAlert
        {
            get { return _autoExpandAlert; }
            set { Set(ref _autoExpandAlert, value); }
        }

        public bool IsEventViewerPluginAvailable
        {
            get
            {
                // The constructor's CollectionChanged handler re-announces this property, so
                // bindings query again as plug-ins appear.
                return AlertsManager?.IsEventViewerPluginAvailable() ?? false;
            }
        }

        public bool IsAcknowledgeAllInProgress
        {
            get
            {
                return _isAcknowledgeAllInProgress;
            }
            set
            {
                if (Set(ref _isAcknowledgeAllInProgress, value))
                {
                    // Makes the command re-check CanExecuteAcknowledgeAllCommand, so the button
                    // enables or disables as the flag changes.
                    AcknowledgeAllCommand.RaiseCanExecuteChanged();
                }
            }
        }

        #region user preferences

        private void UserPreferencesChangedHandler(UserPreferenceChangedMessage msg)
        {
            var preferenceType = msg.UserPreferenceName;
            switch (preferenceType)
            {
                // Sort descriptions are fixed when a view is built, so a new sort preference needs
                // a new view. Other preference names are ignored.
                case "AlertSortType":
                    ExpandedItemsView = CreateView();
                    break;
                default:
                    break;
            }
        }

        #endregion
    }
}
