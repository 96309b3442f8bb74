/*
 * Backs the events tab: it loads situations from the service client page by page into the event
 * type manager's master list and shows them through a sorted, filtered collection view. It also
 * tracks the user's selection and opens dialogs that edit event details, notification settings,
 * data-source associations and event configuration. Activation runs the load command and registers
 * the selection observers. Each load cancels the previous load's token, waits on a gate until the
 * earlier load has finished, and then restores the selection saved in the app environment. Filter
 * changes and successful edits go through RefreshSituationsViews, which refreshes the view and
 * then reapplies the selection. Groups of derived flags that compare the selected situations are
 * raised together after the selection changes.
 */
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Audio;
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Converters;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Services.ModalDialog;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.DrareDor.Messages;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Resources;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using Dranetia.Phoenix.DrareDor.Tabs.User;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using Dranetia.Phoenix.DrareDor.ViewModel;
using Dranetia.Serenity.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

namespace Dranetia.Phoenix.DrareDor.Tabs.Events
{
	/// <summary>
	/// The class keeps AllUsers and AllRoles as shared lists, handing them to the filter panel and
	/// the notification dialog. The selection observers it depends on exist only after OnActivated
	/// has run.
	/// </summary>
	public class EventsViewModel : TabViewModelBase
	{
		/// <summary>
		/// Filled by LoadAvailableUsersAndRoles without internal-only users; the same list instance
		/// is passed to the filter panel and the notification dialog, and UsersToNotify uses it to
		/// map user ids to names.
		/// </summary>
		public IList<DrareDorUserModel> AllUsers { get; } = new List<DrareDorUserModel>();

		/// <summary>
		/// Filled after the users on each load; the same instance is passed to the filter panel and
		/// the notification dialog, and UserRolesToNotify uses it to map role ids to names.
		/// </summary>
		public IList<DrareDorRoleModel> AllRoles { get; } = new List<DrareDorRoleModel>();

		private readonly IGlobalWindowManager _windowMgr;
		private readonly ISerenityClientService _serenityClient;
		private readonly ISiteListManager _siteManager;
		private readonly IAppEnvironment _appEnvironment;
		private readonly IEventTypeListManager _eventTypeManager;
		private readonly ISchedulerFactory _schedulerFactory;
		private readonly ITabViewModelFactory _tabViewModelFactory;
		private readonly IMediaPlayer _mediaPlayer;
		private readonly IModalDialogService _modalDialogService;
		private readonly FilterSituationsViewModel _filterSituationsViewModel;
		/// <summary>
		/// Defers the refresh-and-reselect work that filter changes and edits start in
		/// RefreshSituationsViews.
		/// </summary>
		private readonly IActionDelayer _refreshCollectionViewShortDelayer;
		/// <summary>
		/// Defers copying the grid's selected items into SelectedSituations in
		/// ExecuteCellsChangedCommand.
		/// </summary>
		private readonly IActionDelayer _refreshSelectedSituationsDelayer;
		/// <summary>
		/// Defers UpdateStatusText after the view reports a collection change; it is created with a
		/// different first flag than the other two delayers.
		/// </summary>
		private readonly IActionDelayer _collectionChangedDelayer;

		/// <summary>
		/// Starts true so the data-source spinner state holds until the first
		/// UpdateDataSourceDetails sets it from ShowAssociatedDataSources.
		/// </summary>
		private bool _isLoadingDataSources = true;
		private bool _isLoadingSituations;
		private bool _isFilterPanelExpanded;
		private bool _isEventConfigurable;
		private bool _shouldShowDeviceIdColumn;
		private bool _isGlobalWindowsEventLoggingEnabled;
		private bool _shouldShowWindowsEventLogging;
		private ListCollectionView _situationView;
		private DrareDorSituationModel _selectedSituation;
		/// <summary>
		/// May be null; every derived property that reads it either checks for null or runs only
		/// when HasMultipleSituations is true.
		/// </summary>
		private IList<DrareDorSituationModel> _selectedSituations;
		/// <summary>
		/// Captured from the filter in SaveState and matched by Id on the next load, so the user
		/// filter survives a reload.
		/// </summary>
		private DrareDorUserModel _selectedUser;
		/// <summary>
		/// Captured from the filter in SaveState and matched by Id on the next load, so the role
		/// filter survives a reload.
		/// </summary>
		private DrareDorRoleModel _selectedRole;
		private readonly PropertyObserver<ISiteListManager> _siteManagerPropertyObserver;
		private readonly PropertyObserver<FilterSituationModel> _filterSituationPropertyObserver;
		private const int SEVERITY_MAX = 11;
		/// <summary>
		/// FilterSituationsInfo reads _filterSituationsViewModel, so the filter view model must be
		/// created before the observer at the end of this constructor is built.
		/// </summary>
		public EventsViewModel(IGlobalWindowManager windowMgr, ISerenityClientService serenityClient, ISiteListManager siteManager, IEventTypeListManager eventTypeManager, ISchedulerFactory schedulerFactory, ITabViewModelFactory tabViewModelFactory, IMediaPlayer mediaPlayer, IAppEnvironment appEnvironment, IModalDialogService modalDialogService) : base(siteManager)
		{
			_windowMgr = windowMgr;
			_serenityClient = serenityClient;
			_eventTypeManager = eventTypeManager;
			_siteManager = siteManager;
			_schedulerFactory = schedulerFactory;
			// Starts true, so grid selection changes that arrive before the first load finishes
			// clear _shouldRestoreState in ExecuteCellsChangedCommand.
			IsLoadingSituations = true;
			_tabViewModelFactory = tabViewModelFactory;
			_mediaPlayer = mediaPlayer;
			_appEnvironment = appEnvironment;
			_modalDialogService = modalDialogService;

			// Create the Commands
			LoadSituationsCommand = new AsyncDelegateCommand(ExecuteLoadSituations);
			UnloadSituationsCommand = new RelayCommand(ExecuteUnloadSituations);
			EditEventDetailsCommand = new RelayCommand(ExecuteEditEventDetailsCommand, CanEditEventDetails);
			EditEventConfigurationCommand = new RelayCommand(ExecuteEditEventConfigurationCommand);
			CellsChangedCommand = new RelayCommand<CustomDataGridControl>(ExecuteCellsChangedCommand);

			// create filter
			_filterSituationsViewModel = new FilterSituationsViewModel(_serenityClient);

			// All three delayers share a 333 ms span; the work is handed to a delayer rather than
			// run inline.
			_refreshCollectionViewShortDelayer = _schedulerFactory.GetActionDelayer(TimeSpan.FromMilliseconds(333), false, true);
			_refreshSelectedSituationsDelayer = _schedulerFactory.GetActionDelayer(TimeSpan.FromMilliseconds(333), false, true);
			_collectionChangedDelayer = _schedulerFactory.GetActionDelayer(TimeSpan.FromMilliseconds(333), true, true);

			if (_siteManager != null)
			{
				_siteManagerPropertyObserver?.UnregisterHandler(x => x.SelectedSite);

				// The observer is created only for a concrete SiteListManager; otherwise site
				// changes never call OnSelectedSiteChanged and the field stays null, which is why
				// Cleanup uses ?. on it.
				if (_siteManager is SiteListManager)
				{
					_siteManagerPropertyObserver = new PropertyObserver<ISiteListManager>(_siteManager)
						.RegisterHandler(x => x.SelectedSite, x => OnSelectedSiteChanged());
				}
			}

			// The view has live filtering off, so a filter property change does not re-filter on
			// its own; each handler calls RefreshSituationsViews, and a FilterText change also
			// raises ShowClearFilterButton.
			_filterSituationPropertyObserver = new PropertyObserver<FilterSituationModel>(FilterSituationsInfo)
				.RegisterHandler(x => x.FilterText, x => { NotifyPropertyChanged(nameof(ShowClearFilterButton)); RefreshSituationsViews(); })
				.RegisterHandler(filterSituation => filterSituation.SituationCategory, filterSituation => { RefreshSituationsViews(); })
				.RegisterHandler(filterSituation => filterSituation.SituationSeverityFrom, filterSituation => { RefreshSituationsViews(); })
				.RegisterHandler(filterSituation => filterSituation.SituationSeverityTo, filterSituation => { RefreshSituationsViews(); })
				.RegisterHandler(filterSituation => filterSituation.SelectedUser, filterSituation => { RefreshSituationsViews(); })
				.RegisterHandler(filterSituation => filterSituation.SelectedRole, filterSituation => { RefreshSituationsViews(); })
				.RegisterHandler(filterSituation => filterSituation.PopUpBanner, filterSituation => { RefreshSituationsViews(); })
				.RegisterHandler(filterSituation => filterSituation.RequiresAck, filterSituation => { RefreshSituationsViews(); })
				.RegisterHandler(filterSituation => filterSituation.AudioAlert, filterSituation => { RefreshSituationsViews(); });

			// Creates the notification commands and NotificationDetails here, so they exist before
			// any binding reads them or UpdateNotificationDetails clears the collection.
			NotificationConstructor();

			// The handler saves state on exit only when this tab's DisplayName is the selected
			// tab.
			Messenger.Default.Register<VxToolboxExitMessage>(this, OnApplicationExitMessageReceived);
		}

		#region Activatable Implementation
		internal override void OnActivated()
		{
			base.OnActivated();

			// Reset to true on every activation; if the user changes the grid selection while the
			// load runs, ExecuteCellsChangedCommand clears it so RestoreState does not overwrite
			// the user's choice.
			_shouldRestoreState = true;

			// The returned task is not awaited, so the selection observers below are registered
			// while the load is still running.
			LoadSituationsCommand.ExecuteAsync(null);
			NotificationOnActivated();
		}

		internal override void OnDeactivated()
		{
			// Notification handlers are unregistered before the base deactivation runs, the
			// reverse of the order used in OnActivated.
			NotificationOnDeactivated();

			base.OnDeactivated();
		}
		#endregion
		#region Commands
		/// <summary>
		/// Command that loads the situations when executed
		/// </summary>
		public IAsyncCommand LoadSituationsCommand { get; private set; }
		/// <summary>
		/// Command that saves the current state when executed
		/// </summary>
		public RelayCommand UnloadSituationsCommand { get; private set; }

		public ICommand EditEventDetailsCommand { get; private set; }

		public ICommand EditEventConfigurationCommand { get; private set; }

		public RelayCommand<CustomDataGridControl> CellsChangedCommand { get; private set; }
		#endregion

		#region Properties

		/// <summary>
		/// A null list, an empty list and a one-item list all yield false.
		/// </summary>
		public bool HasMultipleSituations => (SelectedSituations?.Count ?? 0) > 1;

		/// <summary>
		/// True unless two or more situations are selected and all of them share one Log value; a
		/// single selection also yields true.
		/// </summary>
		public bool HasDifferentStatus => !(HasMultipleSituations && SelectedSituations.GroupBy(sit => sit.Log).Count() == 1);

		/// <summary>
		/// True unless two or more situations are selected and all of them share one Severity; for
		/// example, severities 4, 4, 4 give false and 4, 4, 7 give true.
		/// </summary>
		public bool HasDifferentSeverity => !(HasMultipleSituations && SelectedSituations.GroupBy(sit => sit.Severity).Count() == 1);

		public bool IsEventConfigurable
		{
			get { return _isEventConfigurable; }
			set { Set(ref _isEventConfigurable, value); }
		}

		public bool IsFilterPanelExpanded
		{
			get { return _isFilterPanelExpanded; }
			set
			{
				// The value is written to the app environment only when Set reports a change, and
				// ExecuteLoadSituations uses that stored value to restore the panel.
				if (Set(ref _isFilterPanelExpanded, value))
				{
					_appEnvironment.IsExpandedEventsLeftPanel = _isFilterPanelExpanded;
				}
			}
		}

		private bool _isEventSettingsPanelExpanded = true;
		public bool IsEventSettingsPanelExpanded
		{
			get { return _isEventSettingsPanelExpanded; }
			set { Set(ref _isEventSettingsPanelExpanded, value); }
		}

		public ICollectionView Situations
		{
			get
			{
				if (_situationView == null)
				{
					// Built lazily over the master list, so the list must also implement the
					// non-generic IList; with live filtering off, items whose properties change
					// keep their filter result until Refresh.
					_situationView = new ListCollectionView((System.Collections.IList)_eventTypeManager.MasterList)
					{
						IsLiveFiltering = false
					};
					// Sorted by display name ascending, so RestoreState and ResetSelectionState
					// pick "first" in that order.
					_situationView.SortDescriptions.Add(new SortDescription(nameof(DrareDorSituationModel.UserFriendlyName), ListSortDirection.Ascending));

					// The view calls SituationFilter for each master-list item; items that are not
					// situations are rejected because the cast yields null.
					_situationView.Filter = obj => SituationFilter(obj as DrareDorSituationModel);
					((System.Collections.Specialized.INotifyCollectionChanged)_situationView).CollectionChanged += SituationsView_CollectionChanged;
				}

				// Returns the same cached view on every call, so handlers attach only once.
				return _situationView;
			}
		}

		/// <summary>
		/// If true the situations are being loaded.
		/// </summary>
		public bool IsLoadingSituations
		{
			get { return _isLoadingSituations; }
			set { Set(ref _isLoadingSituations, value); }
		}

		/// <summary>
		/// Without a site manager the tab stays hidden.
		/// </summary>
		public override bool ShowTab => _siteManager?.HasEventTabViewPermission ?? false;

		public DrareDorSituationModel SelectedSituation
		{
			get { return _selectedSituation; }
			set { Set(ref _selectedSituation, value); }
		}

		public IList<DrareDorSituationModel> SelectedSituations
		{
			get { return _selectedSituations; }
			set
			{
				// Only a real change raises the dependent flags and the edit command's
				// can-execute; editing the list in place raises nothing.
				if (Set(ref _selectedSituations, value))
				{
					RaiseEventSettingsSelectedChanged();
				}
			}
		}

		public bool ShouldShowDeviceIdColumn
		{
			get { return _shouldShowDeviceIdColumn; }
			set { Set(ref _shouldShowDeviceIdColumn, value); }
		}

		private bool _showLoadingSituationsSpinner;
		/// <summary>
		/// If true show the situations loader.
		/// </summary>
		public bool ShowLoadingSituationsSpinner
		{
			get { return _showLoadingSituationsSpinner; }
			// Set privately by the load: on before the first page, off when a page arrives or when
			// the load fails.
			private set { Set(ref _showLoadingSituationsSpinner, value); }
		}

		public bool IsGlobalWindowsEventLoggingEnabled
		{
			get { return _isGlobalWindowsEventLoggingEnabled; }
			set { Set(ref _isGlobalWindowsEventLoggingEnabled, value);}
		}

		public bool ShouldShowWindowsEventLogging
		{
			get { return _shouldShowWindowsEventLogging; }
			set { Set(ref _shouldShowWindowsEventLogging, value); }
		}

		public FilterSituationsViewModel FilterSituationsVM => _filterSituationsViewModel;

		/// <summary>
		/// This is the model that the constructor's observer watches and that SituationFilter reads
		/// on every evaluation.
		/// </summary>
		public FilterSituationModel FilterSituationsInfo => _filterSituationsViewModel.FilterDetails as FilterSituationModel;

		/// <summary>
		/// Counts only the items that pass the filter, while TotalItemCount counts the whole master
		/// list.
		/// </summary>
		public int VisibleItemCount => (Situations as ListCollectionView)?.Count ?? 0;

		private int TotalItemCount => _eventTypeManager.MasterList.Count;

		/// <summary>
		/// The hint appears only when a filter is active and there is data to filter, so an empty
		/// load shows no hint.
		/// </summary>
		public bool ShowEmptyFilterHintMessage => FilterSituationsInfo.IsFilterEnabled && TotalItemCount > 0;

		/// <summary>
		/// The hint text that the box shows when it is empty counts as no text, so the clear button
		/// stays hidden.
		/// </summary>
		public bool ShowClearFilterButton => !string.IsNullOrEmpty(FilterSituationsInfo.FilterText) && !string.Equals(FilterSituationsInfo.FilterText, PhoenixStrings.SituationFilterHint);
		#endregion

		private readonly ObservableCollection<DrareDorSituationModel> _situations =
			new ObservableCollection<DrareDorSituationModel>();

		/// <summary>
		/// The amount of time that we wait for a previous load of situations to complete before we
		/// give up on it and allow the UI controls using our data to come up in an empty state.
		/// </summary>
		private static readonly TimeSpan LOAD_TIMEOUT = TimeSpan.FromSeconds(60);

		private readonly SeverityConverter _severityConverter = new SeverityConverter();

		private bool _shouldRestoreState;
		/// <summary>
		/// Replaced at the start of each load; cancelling it makes the load that owns it drop its
		/// results.
		/// </summary>
		private CancellationTokenSource _loadCancellationRequest;
		/// <summary>
		/// ExecuteLoadSituations waits on this gate and opens it in its finally block; a load whose
		/// wait timed out leaves the gate to the earlier load.
		/// </summary>
		private readonly AsyncGate _gate = new AsyncGate(true);
		private PropertyObserver<EventsViewModel> _propertyObserver;
		private bool _showDataSourcesLabels;
		/// <summary>
		/// Replaced on each data-source fetch, so only the newest fetch keeps its pages.
		/// </summary>
		private CancellationTokenSource _loadDataSourceCancellationRequest;

		#region TabViewModelBase Overrides

		/// <summary>
		/// Clears both lists first, so a cancelled or failed load leaves them empty or partly
		/// filled instead of keeping old entries.
		/// </summary>
		private async Task LoadAvailableUsersAndRoles(CancellationToken token)
		{
			AllUsers.Clear();
			AllRoles.Clear();

			await _serenityClient.GetUsersAsync(page =>
			{
				foreach (DrareDorUserModel user in page)
				{
					if (!user.IsInternalOnlyUser)
					{
						AllUsers.Add(user);
					}
				}

				// Checked after each page: if the load has been cancelled, all users gathered so
				// far are dropped.
				if (token.IsCancellationRequested)
				{
					AllUsers.Clear();
				}
			}, token);

			// Roles are fetched only when the user fetch was not cancelled.
			if (!token.IsCancellationRequested)
			{
				AllRoles.AddRange(await _serenityClient.GetRolesAsync(true));
			}
		}

		/// <summary>
		/// The flow is: cancel the previous load, wait for the gate, clear the data, load users and
		/// roles, then page in situations. After that it feeds the filter panel and restores the
		/// filter and selection. The finally block opens the gate unless the wait timed out.
		/// </summary>
		private async Task ExecuteLoadSituations()
		{
			bool timedOut = false;

			try
			{
				// VX-31773 cancel out all previous situation load requests since we are reloading the situations anew
				if (_loadCancellationRequest != null && !_loadCancellationRequest.IsCancellationRequested)
				{
					// Cancelling makes the older load's page callbacks clear the manager and makes
					// it return early after the users are loaded.
					_loadCancellationRequest.Cancel(true);
					_loadCancellationRequest.Dispose();
				}

				_loadCancellationRequest = new CancellationTokenSource();
				var token = _loadCancellationRequest.Token;

				// Blocks until the earlier load opens the gate; if the wait expires, the
				// TimeoutException handler below sets timedOut.
				await _gate.WaitForGateToOpen(LOAD_TIMEOUT);

				ShowLoadingSituationsSpinner = true;
				// Emptied before loading, so pages from this run do not mix with the previous
				// list.
				_eventTypeManager.Clear();
				IsLoadingSituations = true;
				ShouldShowDeviceIdColumn = false;

				// Returning early on cancellation still runs the finally block, which restores
				// state and opens the gate for the newer load.
				await LoadAvailableUsersAndRoles(token);
				if (token.IsCancellationRequested)
				{
					return;
				}

				await _serenityClient.GetSituationsWithNotificationsAsync(page =>
				{
					// The spinner hides as soon as any page arrives, even if that page holds only
					// schedules.
					ShowLoadingSituationsSpinner = false;

					// OR-accumulated over pages: once any situation in any page has a source
					// device id, the column stays visible for this load.
					ShouldShowDeviceIdColumn |= page.Any(situation => !string.IsNullOrWhiteSpace(situation.SourceDeviceId));

					foreach (DrareDorSituationModel situation in page)
					{
						// There is a problem with configured schedules and standalone schedules. Currently, there is a bug in the API that is allowing
						// standalone schedules to be configured. So need to hide the evnt from the events filter. Standalone schedules cannot be processed by Situation Manager.
						if (situation.Type == SituationType.Schedule)
							continue;

						_eventTypeManager.Add(situation);
					}

					// A cancelled load empties the manager after each page it receives, so its
					// results do not remain.
					if (token.IsCancellationRequested)
					{
						// Clear out previous collection of situations
						_eventTypeManager.Clear();
					}
				});

				// Gives the filter panel the user and role lists just loaded, before the default
				// selections below are chosen from it.
				_filterSituationsViewModel.LoadAsync(AllUsers, AllRoles);

				IsFilterPanelExpanded = _appEnvironment.IsExpandedEventsLeftPanel;

				// generic "all" selections
				SetUsersFilterDefaultValue();
				SetRolesFilterDefaultValue();
			}
			catch (TimeoutException)
			{
				// In the event of a timeout, do nothing, and allow the spinner to show, and the
				// Situations to populate later.
				timedOut = true;
			}
			catch (Exception ex)
			{
				// Clear out previous collection of situations.
				_eventTypeManager.Clear();
				ShowLoadingSituationsSpinner = false;
				Log.DebugException("Error occurred while getting situations", ex);
			}
			finally
			{
				// If waiting for a previous load timed out, leave it to that load to finish,
				// restore the state and open the gate.
				if (!timedOut)
				{
					// Runs after success and after a failure, but not after a timed-out wait.
					IsLoadingSituations = false;

					if (_shouldRestoreState)
					{
						// Skipped when the user changed the grid selection during this load.
						RestoreState();
					}

					// Lets a load that is waiting on the gate continue.
					_gate.OpenGate();
				}
			}
		}

		/// <summary>
		/// Persists the selected ids and the user and role filter.
		/// </summary>
		private void ExecuteUnloadSituations()
		{
			SaveState();
		}
		#endregion

		#region Event Handlers
		private void OnApplicationExitMessageReceived(VxToolboxExitMessage msg)
		{
			// Only the tab named in the message saves, so other tabs do not overwrite the stored
			// selection.
			if (string.Equals(DisplayName, msg.SelectedTabName))
			{
				// VxToolbox is about to exit, Save the current desktop state.
				SaveState();
			}
		}
		#endregion

		#region User Methods
		/// <summary>
		/// Before any SaveState, _selectedUser is null, so an entry whose Id is null matches; if
		/// none matches, the first available user is used.
		/// </summary>
		private void SetUsersFilterDefaultValue()
		{
			var selectedUser = _filterSituationsViewModel.AvailableUsers.Where(user => string.Equals(user.Id, _selectedUser?.Id)).FirstOrDefault();
			if (selectedUser != null)
			{
				FilterSituationsInfo.SelectedUser = selectedUser;
			}
			else
			{
				FilterSituationsInfo.SelectedUser = _filterSituationsViewModel.AvailableUsers.FirstOrDefault();
			}
		}
		/// <summary>
		/// Same rule as for users: match the saved role by Id, or else fall back to the first
		/// available role.
		/// </summary>
		private void SetRolesFilterDefaultValue()
		{
			var selectedRole = _filterSituationsViewModel.AvailableRoles.Where(role => string.Equals(role.Id, _selectedRole?.Id)).FirstOrDefault();
			if (selectedRole != null)
			{
				FilterSituationsInfo.SelectedRole = selectedRole;
			}
			else
			{
				FilterSituationsInfo.SelectedRole = _filterSituationsViewModel.AvailableRoles.FirstOrDefault();
			}
		}
		#endregion

		#region State Managment

		/// <summary>
		/// Maps the saved situation ids to items in the view; the first match in sort order becomes
		/// SelectedSituation. Errors are logged and the load is not failed.
		/// </summary>
		private void RestoreState()
		{
			try
			{
				if (_appEnvironment.SelectedSituationsType != null)
				{
					// Enumerating the view yields only filtered items, so saved situations hidden
					// by the current filter are not reselected.
					var selectedSituations = Situations.OfType<DrareDorSituationModel>().Where(situation => _appEnvironment.SelectedSituationsType.Contains(situation.SituationId)).ToList();
					ResetSelectionState(selectedSituations, selectedSituations.FirstOrDefault());
				}
				else
				{
					ResetSelectionState();
				}
			}
			catch (Exception ex)
			{
				Log.DebugException("Error occurred while resetting state in Events tab", ex);
			}
		}

		/// <summary>
		/// Applies the requested selection if selectedSituation is visible and drops requested
		/// items the filter now hides. Otherwise it moves the view's current item to the first
		/// entry and rebuilds the list from SelectedSituation as it stands.
		/// </summary>
		private void ResetSelectionState(List<DrareDorSituationModel> selectedSituations = null, DrareDorSituationModel selectedSituation = null)
		{
			try
			{
				// Contains on the view checks visibility under the current filter, not just
				// membership in the master list.
				if (selectedSituation != null &&
						Situations.Contains(selectedSituation))
				{
					SelectedSituation = selectedSituation;
					if (selectedSituations == null)
					{
						SelectedSituations = new List<DrareDorSituationModel> { SelectedSituation };
					}
					else
					{
						// For example, if A, B and C were selected and the filter now hides B, the
						// selection becomes A and C.
						List<DrareDorSituationModel> selectedSituationsAfterRefresh = new List<DrareDorSituationModel>();
						selectedSituations.ForEach(situation =>
						{
							if (Situations.Contains(situation))
							{
								selectedSituationsAfterRefresh.Add(situation);
							}
						});

						SelectedSituations = selectedSituationsAfterRefresh;
					}
				}
				else
				{
					// SelectedSituation is read right after this call, so the list built below
					// reflects whatever value it holds at that point.
					Situations.MoveCurrentToFirst();
					if (SelectedSituation != null)
					{
						if (SelectedSituations == null)
						{
							SelectedSituations = new List<DrareDorSituationModel> { SelectedSituation };
						}
						else
						{
							// The existing list is changed in place, so the SelectedSituations
							// setter and its change notifications do not run.
							SelectedSituations.Clear();
							SelectedSituations.Add(SelectedSituation);
						}
					}
					else
					{
						SelectedSituations = null;
					}
				}

				// An empty list receives SelectedSituation so that the selection is not empty; a
				// null list is left as is, because ?.Any() yields null rather than false.
				if (SelectedSituations?.Any() == false)
				{
					Situations.MoveCurrentToFirst();
					SelectedSituations.Add(SelectedSituation);
				}
			}
			catch (Exception ex)
			{
				Log.DebugException(ex);
			}
		}

		/// <summary>
		/// The user and role are kept only in fields for the next load, while the situation ids go
		/// to the app environment and are saved.
		/// </summary>
		public void SaveState()
		{
			var situationTypes = new List<string>();
			if (SelectedSituations != null)
			{
				situationTypes = SelectedSituations.OfType<DrareDorSituationModel>().Select(situation => situation.SituationId).ToList();
			}
			_selectedUser = FilterSituationsInfo.SelectedUser;
			_selectedRole = FilterSituationsInfo.SelectedRole;

			// Stores a fresh list, so later edits to situationTypes do not reach the environment.
			_appEnvironment.SelectedSituationsType = situationTypes.ToList();
			_appEnvironment.Save();
		}

		#endregion

		#region Event Implementation
		/// <summary>
		/// The dialog is modal; after it closes, the command refreshes the flags, the view and the
		/// notification lines so edits made in it show up.
		/// </summary>
		private void ExecuteEditEventDetailsCommand()
		{
			try
			{
				if (SelectedSituations?.Any() == true)
				{
					var vm = _tabViewModelFactory.NewEditEventDetailsWindowViewModel(SelectedSituations);
					vm.IsGlobalWindowsEventLoggingEnabled = IsGlobalWindowsEventLoggingEnabled;
					vm.ShouldShowWindowsEventLogging = ShouldShowWindowsEventLogging;
					_modalDialogService.ShowModalDialog<EditEventDetailsWindow>(vm);
					// Cleanup runs right after the dialog closes and before any refresh; an
					// exception from the dialog goes to the catch and skips the refresh.
					vm?.Cleanup();

					RaiseEventSettingsSelectedChanged();
					RefreshSituationsViews();
					UpdateNotificationDetails();
				}
			}
			catch (Exception ex)
			{
				Log.Error("Failed to load the edit Event details dialog. " + ex?.ToString());
			}
		}

		/// <summary>
		/// The checks run in order: null, schedules, category, then text, severity, user, role and
		/// the three yes/no flags. A situation is kept only when every check passes; a category of
		/// None accepts all types.
		/// </summary>
		private bool SituationFilter(DrareDorSituationModel situationDetails)
		{
			if (situationDetails == null)
			{
				return false;
			}

			if (situationDetails.Type == SituationType.Schedule)
			{
				return false;
			}

			if (FilterSituationsInfo.SituationCategory != SituationType.None && situationDetails.Type != FilterSituationsInfo.SituationCategory)
			{
				return false;
			}

			// Notify is folded into each yes/no flag. With RequiresAck set to Yes, a situation
			// with AckNeeded true but Notify false counts as No and is hidden.
			if (!FilterByText(situationDetails) ||
				!FilterBySeverity(situationDetails) ||
				!FilterByUsers(situationDetails) ||
				!FilterByRoles(situationDetails) ||
				!FilterByYesNoAll(FilterSituationsInfo.RequiresAck, situationDetails.AckNeeded && situationDetails.Notify) ||
				!FilterByYesNoAll(FilterSituationsInfo.PopUpBanner, situationDetails.PopupBanner && situationDetails.Notify) ||
				!FilterByYesNoAll(FilterSituationsInfo.AudioAlert, situationDetails.AudibleNotify && situationDetails.Notify)
				)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Any option other than the All text or the Yes text acts as No. For example, No matches a
		/// false value, and Yes matches a true value.
		/// </summary>
		private bool FilterByYesNoAll(string selectedOption, bool valueOfItem)
		{
			return selectedOption == PhoenixStrings.AllFilterText || (selectedOption == PhoenixStrings.YesLabel) == valueOfItem;
		}

		/// <summary>
		/// An empty or whitespace filter passes everything. Otherwise the trimmed text must appear,
		/// ignoring case, in the name, event type, source device id or description; for example, "
		/// door " matches "Front Door Alarm".
		/// </summary>
		private bool FilterByText(DrareDorSituationModel situationDetails)
		{
			if (!string.IsNullOrWhiteSpace(FilterSituationsInfo.FilterText) &&
			    !string.IsNullOrEmpty(FilterSituationsInfo.FilterText.Trim()) &&
			    !FilterByField(situationDetails.UserFriendlyName) &&
			    !FilterByField(situationDetails.EventType) &&
			    !FilterByField(situationDetails.SourceDeviceId) &&
			    !FilterByField(situationDetails.Description))
			{
				return false;
			}
			return true;
		}

		private bool FilterBySeverity(DrareDorSituationModel situationDetails)
		{
			// Keeps a situation only when SituationSeverityTo <= Severity <=
			// SituationSeverityFrom; for example, To=3 and From=8 keep 5 and drop 9.
			if (situationDetails.Severity < FilterSituationsInfo.SituationSeverityTo ||
				situationDetails.Severity > FilterSituationsInfo.SituationSeverityFrom)
			{
				return false;
			}
			return true;
		}

		private bool FilterByUsers(DrareDorSituationModel situationDetails)
		{
			// An entry whose Id is null applies no user filter; with a real user selected, a
			// situation whose Users list is null is hidden.
			if (FilterSituationsInfo.SelectedUser?.Id != null)
			{
				return situationDetails.Users?.Any(user => user == FilterSituationsInfo.SelectedUser.Id) ?? false;
			}
			return true;
		}

		private bool FilterByRoles(DrareDorSituationModel situationDetails)
		{
			// Same rule as for users: a null Id applies no role filter, and a null Roles list
			// fails a real role.
			if (FilterSituationsInfo.SelectedRole?.Id != null)
			{
				return situationDetails.Roles?.Any(role => role == FilterSituationsInfo.SelectedRole.Id) ?? false;
			}
			return true;
		}

		private bool FilterByField(string fieldValue)
		{
			// A field that fails HasValue never matches; otherwise the match uses a
			// current-culture, case-insensitive substring search.
			if (!fieldValue.HasValue() ||
				fieldValue.IndexOf(FilterSituationsInfo.FilterText.Trim(), StringComparison.CurrentCultureIgnoreCase) < 0)
			{
				return false;
			}
			return true;
		}

		private void SituationsView_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			// Raised by Refresh and by additions to or clears of the master list; the status
			// update goes through the delayer instead of running for each change.
			_collectionChangedDelayer.Execute(() => { UpdateStatusText(); });
		}

		/// <summary>
		/// Writes the filter on/off label and a row count such as 3 visible of 10 total, then
		/// raises the properties that depend on those counts.
		/// </summary>
		private void UpdateStatusText()
		{
			FilterSituationsVM.FilterEnabled = FilterSituationsInfo.IsFilterEnabled;
			FilterSituationsVM.FilterStatusText = FilterSituationsInfo.IsFilterEnabled ? PhoenixStrings.FilterOnStatusLabel : PhoenixStrings.FilterOffStatusLabel;
			FilterSituationsVM.RowCountStatusText = string.Format(PhoenixStrings.RowCountStatusLabel, VisibleItemCount, TotalItemCount);

			NotifyPropertyChanged(nameof(VisibleItemCount));
			NotifyPropertyChanged(nameof(FilterSituationsInfo));
			NotifyPropertyChanged(nameof(ShowEmptyFilterHintMessage));
		}

		private void RefreshSituationsViews()
		{
			_refreshCollectionViewShortDelayer.Execute(() =>
			{
				// The selection is copied before Refresh, so it can be reapplied, without the
				// items the new filter hides, through ResetSelectionState.
				List<DrareDorSituationModel> situationsBeforeRefresh = SelectedSituations?.OfType<DrareDorSituationModel>().ToList();
				Situations.Refresh();
				ResetSelectionState(situationsBeforeRefresh, situationsBeforeRefresh?.FirstOrDefault());
			});
		}
		#endregion

		#region Edit Event Config Methods
		private void ExecuteEditEventConfigurationCommand()
		{
			try
			{
				// Global event logging is updated only after a successful save; a cancelled dialog
				// leaves the flag unchanged.
				var vm = _tabViewModelFactory.NewEventConfigurationWindowViewModel(_serenityClient, _siteManager);
				_modalDialogService.ShowModalDialog<EventConfigurationWindow>(vm);
				if (vm.IsSaveSuccessful)
				{
					IsGlobalWindowsEventLoggingEnabled = vm.WindowsEventLogging;
				}
			}
			catch (Exception ex)
			{
				Log.Error("Failed to load the Event Configuration dialog. ", ex);
			}
		}

		/// <summary>
		/// Called whenever the selection or event details change, so the comparison flags and the
		/// edit command's availability stay in step.
		/// </summary>
		private void RaiseEventSettingsSelectedChanged()
		{
			NotifyPropertyChanged(nameof(HasMultipleSituations));
			NotifyPropertyChanged(nameof(HasDifferentStatus));
			NotifyPropertyChanged(nameof(HasDifferentSeverity));

			EditEventDetailsCommand.RaiseCanExecuteChanged();
		}

		/// <summary>
		/// Any grid selection change during a load turns off state restoration for that load, so
		/// the user's click wins over the saved selection.
		/// </summary>
		private void ExecuteCellsChangedCommand(CustomDataGridControl e)
		{
			if (IsLoadingSituations)
			{
				_shouldRestoreState = false;
			}

			// The grid's selected items are copied into a new list, which counts as a change to
			// SelectedSituations.
			_refreshSelectedSituationsDelayer.Execute(() => SelectedSituations = e.SelectedItems.Cast<DrareDorSituationModel>().ToList());
		}

		private void OnSelectedSiteChanged()
		{
			// The flags are cleared first, so the new site starts read-only until its
			// configuration arrives.
			IsEventConfigurable = false;
			IsGlobalWindowsEventLoggingEnabled = false;

			// Runs as a separate task; a failure is logged inside CheckEventConfigDetailsForSite
			// and leaves the flags cleared.
			CheckEventConfigDetailsForSite(_serenityClient.SerSystemCancellationTokenSource).RunAsync();
		}

		private async Task CheckEventConfigDetailsForSite(CancellationTokenSource cts)
		{
			try
			{
				// A null config leaves every flag false; ShouldShowWindowsEventLogging is true
				// whenever the config reports any WindowsEventLogging value, including false.
				ISerConfigEvent eventConfigs = await _serenityClient.GetSerSystem(cts).GetEventConfig();
				IsEventConfigurable = eventConfigs?.CanEdit ?? false;
				IsGlobalWindowsEventLoggingEnabled = eventConfigs?.WindowsEventLogging ?? false;
				ShouldShowWindowsEventLogging = eventConfigs?.WindowsEventLogging != null;
			}
			catch (Exception e)
			{
				Log.Error("Failed to fetch event config", e);
			}
		}

		/// <summary>
		/// A null selection disables editing, and any CAD situation in it does too; an empty list
		/// passes because All is true over no items.
		/// </summary>
		private bool CanEditEventDetails()
		{
			if (SelectedSituations == null)
			{
				return false;
			}
			return SelectedSituations.All(s => s.Type != SituationType.CAD);
		}
		#endregion

		#region Clean
		/// <summary>
		/// Clears the filter model, detaches the filter and site observers, and disposes the
		/// refresh delayer and the gate.
		/// </summary>
		public override void Cleanup()
		{
			base.Cleanup();

			//Resetting below collections to refresh model with changed configuration

			FilterSituationsInfo?.Clear();
			_filterSituationPropertyObserver
				.UnregisterHandler(filterSituation => filterSituation.FilterText)
				.UnregisterHandler(filterSituation => filterSituation.SituationCategory)
				.UnregisterHandler(filterSituation => filterSituation.SituationSeverityFrom)
				.UnregisterHandler(filterSituation => filterSituation.SituationSeverityTo)
				.UnregisterHandler(filterSituation => filterSituation.SelectedUser)
				.UnregisterHandler (filterSituation => filterSituation.SelectedRole);

			_siteManagerPropertyObserver?.UnregisterHandler(x => x.SelectedSite);

			_refreshCollectionViewShortDelayer.Dispose();

			_gate.Dispose();
		}
		#endregion

		public RelayCommand EditEventSituationCommand { get; private set; }

		public RelayCommand EditDataSourcesAssociatedSituationCommand { get; private set; }

		#region public properties
		/// <summary>
		/// Holds the readable notification lines for the single SelectedSituation;
		/// UpdateNotificationDetails clears and rebuilds it.
		/// </summary>
		public ObservableCollection<string> NotificationDetails { get; private set; }
		#endregion

		/// <summary>
		/// Called from the constructor so the notification commands and collection are ready before
		/// activation.
		/// </summary>
		private void NotificationConstructor()
		{
			EditEventSituationCommand = new RelayCommand(ExecuteEditEventSituationCommand);
			EditDataSourcesAssociatedSituationCommand = new RelayCommand(ExecuteEditDataSourcesAssociatedSituationCommand);
			NotificationDetails = new ObservableCollection<string>();
		}

		/// <summary>
		/// False for zero or one selected situation and when none of the selected ones notify.
		/// Otherwise the result is true if any of the eight flags differ between them or, when
		/// every selected situation has AckNeeded and PopupBanner, if their snooze lists differ.
		/// </summary>
		public bool HasDifferentEventDetails
		{
			get
			{
				if (!HasMultipleSituations)
				{
					return false;
				}

				if (SelectedSituations.All(s => !s.Notify))
				{
					return false;
				}

				// AND all the selected situations
				bool retVal = SelectedSituations.GroupBy(sit => sit.AckNeeded).Count() <= 1;
				retVal = retVal && SelectedSituations.GroupBy(sit => sit.PopupBanner).Count() <= 1;
				retVal = retVal && SelectedSituations.GroupBy(sit => sit.ExpandBanner).Count() <= 1;
				retVal = retVal && SelectedSituations.GroupBy(sit => sit.AudibleNotify).Count() <= 1;
				retVal = retVal && SelectedSituations.GroupBy(sit => sit.AudibleLoopDelay).Count() <= 1;
				retVal = retVal && SelectedSituations.GroupBy(sit => sit.AudiblePlayCount).Count() <= 1;
				retVal = retVal && SelectedSituations.GroupBy(sit => sit.AutoAck).Count() <= 1;
				retVal = retVal && SelectedSituations.GroupBy(sit => sit.Notify).Count() <= 1;

				// Only compare snooze options when they apply to all selected situations
				if (retVal)
				{
					var matchingIntervals = SelectedSituations.All(sit => sit.AckNeeded && sit.PopupBanner);
					if (matchingIntervals)
					{
						var snoozeLists = new List<List<int>>();

						foreach (var situation in SelectedSituations)
						{
							// An empty snooze list is compared as [0]. For example, A [5,10] and B
							// [5,10] match, while B [] becomes [0] and differs.
							snoozeLists.Add(situation.SnoozeIntervals.Count > 0 ? situation.SnoozeIntervals.ToList() : new List<int> { 0 });
						}

						foreach (var intervalList in snoozeLists)
						{
							retVal = retVal && intervalList.SequenceEqual(snoozeLists.First());
						}
					}
				}
				return !retVal;
			}
		}

		/// <summary>
		/// With zero or one selected situation this returns true. Otherwise the user lists are
		/// compared in order, so [u1,u2] and [u2,u1] count as different; empty lists are compared
		/// as [""] so two empty lists match.
		/// </summary>
		public bool HasDifferentUsers
		{
			get
			{
				var retVal = HasMultipleSituations;

				if (retVal)
				{
					var userLists = new List<IEnumerable<string>>();
					foreach (var situation in SelectedSituations)
					{
						userLists.Add((situation.Users.Any() ? situation.Users : new List<string> { string.Empty }));
					}
					foreach (var userList in userLists)
					{
						retVal = retVal && userList.SequenceEqual(userLists.First());
					}
				}

				return !retVal;
			}
		}

		/// <summary>
		/// Same rules as HasDifferentUsers, applied to each selected situation's Roles list.
		/// </summary>
		public bool HasDifferentRoles
		{
			get
			{
				var retVal = HasMultipleSituations;

				if (retVal)
				{
					var roleLists = new List<IEnumerable<string>>();
					foreach (var situation in SelectedSituations)
					{
						roleLists.Add((situation.Roles.Any() ? situation.Roles : new List<string> { string.Empty }));
					}
					foreach (var roleList in roleLists)
					{
						retVal = retVal && roleList.SequenceEqual(roleLists.First());
					}
				}

				return !retVal;
			}
		}

		public bool IsLoadingDataSources
		{
			get { return _isLoadingDataSources; }
			set { Set(ref _isLoadingDataSources, value); }
		}

		/// <summary>
		/// For a single selection, true when it has a source device id; for several, true when any
		/// selected situation has a non-blank device id; otherwise false.
		/// </summary>
		public bool ShowAssociatedDataSources
		{
			get
			{
				if ((SelectedSituation?.SourceDeviceId == null) || HasMultipleSituations)
				{
					if (SelectedSituations != null && HasMultipleSituations)
					{
						return SelectedSituations.Any(situation => !string.IsNullOrWhiteSpace(situation?.SourceDeviceId));
					}

					return false;
				}

				return true;
			}
		}

		/// <summary>
		/// True for a single device-backed situation with no resources loaded, and for any
		/// selection of more than one.
		/// </summary>
		public bool IsNoDataSourcesAssociated
		{
			get
			{
				return (SelectedSituation?.SourceDeviceId != null && !HasMultipleSituations && !SelectedSituation.Resources.Any()) ||
						(SelectedSituations != null && HasMultipleSituations);
			}
		}

		public bool ShowAssociatedResourcesList
		{
			// The list shows only for a single device-backed situation that already has resources.
			get { return ShowAssociatedDataSources && !HasMultipleSituations && !IsNoDataSourcesAssociated; }
		}

		public bool ShowDataSourcesLabels
		{
			get { return _showDataSourcesLabels; }
			set { Set(ref _showDataSourcesLabels, value); }
		}

		public ObservableCollection<string> UsersToNotify
		{
			get
			{
				if (SelectedSituation?.Notify ?? false)
				{
					if (SelectedSituation.Users?.Any() ?? false)
					{
						// Each user id is mapped to the name of the matching AllUsers entry; an id
						// with no match adds a null entry.
						return new ObservableCollection<string>(SelectedSituation.Users.Select(user => AllUsers.Where(u => u.Id == user).FirstOrDefault()?.Name).ToList());
					}
				}
				// Return empty collection
				return new ObservableCollection<string>();
			}
		}

		public ObservableCollection<string> UserRolesToNotify
		{
			get
			{
				if (SelectedSituation?.Notify ?? false)
				{
					if (SelectedSituation.Roles?.Any() ?? false)
					{
						// Each role id is mapped to the name of the matching AllRoles entry; an id
						// with no match adds a null entry.
						return new ObservableCollection<string>(SelectedSituation.Roles.Select(role => AllRoles.Where(r => r.Id == role).FirstOrDefault()?.Name).ToList());
					}
				}
				// Return empty collection
				return new ObservableCollection<string>();
			}
		}

		private void NotificationOnActivated()
		{
			// A new observer is created on each activation and replaces the previous one.
			_propertyObserver = new PropertyObserver<EventsViewModel>(this)
				.RegisterHandler(vm => vm.SelectedSituation, vm =>
				{
					// The labels are hidden first; UpdateDataSourceDetails sets them again once
					// the data sources have loaded.
					ShowDataSourcesLabels = false;
					UpdateNotificationDetails();
					UpdateDataSourceDetails();
				});

			_propertyObserver.RegisterHandler(vm => vm.SelectedSituations, vm =>
			{
				// With several situations selected, the labels show at once, since no single
				// resource list is loaded.
				if (HasMultipleSituations)
				{
					ShowDataSourcesLabels = true;
				}

				RaiseNotificationSelectedChanged();
				RaiseAssociatedDataSourcesChanged();
			});
		}

		/// <summary>
		/// HasMultipleSituations is raised first because the later flags are built from it.
		/// </summary>
		private void RaiseAssociatedDataSourcesChanged()
		{
			// Raise associated data sources changed
			// Order is important here!
			NotifyPropertyChanged(nameof(HasMultipleSituations));
			NotifyPropertyChanged(nameof(IsNoDataSourcesAssociated));
			NotifyPropertyChanged(nameof(ShowAssociatedDataSources));
			NotifyPropertyChanged(nameof(ShowAssociatedResourcesList));
		}

		/// <summary>
		/// Raises the notification comparison flags and the user and role name lists together, so
		/// the panel redraws them in step.
		/// </summary>
		private void RaiseNotificationSelectedChanged()
		{
			NotifyPropertyChanged(nameof(HasDifferentEventDetails));
			NotifyPropertyChanged(nameof(HasDifferentUsers));
			NotifyPropertyChanged(nameof(UsersToNotify));
			NotifyPropertyChanged(nameof(HasDifferentRoles));
			NotifyPropertyChanged(nameof(UserRolesToNotify));
		}

		private void NotificationOnDeactivated()
		{
			// Only the SelectedSituation handler is removed here.
			_propertyObserver.UnregisterHandler(vm => vm.SelectedSituation);
		}

		/// <summary>
		/// Declared async void, so the try block is the only place its errors are caught, including
		/// those from the awaited user and role refresh.
		/// </summary>
		private async void ExecuteEditEventSituationCommand()
		{
			try
			{
				if (SelectedSituations?.Any() == true)
				{
					// The dialog gets the same AllUsers and AllRoles instances this view model
					// holds.
					var viewModel = new NotificationSettingsViewModel(_serenityClient, _windowMgr, SelectedSituations, _mediaPlayer, ViewModelLocator.Resolve<IModalDialogService>(), AllUsers, AllRoles);
					_modalDialogService.ShowModalDialog<NotificationConfigWindow>(viewModel, null);

					// Only a SAVED response refreshes; the users and roles are fetched again for
					// each selected situation before the flags and the view are raised.
					if (viewModel.Response == SaveResponseType.SAVED)
					{
						UpdateNotificationDetails();
						await UpdateNotificationUsersAndRoles();

						RaiseNotificationSelectedChanged();
						RaiseEventSettingsSelectedChanged();
						RefreshSituationsViews();
					}

					viewModel.Cleanup();
				}
			}
			catch (Exception ex)
			{
				Log.Error("Failed to load the edit Situation details dialog. " + ex?.ToString());
			}
		}

		private void ExecuteEditDataSourcesAssociatedSituationCommand()
		{
			try
			{
				// Any response other than CANCEL counts as a change and reloads the data sources.
				if (SelectedSituations?.Any() == true && _windowMgr.ShowEditDataSourcesAssociationWindow(SelectedSituations) != SaveResponseType.CANCEL)
				{
					UpdateDataSourceDetails();
				}
			}
			catch (Exception ex)
			{
				Log.Error("Failed to load the edit data sources assocated with the Situation dialog. " + ex?.ToString());
			}
		}

		/// <summary>
		/// Fetches each selected situation in turn, puts the fetched model into the event type
		/// manager, and copies its users and roles onto the selected instance.
		/// </summary>
		private async Task UpdateNotificationUsersAndRoles()
		{
			foreach (DrareDorSituationModel serNotification in SelectedSituations)
			{
				var updatedSituation = await _serenityClient.GetSituationAsync(serNotification, true);
				_eventTypeManager.Add(updatedSituation);

				serNotification.Users = updatedSituation.Users.ToList();
				serNotification.Roles = updatedSituation.Roles.ToList();
			}
		}

		/// <summary>
		/// Builds the lines in a fixed order; a situation with Notify off gets a single
		/// no-notification line, and a null selection leaves the collection empty.
		/// </summary>
		private void UpdateNotificationDetails()
		{
			NotificationDetails.Clear();

			if (SelectedSituation == null)
			{
				return;
			}

			if (!SelectedSituation.Notify)
			{
				NotificationDetails.Add(PhoenixStrings.NoNotification);
				return;
			}

			if (SelectedSituation.PopupBanner)
			{
				NotificationDetails.Add(PhoenixStrings.PopUpBanner);
			}

			if (SelectedSituation.AckNeeded)
			{
				NotificationDetails.Add(PhoenixStrings.RequiresAck);
			}

			if (SelectedSituation.AudibleNotify)
			{
				TimeOption timeOption = new TimeOption(0, (uint)SelectedSituation.AudibleLoopDelay);
				NotificationDetails.Add(string.Format(PhoenixStrings.AudibleNotifyDescription, timeOption.TotalSeconds, SelectedSituation.AudiblePlayCount));
			}

			if (SelectedSituation.ExpandBanner)
			{
				NotificationDetails.Add(PhoenixStrings.ExpandBannerLabel);
			}

			// Snooze options are listed only when the situation requires acknowledgement and shows
			// a banner, the same condition that HasDifferentEventDetails uses.
			if ((SelectedSituation.SnoozeIntervals?.Count ?? 0) > 0 &&
				SelectedSituation.AckNeeded && SelectedSituation.PopupBanner)
			{
				var snoozeTimes =
					SelectedSituation.SnoozeIntervals.Select(interval => new TimeOption(0, (uint)interval)).Select(t => t.TotalMinutes);
				string snoozeOptions = string.Join<uint>(", ", snoozeTimes);
				NotificationDetails.Add(PhoenixStrings.SnoozeOptionsLabel + " " + snoozeOptions);
			}

			// A negative AutoAck adds no auto-acknowledge line.
			if (SelectedSituation.AutoAck >= 0)
			{
				TimeOption timeOption = new TimeOption(0U, (uint)SelectedSituation.AutoAck);
				NotificationDetails.Add((PhoenixStrings.NotificationAutoAckAfter + " " + timeOption.FriendlyName));
			}
		}


		/// <summary>
		/// Cancels any earlier data-source fetch, then clears and reloads the resources of the
		/// current SelectedSituation. The page callback reads SelectedSituation when each page
		/// arrives, and the token check keeps pages of an older fetch out.
		/// </summary>
		private async Task UpdateAssociatedDataSources()
		{
			if (_loadDataSourceCancellationRequest != null && !_loadDataSourceCancellationRequest.IsCancellationRequested)
			{
				_loadDataSourceCancellationRequest.Cancel(true);
				_loadDataSourceCancellationRequest.Dispose();
			}

			_loadDataSourceCancellationRequest = new CancellationTokenSource();
			if (SelectedSituation != null)
			{
				var token = _loadDataSourceCancellationRequest.Token;
				SelectedSituation.Resources.Clear();

				await _serenityClient.GetSituationAssociatedDataSourcesAsync(SelectedSituation, token, page =>
				{
					if (token.IsCancellationRequested)
					{
						// a newer request has started, ignore this page
						return;
					}
					SelectedSituation.Resources.AddRange(page);
				});
			}
		}

		/// <summary>
		/// Declared async void; the spinner follows ShowAssociatedDataSources and turns off after
		/// loading. The labels then show for several situations or for a situation with no
		/// resources.
		/// </summary>
		public async void UpdateDataSourceDetails()
		{
			IsLoadingDataSources = ShowAssociatedDataSources;
			if (ShowAssociatedDataSources)
			{
				await UpdateAssociatedDataSources();
				IsLoadingDataSources = false;

				ShowDataSourcesLabels = HasMultipleSituations || IsNoDataSourcesAssociated;
			}

			// Raised on every path, including when no data sources apply, so the panel flags
			// update after any selection change.
			RaiseAssociatedDataSourcesChanged();
		}
	}
}
