using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using Dranetia.Phoenix.Common.Analytics;
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.Common.Components.TagSelector;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Paging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Services.ModalDialog;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Collections;
using Dranetia.Phoenix.DrareDor.Components.Dialogs;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.AnalyticEngine.Filter;
using Dranetia.Serenity.Enums;
using Dranetia.Phoenix.Common.Threading;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.AnalyticEngine
{
    /// <summary>
    /// View model for the window that assigns cameras to one analytic server (Device). It keeps the
    /// server's current sessions, the sessions of every server, and the operator's selection, and
    /// turns the difference between them into add and delete calls.
    /// </summary>
    public class AnalyticSessionsEditorWindowViewModel : CommonViewModelBase
    {
        #region Private members

        private readonly ISerenityClientService _serenityClient;
        private readonly ISchedulerFactory _schedulerFactory;
        private readonly IGlobalWindowManager _globalWindowManager;
        private readonly IModalDialogService _modalDialogService;
        /// <summary>
        /// Maps DataSourceId to this device's session, so a selected source can be checked for an
        /// existing session without scanning the list.
        /// </summary>
        private readonly Dictionary<string, IAnalyticSession> _analyticSessionQuickLookup = new Dictionary<string, IAnalyticSession>();
        /// <summary>
        /// Holds only the sessions of Device, while _allAnalyticSessions holds the sessions of
        /// every server and is used to tell whether a camera is taken elsewhere.
        /// </summary>
        private readonly IList<IAnalyticSession> _analyticSessions = new List<IAnalyticSession>();
        private readonly IList<IAnalyticSession> _allAnalyticSessions = new List<IAnalyticSession>();
        private readonly IList<DrareDorDataSourceModel> _sessionDataSources = new List<DrareDorDataSourceModel>();
        private AnalyticSessionDataSourceSelectionViewModel _analyticSessionDataSourceSelectionViewModel;
        private readonly FilterSourcesViewModel _filterSourcesViewModel;
        private CancellationTokenSource _loadSourceCancellation;
        private DrareDorDeviceModel _device;
        private bool _isUpdateInProgress;
        private bool _isLoadingDataSources = true;
        private bool _isLoadingControl = true;

        #endregion

        /// <summary>
        /// Provides a list of camera names which are new to the analytic server
        /// </summary>
        public SynchronizedObservableCollection<string> AddCameraNameList { get; } = new SynchronizedObservableCollection<string>();

        /// <summary>
        /// Provides a list of camera names which are no longer assigned to the analytic server
        /// </summary>
        public SynchronizedObservableCollection<string> RemoveCameraNameList { get; } = new SynchronizedObservableCollection<string>();

        /// <summary>
        /// Provides a list of new analytic sessions that failed to be
        /// assigned to the server
        /// </summary>
        public SynchronizedObservableCollection<string> AddCameraNameFailedList { get; } = new SynchronizedObservableCollection<string>();

        /// <summary>
        /// Provides a list of removed analytic sessions that failed to
        /// be unassigned from the server
        /// </summary>
        public SynchronizedObservableCollection<string> RemoveCameraNameFailedList { get; } = new SynchronizedObservableCollection<string>();

        /// <summary>
        /// Initializes a new instance of the <see cref="AnalyticSessionsEditorWindowViewModel" /> class.
        /// </summary>
        /// <param name="windowMgr">The window manager.</param>
        public AnalyticSessionsEditorWindowViewModel(
            IGlobalWindowManager windowMgr,
            ISerenityClientService serenityClient,
            ISchedulerFactory schedulerFactory,
            DrareDorDeviceModel device,
            IModalDialogService modalDialogService)
        {
            _globalWindowManager = windowMgr;
            _serenityClient = serenityClient;
            _schedulerFactory = schedulerFactory;
            _modalDialogService = modalDialogService;
            _device = device;

            _filterSourcesViewModel = new FilterSourcesViewModel(windowMgr, serenityClient); 
            FilterDataSourceInfo.SourceType = typeof(AnalyticsDataSourceFilterType);
            // Opens with the UNASSIGNED filter, so by default the list shows only cameras that no
            // other server already analyses.
            FilterDataSourceInfo.SelectedSourceType = AnalyticsDataSourceFilterType.UNASSIGNED;

            LoadedCommand = new RelayCommand(ExecuteLoadCommand);
            // CanExecuteSaveCommand depends on the loading flags and the selection, so each flag
            // setter below raises CanExecuteChanged to let the Save button update.
            SaveCommand = new RelayCommand<object>(ExecuteSaveCommand, CanExecuteSaveCommand);

            CreateAnalyticSessionDataSourceSelectionViewModel();
        }

        /// <summary>
        /// Gets or sets the dialog result when the window closes.
        /// </summary>
        public bool? DialogResult { get; set; }

        /// <summary>
        /// Returns if the page is in a loading state
        /// </summary>
        public bool IsLoadingControl
        {
            get => _isLoadingControl;
            set
            {
                // Set returns true only when the value actually changes, so CanExecuteChanged is
                // not raised for repeated assignments of the same value.
                if (Set(ref _isLoadingControl, value))
                {
                    SaveCommand?.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// Returns if the Analytic Server update is in progress 
        /// </summary>
        public bool IsUpdateInProgress
        {
            get => _isUpdateInProgress;
            set
            {
                if (Set(ref _isUpdateInProgress, value))
                {
                    SaveCommand?.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// Returns if camera source data is current being loaded
        /// </summary>
        public bool IsLoadingDataSources
        {
            get => _isLoadingDataSources;
            set
            {
                if (Set(ref _isLoadingDataSources, value))
                {
                    SaveCommand?.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// Handles filtering information for camera data source info
        /// </summary>
        public FilterSourcesViewModel FilterDataSourceInfo => _filterSourcesViewModel;

        /// <summary>
        /// Handles available video source data
        /// </summary>
        public AnalyticSessionDataSourceSelectionViewModel AnalyticSessionDataSourceSelectionViewModel
        {
            get => _analyticSessionDataSourceSelectionViewModel;
            set
            {
                if (Set(ref _analyticSessionDataSourceSelectionViewModel, value))
                {
                    SaveCommand?.RaiseCanExecuteChanged();
                }
            }
        }

        public DrareDorDeviceModel Device
        {
            get => _device;
            set => Set(ref _device, value);
        }

        /// <summary>
        /// Gets the Loaded command.
        /// </summary>
        public ICommand LoadedCommand { get; private set; }

        /// <summary>
        /// Gets the Save Command
        /// </summary>
        public ICommand SaveCommand { get; private set; }

        /// <summary>
        /// Executes when the window is loaded and marks the control as no longer loading.
        /// </summary>
        private void ExecuteLoadCommand()
        {
            // Save stays disabled until the window's Loaded event has run.
            IsLoadingControl = false;
        }

        private async Task LoadAnalyticSessionData()
        {
            try
            {
                // Clear out any previous data sources
                _analyticSessions.Clear();
                _allAnalyticSessions.Clear();
                _sessionDataSources.Clear();
                _analyticSessionQuickLookup.Clear();

                // Load the list of analytic sessions for this device
                if (Device != null)
                {
                    // The session list is fetched for this device only; sessions of other servers
                    // come from the second call below.
                    var analyticsSessions = await _serenityClient.GetAnalyticSessionsAsync(Device.ID);
                    if (analyticsSessions.Count > 0)
                    {
                        _analyticSessions.AddRange(analyticsSessions);
                        _analyticSessionQuickLookup.AddRange(_analyticSessions.Select(session => new KeyValuePair<string, IAnalyticSession>(session.DataSourceId, session)));
                    }
                }

                // Fetch all analytic sessions so that available data sources can determine if a session exists
                var allAnalyticSessions = await _serenityClient.GetAnalyticSessionsAsync();
                if (allAnalyticSessions.Count > 0)
                {
                    _allAnalyticSessions.AddRange(allAnalyticSessions);
                }

                // Now load all the assigned data source names
                var assignedSources = await GetSessionDataSources(_analyticSessions);

                // Populate the assigned video sources control with assigned data sources
                if (assignedSources.Count > 0)
                {
                    foreach (var source in assignedSources)
                    {
                        // A camera already assigned here is still marked unavailable when another
                        // server also holds a session for it.
                        source.IsSourceAvailable = IsNotAssignedToAnotherServer(source.ID);
                    }

                    _sessionDataSources.AddRange(assignedSources);
                }
            }
            catch (Exception e)
            {
                // A failure here is only logged and this device's session list is emptied, so no
                // session is deleted; the other lists can stay partly filled and the rest of the
                // load goes on with whatever was read.
                Log.Error("Failed to load analytic session data", e);
                _analyticSessions.Clear();
            }
        }

        private void CreateAnalyticSessionDataSourceSelectionViewModel()
        {
            AnalyticSessionDataSourceSelectionViewModel = new AnalyticSessionDataSourceSelectionViewModel(_serenityClient, _schedulerFactory)
            {
                LoadSourceAction = LoadAvailableDataSources,
                FilterSourceInfo = FilterDataSourceInfo,
                FilterSourceViewAction = FilterDataSources,
                AvailableSourcesHeader = PhoenixStrings.AddRemoveCamerasFromAnalyticsServerTitle,
                SelectedSourcesHeader = PhoenixStrings.AssignedCamerasLabel
            };
        }

        private bool CanExecuteSaveCommand(object window)
        {
            // Save is enabled only when nothing is loading or saving and the selection differs
            // from the server's current sessions.
            return (!IsLoadingControl &&
                    !IsLoadingDataSources &&
                    !IsUpdateInProgress &&
                    SelectedSourcesChanged());
        }

        private async void ExecuteSaveCommand(object window)
        {
            try
            {
                IsUpdateInProgress = true;

                // Cancel any outstanding loads
                if (AnalyticSessionDataSourceSelectionViewModel.IsLoadingSources)
                {
                    // A source load still running is cancelled before the prompt, so late pages
                    // cannot change the selection while it is being confirmed and applied.
                    _loadSourceCancellation.Cancel();
                }

                if (PromptForSaveConfirmation())
                {
                    // Add any new sessions
                    await AddAnalyticSessions();

                    // Now delete any sessions that have been removed
                    await RemoveAnalyticSessions();

                    // close the window
                    var closable = window as ICloseable;
                    if (closable != null)
                    {
                        // The window closes with a true result only after the operator confirmed
                        // and both passes have run, and only when the passed object is ICloseable.
                        DialogResult = true;
                        closable.Close();
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error("Failed to update the analytics server", e);
            }
            finally
            {
                // Runs on success, on cancel and on exception, so Save can be used again.
                IsUpdateInProgress = false;
            }
        }

        private bool FilterByNameAndNumber(DrareDorDataSourceModel source, string filterText)
        {
            // The filter is trimmed and then matched as a case-insensitive substring of the name
            // or of the number as text. For example, " 12 " becomes "12", which matches the number
            // 3120 and the name "Lobby 12".
            var filter = filterText.Trim();

            var matchesName = source.Name.IndexOf(filter, StringComparison.CurrentCultureIgnoreCase) >= 0;
            var matchesNumber = Convert.ToString(source.Number).IndexOf(filter, StringComparison.CurrentCultureIgnoreCase) >= 0;

            return matchesName || matchesNumber;
        }

        public bool FilterDataSources(SelectionItem<ISourceTag> dataSource)
        {
            // Only the analytics filter type is handled, and any other filter type hides every
            // item.
            if (FilterDataSourceInfo.SourceType != typeof(AnalyticsDataSourceFilterType))
            {
                return false;
            }

            var source = dataSource?.Element as DrareDorDataSourceModel;
            if (source == null || Device == null)
            {
                return false;
            }

            var filterText = FilterDataSourceInfo.FilterOrHintText;
            // When no filter type is selected, the filter behaves as ALL.
            var sourceType = FilterDataSourceInfo.SelectedSourceType ?? AnalyticsDataSourceFilterType.ALL;

            var matchingType = false;
            if (AnalyticsDataSourceFilterType.UNASSIGNED == (AnalyticsDataSourceFilterType)sourceType)
            {
                matchingType = IsNotAssignedToAnotherServer(source.ID);
            }

            // An item passes when the type test passes (type matched, type filter off, or ALL) and
            // the text is blank or matches the name or number.
            return (
                (matchingType || !FilterDataSourceInfo.SourceTypeFilterOn || (AnalyticsDataSourceFilterType)sourceType == AnalyticsDataSourceFilterType.ALL) &&
                (string.IsNullOrWhiteSpace(filterText) || 
                string.IsNullOrEmpty(FilterDataSourceInfo.FilterOrHintText.Trim()) || 
                FilterByNameAndNumber(source, filterText)));
        }

        private bool IsNotAssignedToAnotherServer(string dataSourceId)
        {
            // A source counts as taken only when a session on a different device refers to it, and
            // sessions of this Device never make it unavailable. For example, if device D2 has a
            // session for source S, then S is not available while editing D1.
            return !_allAnalyticSessions.Any(session => !string.Equals(session.DeviceId, Device.ID) && string.Equals(session.DataSourceId, dataSourceId));
        }

        private bool SelectedSourcesChanged()
        {
            // With no selection view model or selected list, the selection is treated as
            // unchanged, which keeps Save disabled.
            if (_analyticSessions == null || AnalyticSessionDataSourceSelectionViewModel?.SelectedSources == null)
            {
                return false;
            }

            // Compare the length of the two lists  
            if (_analyticSessions.Count != AnalyticSessionDataSourceSelectionViewModel.SelectedSources.Count)
            {
                return true;
            }

            // Create a sorted list of sources so that we can compare them in order
            var index = 0;
            // Both sides are sorted by ID and compared pair by pair. For example, sessions {A,B}
            // and selection {B,C} have equal counts, but the first pair A and B already differ.
            // Items that are not DrareDorDataSourceModel are dropped by OfType, so the list
            // can run short, and the index check then reports a change.
            var sourcesList = AnalyticSessionDataSourceSelectionViewModel.SelectedSources.OfType<DrareDorDataSourceModel>().OrderBy(t => t.SourceID).ToList();
            foreach (var session in _analyticSessions.OrderBy(session => session.DataSourceId))
            {
                if (index < sourcesList.Count)
                {
                    // Compare the data source IDs
                    if (string.Equals(session.DataSourceId, sourcesList[index++].SourceID))
                    {
                        continue;
                    }
                }

                // No need to check further, a mismatch has been found and the contents have changed
                return true;
            }

            return false;
        }

        /// <summary>
        /// Fills the add and remove name lists the confirmation window binds to. Returns true when
        /// there is nothing to confirm or the operator accepts, and false when the operator
        /// declines or an exception occurs.
        /// </summary>
        private bool PromptForSaveConfirmation()
        {
            try
            {
                AddCameraNameList.Clear();
                RemoveCameraNameList.Clear();

                // Quick lookup to compare selected sources with current analytic sessions
                var selectedSourcesQuickLookup = CreateSelectedSourcesQuickLookup(AnalyticSessionDataSourceSelectionViewModel.SelectedSources);

                // Calculate the names of the cameras being added to the server
                if (AnalyticSessionDataSourceSelectionViewModel.SelectedSources?.Count > 0)
                {
                    foreach (var source in AnalyticSessionDataSourceSelectionViewModel.SelectedSources)
                    {
                        // A selection counts as new only when it has an ID and this server has no
                        // session for it yet, and already assigned cameras are skipped.
                        if (source.SourceID.HasValue() && !(_analyticSessionQuickLookup.ContainsKey(source.SourceID)))
                        {
                            // The display name falls back to the ID and then to an empty string,
                            // so a nameless entry still shows a line.
                            AddCameraNameList.Add(source.SourceNameWithProperty ?? source.SourceID ?? "");
                        }
                    }
                }

                // Determine if there are any data sources that have been removed and add them to the removed list
                foreach (var session in _analyticSessions)
                {
                    // Each current session whose source is no longer selected will be deleted.
                    if (!selectedSourcesQuickLookup.Contains(session.DataSourceId))
                    {
                        RemoveCameraNameList.Add(session.DataSourceDisplayNameWithNumber ?? session.DataSourceId ?? "");
                    }
                }

                // Display the confirmation window if any changes have been added
                if (AddCameraNameList.Count > 0 || RemoveCameraNameList.Count > 0)
                {
                    // The window uses this view model as DataContext, so it shows
                    // AddCameraNameList and RemoveCameraNameList directly.
                    var confirmWindow = new AddRemoveSessionsConfirmationWindow
                    {
                        Topmost = true,
                        DataContext = this
                    };

                    var result = _modalDialogService.ShowModalDialog(confirmWindow);
                    if (result == true)
                    {
                        return true;
                    }
                }
                else
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                Log.DebugException(e);
            };

            return false;
        }

        private async Task<bool> AddAnalyticSessions()
        {
            AddCameraNameFailedList.Clear();

            // Create analytic sessions for each selected data source
            if (AnalyticSessionDataSourceSelectionViewModel.SelectedSources?.Count > 0)
            {
                foreach (var source in AnalyticSessionDataSourceSelectionViewModel.SelectedSources)
                {
                    // Uses the same test as the confirmation step, so the cameras added are the
                    // ones the operator was shown.
                    if (source.SourceID.HasValue() && !(_analyticSessionQuickLookup.ContainsKey(source.SourceID)))
                    {
                        var analyticSessionModel = new AnalyticSessionModel
                        {
                            DeviceId = Device.ID,
                            DataSourceId = source.SourceID
                        };
    
                        var addSessionResult = await _serenityClient.AddAnalyticSession(analyticSessionModel);
                        // Each failure is recorded and the loop goes on, so one rejected camera
                        // does not stop the remaining additions.
                        if (addSessionResult != AddAnalyticSessionResponseType.ADDED)
                        {
                            AddCameraNameFailedList.Add(source.SourceNameWithProperty ?? source.SourceID);
                        }
                    }
                }
            }

            // Display failure list if any
            if (AddCameraNameFailedList.Count > 0)
            {
                ShowAddSessionsFailedWindow();
                return false;
            }

            return true;
        }

        private async Task<bool> RemoveAnalyticSessions()
        {
            RemoveCameraNameFailedList.Clear();

            // Quick lookup to compare selected sources with current analytic sessions
            var selectedSourceLookup = CreateSelectedSourcesQuickLookup(AnalyticSessionDataSourceSelectionViewModel.SelectedSources);

            // Determine if there are any data sources that have been removed and delete them
            foreach (var session in _analyticSessions)
            {
                if (!selectedSourceLookup.Contains(session.DataSourceId))
                {
                    // Deletes by the session's own Id together with its DeviceId.
                    var removeSessionResult = await _serenityClient.DeleteAnalyticSession(session.Id, session.DeviceId);
                    if (removeSessionResult != DeleteAnalyticSessionResponseType.DELETED)
                    {
                        RemoveCameraNameFailedList.Add(session.DataSourceDisplayNameWithNumber ?? session.DataSourceId);
                    }
                }
            }

            // Display failure list if any
            if (RemoveCameraNameFailedList.Count > 0)
            {
                ShowRemoveSessionsFailedWindow();
                return false;
            }

            return true;
        }

        private void ShowAddSessionsFailedWindow()
        {
            try
            {
                var addSessionsFailedWindow = new AddSessionsFailedWindow
                {
                    Topmost = true,
                    DataContext = this
                };

                _modalDialogService.ShowModalDialog(addSessionsFailedWindow);
            }
            catch (Exception e)
            {
                Log.DebugException(e);
            };
        }

        private void ShowRemoveSessionsFailedWindow()
        {
            try
            {
                var removeSessionsFailedWindow = new RemoveSessionsFailedWindow
                {
                    Topmost = true,
                    DataContext = this
                };

                _modalDialogService.ShowModalDialog(removeSessionsFailedWindow);
            }
            catch (Exception e)
            {
                Log.DebugException(e);
            };
        }

        /// <summary>
        /// Loads the data sources referenced by the given analytic sessions
        /// </summary>
        public async Task<IList<DrareDorDataSourceModel>> GetSessionDataSources(IList<IAnalyticSession> analyticSessions)
        {
            // A null list yields an empty result, and a session whose data source comes back null
            // is skipped, so the result can be shorter than the session list.
            IList<DrareDorDataSourceModel> dataSources = new List<DrareDorDataSourceModel>();
            if (analyticSessions == null)
            {
                return dataSources;
            }

            foreach (var session in analyticSessions)
            {
                var dataSource = await _serenityClient.GetDataSource(session.DataSourceId);
                if (dataSource != null)
                {
                    dataSources.Add(dataSource);
                }
            }

            return dataSources;
        }

        /// <summary>
        /// Loads available video sources. 
        /// </summary>
        public async Task<ObservableCollection<SelectionItem<ISourceTag>>> LoadAvailableDataSources(bool refreshSelection, IList<ITagModel> selectedTags = null)
        {
            var availableDataSources = new ObservableCollection<SelectionItem<ISourceTag>>();

            try
            {
                IsLoadingDataSources = true;
                // Both flags are set, so Save and the selection control show the load as busy.
                AnalyticSessionDataSourceSelectionViewModel.IsLoadingSources = true;

                // If refreshing is specified then repopulate the available List with assigned data sources
                if (refreshSelection)
                {
                    // Initialize all the assigned analytic session lookup tables
                    await LoadAnalyticSessionData();

                    // Refresh the list of filter sources 
                    await FilterDataSourceInfo.LoadFilterInfo();

                    // Populate the assigned video sources control
                    AnalyticSessionDataSourceSelectionViewModel.SelectedSources.Clear();
                    // The selection is reset to the server's assigned cameras, discarding unsaved
                    // picks. It is filled before the available list is built, so IsSelected below
                    // reflects it.
                    AnalyticSessionDataSourceSelectionViewModel.SelectedSources.AddRange(_sessionDataSources);
                }

                // Cancel and dispose of any previous load that has not been cancelled yet
                if (_loadSourceCancellation != null && !_loadSourceCancellation.IsCancellationRequested)
                {
                    _loadSourceCancellation.Cancel(true);
                    _loadSourceCancellation.Dispose();
                }

                // Cancellation may be requested so create a new token for the next call
                _loadSourceCancellation = new CancellationTokenSource();

                // Request the list of available data sources from Serenity
                var sources = await _serenityClient.GetDataSources(_loadSourceCancellation.Token, selectedTags, (page) =>
                {
                    // With paging, items are added page by page as they arrive, which lets the
                    // list fill in before the whole fetch ends.
                    AddToAvailableDataSources(page, availableDataSources);
                });

                // Only add the data sources if paging is disabled, otherwise it was already added 
                // as the pages were received.
                if (!_serenityClient.IsPagingEnabled)
                {
                    AddToAvailableDataSources(sources, availableDataSources);
                }
            }
            catch (Exception e)
            {
                Log.DebugException("Error occurred while getting data sources", e);
            }
            finally
            {
                // Reset even after an error or cancellation, so Save and the selection control do
                // not stay in the loading state.
                IsLoadingDataSources = false;
                AnalyticSessionDataSourceSelectionViewModel.IsLoadingSources = false;
            }

            return availableDataSources;
        }

        private HashSet<string> CreateSelectedSourcesQuickLookup(BatchedObservableCollection<ISourceTag> selectedSources)
        {
            var quickLookup = new HashSet<string>();
            if (selectedSources == null)
            {
                return quickLookup;
            }

            // Iterate over the selected sources and create a quick lookup table for all the currently selected sources
            quickLookup.AddRange(selectedSources.Select(sourceTag => sourceTag.SourceID));
            return quickLookup;
        }

        private void AddToAvailableDataSources(IList<DrareDorDataSourceModel> dataSources, ObservableCollection<SelectionItem<ISourceTag>> availableDataSources)
        {
            if (dataSources == null || availableDataSources == null)
            {
                return;
            }

            // See which ones are currently assigned
            var selectedSourcesQuickLookup = CreateSelectedSourcesQuickLookup(AnalyticSessionDataSourceSelectionViewModel.SelectedSources);

            foreach (var dataSource in dataSources)
            {
                // Filter out immersive devices
                if (!dataSource.IsImmersive)
                {
                    var element = new SelectionItem<ISourceTag>(dataSource);
                    // The available item is checked when it is already in the selection.
                    element.IsSelected = selectedSourcesQuickLookup.Contains(dataSource.DataSourceID);

                    // The data source is available if no other server has a session for this source
                    element.Element.IsSourceAvailable = IsNotAssignedToAnotherServer(dataSource.ID);

                    availableDataSources.Add(element);
                }
            }
        }
    }
}
