/*
 * Drives a window that edits which data sources a schedule records from. Setting SelectedSchedule
 * clones it into CurrentSchedule, the working copy that the save reads. LoadedCommand loads the
 * filter tags and then hands SourceSelectionViewModel the loader and the filter predicate it calls
 * back. Save is enabled only when the all-sources flag or the set of selected source IDs differs
 * from the schedule. Saving edits the schedule, unlinks and links sources, records the outcome in
 * UpdateResult and closes the window. A load that is still running when the save starts is
 * cancelled through the shared token source.
 */
namespace Dranetia.Phoenix.DrareDor.Tabs.VXSites.Schedules
{

    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Timers;
    using System.Windows;
    using System.Windows.Input;

    using GalaSoft.MvvmLight.Command;

    using Dranetia.Phoenix.Common.Commands;
    using Dranetia.Phoenix.Common.Components.TagSelector;
    using Dranetia.Phoenix.Common.Interfaces;
    using Dranetia.Phoenix.Common.Logging;
    using Dranetia.Phoenix.Common.Model;
    using Dranetia.Phoenix.Common.ViewModel;
    using Dranetia.Phoenix.Common.Validation;
    using Dranetia.Phoenix.DrareDor.Collections;
    using Dranetia.Phoenix.DrareDor.Comparers;
    using Dranetia.Phoenix.DrareDor.Components.Dialogs;
    using Dranetia.Phoenix.DrareDor.Services;
    using Dranetia.Phoenix.DrareDor.Services.WindowManager;
    using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
    using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
    using Dranetia.Phoenix.Common.Threading;

    /// <summary>
    /// Defines the edit recording group source window view model.
    /// </summary>
    public class EditRecordingGroupSourceWindowViewModel : CommonViewModelBase
    {
        #region Fields

        private readonly IGlobalWindowManager _windowMgr;

        private readonly ISerenityClientService _serClient;

        /// <summary>
        /// Built in the constructor from the scheduler factory with a 333 ms delay.
        /// </summary>
        private readonly IActionDelayer _refreshCollectionViewShortDelayer;

        private readonly ISchedulerFactory _schedulerFactory;

        /// <summary>
        /// While true, CanExecuteSaveCommand returns false, so a second save cannot start during
        /// the first.
        /// </summary>
        private bool _isUpdateInProgress;

        private bool _isUpdateScheduleInProgress;

        private bool _isloadingDataSources;

        /// <summary>
        /// Token source for the latest source load. Each new load replaces it, and the save cancels
        /// it if a load is still running.
        /// </summary>
        private CancellationTokenSource _loadSourceCancellation;

        private FilterDataSourceViewModel _filterDataSourceViewModel;

        private DrareDorScheduleModel _selectedSchedule;

        private SourceSelectionViewModel _sourceSelectionViewModel;
        #endregion

        #region Properties

        public IAsyncCommand LoadedCommand { get; private set; }

        public ICommand SaveCommand { get; private set; }

        public SourceSelectionViewModel DataSourceSelectionViewModel
        {
            get
            {
                return _sourceSelectionViewModel;
            }

            set
            {
                Set(ref _sourceSelectionViewModel, value);
            }
        }

        public FilterDataSourceViewModel FilterDataSourceInfo
        {
            get
            {
                return _filterDataSourceViewModel;
            }

            set
            {
                _filterDataSourceViewModel = value;
                NotifyPropertyChanged("FilterDataSourceInfo");
            }
        }

        public bool IsUpdateInProgress
        {
            get
            {
                return _isUpdateInProgress;
            }

            set
            { 
                Set(ref _isUpdateInProgress, value);
            }
        }
        public bool IsUpdateScheduleInProgress
        {
            get
            {
                return _isUpdateScheduleInProgress;
            }

            set
            {
                Set(ref _isUpdateScheduleInProgress, value);
            }
        }

        /// <summary>
        /// The new value is cloned only when Set reports a change, so the window edits a copy and
        /// not the caller's instance. Because Clone shares source objects, only the copy's lists
        /// and fields are separate.
        /// </summary>
        public DrareDorScheduleModel SelectedSchedule
        {
            get
            {
                return _selectedSchedule;
            }
            set
            {
                if(Set(ref _selectedSchedule, value)) { CurrentSchedule = SelectedSchedule.Clone() as DrareDorScheduleModel; }
            }
        }

        public DrareDorScheduleModel CurrentSchedule
        {
            get
            {
                return _currentSchedule;
            }
            set
            {
                Set(ref _currentSchedule, value);
            }
        }

        public UpdateScheduleSourceResponseType UpdateResult { get; private set; }
        /// <summary>
        /// Starts as an empty model so CurrentSchedule is not null before a schedule is selected.
        /// </summary>
        internal DrareDorScheduleModel _currentSchedule = new DrareDorScheduleModel();
        #endregion

        #region Constructors and Destructors     

        /// <summary>
        /// Initializes a new instance of the EditRecordingGroupSourceWindowViewModel class.
        /// </summary>
        /// <param name="windowMgr"></param>
        /// <param name="serClient"></param>
        /// <param name="schedulerFactory"></param>
        public EditRecordingGroupSourceWindowViewModel(IGlobalWindowManager windowMgr, ISerenityClientService serClient,ISchedulerFactory schedulerFactory)
        {
            _windowMgr = windowMgr;
            _serClient = serClient;
            _schedulerFactory = schedulerFactory;
            // The filter view model is created here with a null third argument; its tags are
            // loaded later by LoadedCommand.
            _filterDataSourceViewModel = new FilterDataSourceViewModel(serClient , windowMgr, null);
            _sourceSelectionViewModel = new SourceSelectionViewModel(serClient, schedulerFactory);
            _refreshCollectionViewShortDelayer = _schedulerFactory.GetActionDelayer(TimeSpan.FromMilliseconds(333), false, true);
            LoadedCommand = new AsyncDelegateCommand(ExecuteLoadCommand, CanExecuteLoadCommand);
            SaveCommand = new RelayCommand<object>(ExecuteSaveCommand, CanExecuteSaveCommand);
        }

        #endregion

        #region Command Methods

        /// <summary>
        /// Determines whether [can execute initialize command].
        /// </summary>
        /// <returns></returns>
        private bool CanExecuteLoadCommand()
        {

            return true;
        }

        /// <summary>
        /// Executes the initialize command.
        /// </summary>
        private async Task ExecuteLoadCommand()
        {
            // Tags are awaited first, so the selection view model receives the filter only once
            // its tags are in place.
            await FilterDataSourceInfo.LoadTags();
            DataSourceSelectionViewModel.FilterSourceInfo = FilterDataSourceInfo;
            // These delegates are how the selection view model fetches sources and filters its
            // view; until this command runs it has neither.
            DataSourceSelectionViewModel.LoadSourceAction = LoadAvailableDataSources;
            DataSourceSelectionViewModel.FilterSourceViewAction = FilterDataSources;
            DataSourceSelectionViewModel.SourcePropertyType = typeof(int);
        }

        /// <summary>
        /// Determines whether [can execute save command] [the specified window].
        /// </summary>
        /// <param name="winodw">The winodw.</param>
        /// <returns></returns>
        private bool CanExecuteSaveCommand(object winodw)
        {
            // if we are already in the middle of performing an update, don't allow the user to save
            if (IsUpdateInProgress)
                return false;

            //If some changes are made to the list of data sources or option all sources for schedule.
            if((CurrentSchedule?.AllDataSources != SelectedSchedule?.AllDataSources) || 
                (!(CurrentSchedule?.AllDataSources ?? false) && 
                !(CurrentSchedule?.Sources ?? new List<DrareDorDataSourceModel>()).OrderBy(t=>t.DataSourceID).SequenceEqual((DataSourceSelectionViewModel.SelectedSources.OfType<DrareDorDataSourceModel>() ?? new ObservableCollection<DrareDorDataSourceModel>()).OrderBy(t=>t.SourceID), new Comparers.EqualityComparer<DrareDorDataSourceModel>((s1, s2) => string.Equals(s1.DataSourceID, s2.DataSourceID))) ))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Executes the save command.
        /// </summary>
        /// <param name="window"></param>       
        private async void ExecuteSaveCommand(object window)
        {
            try
            {
                // Set before any await, so the save command is disabled for the whole operation;
                // the finally block clears it.
                IsUpdateInProgress = true;
                if (DataSourceSelectionViewModel.IsLoadingSources)
                    _loadSourceCancellation.Cancel();

                // Passes the selected schedule's name, or an empty string when none is selected,
                // together with the edited copy.
                var result = await _serClient.EditSchedule(CurrentSchedule, SelectedSchedule?.Name ?? string.Empty);

                if (result)
                    UpdateResult = UpdateScheduleSourceResponseType.UPDATED;
                else
                    UpdateResult = UpdateScheduleSourceResponseType.FAILED;

                // A null CurrentSchedule is treated as all sources, so linking is skipped then.
                if (!(CurrentSchedule?.AllDataSources ?? true))
                {
                    //Extracting the sources which are to be unlinked
                    List<string> unLinkSources = new List<string>();
                    bool isUnlinkedSuccessfully = true; bool isLinkedSuccessfully = true;
                    // Every schedule source whose ID is missing from the current selection is
                    // queued for unlinking. Example: schedule {A, B} and selection {B, C} give the
                    // unlink list [A].
                    foreach (var source in CurrentSchedule.Sources)
                    {
                        Log.Info("Searching for unlinked data source in available list");
                        bool isExists = DataSourceSelectionViewModel.SelectedSources.Any(item => item.SourceID.Equals(source.DataSourceID));
                        Log.Info("Finished search for unlinked data source in available list");
                        if (!isExists)
                            unLinkSources.Add(source?.DataSourceID);
                    }

                    if (unLinkSources.Count > 0)
                        isUnlinkedSuccessfully = await _serClient.UnLinkScheduleDataSources(CurrentSchedule?.Name, CurrentSchedule.Id, unLinkSources);

                    //Extracting the sources which are to be linked
                    Log.Info("Searching for linked data source in available list");
                    // The whole selection is linked, not only the added items; in the example
                    // above, the link list is [B, C].
                    var linkSources = DataSourceSelectionViewModel.SelectedSources.Select(source => source?.SourceID ?? string.Empty).ToList();
                    Log.Info("Finished search for unlinked data source in available list");
                    if (DataSourceSelectionViewModel.SelectedSources.Count > 0)
                        isLinkedSuccessfully = await _serClient.LinkScheduleDataSources(CurrentSchedule?.Name,CurrentSchedule.Id , linkSources);

                    // The save counts as UPDATED only if the edit and both calls succeed. A
                    // skipped call counts as success.
                    UpdateResult = result && isLinkedSuccessfully && isUnlinkedSuccessfully ? UpdateScheduleSourceResponseType.UPDATED : UpdateScheduleSourceResponseType.FAILED;
                }


                // The window closes only when no exception was thrown; on failure it stays open
                // and UpdateResult is FAILED.
                if (window is ICloseable win)
                {
                    win.Close();
                }
            }
            catch (Exception ex)
            {
                Log.Error("Failed to update the sources of the schedule", ex);
                UpdateResult = UpdateScheduleSourceResponseType.FAILED;
            }
            finally
            {
                IsUpdateInProgress = false;
            }
        }

        /// <summary>
        /// Filter predicate for the source view. An item passes when it matches the selected type,
        /// where Unknown means any type, and either the filter text is blank or the source matches
        /// that text. Items that are not DrareDorDataSourceModel never pass.
        /// </summary>
        public bool FilterDataSources(SelectionItem<ISourceTag> dataSource)
        {

            // check the name and the type will work for any tyep of data source
            DrareDorDataSourceModel tempSource = dataSource.Element as DrareDorDataSourceModel;
            bool result = false;
            string filterName = FilterDataSourceInfo.FilterText;
            if (tempSource != null)
            {
                    // Example: with type Unknown and filter text made only of spaces, every
                    // DrareDorDataSourceModel passes; with type set and text given, both must
                    // match.
                    result =
                    (FilterDataSourceInfo.SelectedDataSourceType == DataSourceType.Unknown ||
                        tempSource.Type == FilterDataSourceInfo.SelectedDataSourceType) &&
                    (string.IsNullOrWhiteSpace(filterName) ||
                        string.IsNullOrEmpty(FilterDataSourceInfo.FilterText.Trim()) ||
                        tempSource.IsFilterByText(filterName));
            }

            return result;
        }

        /// <summary>
        /// Returns a new collection of selection items, with each item marked selected when its
        /// DataSourceID matches the SourceID of an item already selected. On any error, the items
        /// gathered so far are returned.
        /// </summary>
        public async Task<ObservableCollection<SelectionItem<ISourceTag>>> LoadAvailableDataSources(bool isTagFilterLoading, IList<TagModel> selectedTags = null)
        {
            var availableReportSources = new ObservableCollection<SelectionItem<ISourceTag>>();
            try
            {
                // A running load is cancelled and its token source disposed before a new one is
                // made, so only the latest load keeps its token live.
                if (_loadSourceCancellation != null && !_loadSourceCancellation.IsCancellationRequested)
                {
                    _loadSourceCancellation.Cancel(true);
                    _loadSourceCancellation.Dispose();
                }

                _loadSourceCancellation = new CancellationTokenSource();
                _isloadingDataSources = true;
                // Shown as loading until the finally block, which the save command also checks
                // before it cancels.
                DataSourceSelectionViewModel.IsLoadingSources = _isloadingDataSources;
                // With paging, the callback adds each page to the result as it arrives.
                var availableSources = await _serClient.GetDataSources(_loadSourceCancellation.Token, selectedTags, dataSources =>
                {
                    // Get sources in pages if server support paging search
                    foreach (var dataSource in dataSources)
                    {
                        availableReportSources.Add(new SelectionItem<ISourceTag>(dataSource) { IsSelected = DataSourceSelectionViewModel.SelectedSources?.Any(source => source.SourceID.Equals(dataSource.DataSourceID)) ?? false });
                    }
                }, true, true, DataSourceType.Unknown);


                // If paging is not supported server side, then client receives all sources
                if (!_serClient.IsPagingEnabled)
                {
                    foreach (var dataSource in availableSources)
                    {
                        availableReportSources.Add(new SelectionItem<ISourceTag>(dataSource) { IsSelected = DataSourceSelectionViewModel.SelectedSources?.Any(source => source.SourceID.Equals(dataSource.DataSourceID)) ?? false });
                    }
                }


            }
            catch (Exception ex)
            {
                // Errors, including a cancelled load, are only logged at debug level and not
                // rethrown.
                Log.DebugException("Error occurred while getting data sources", ex);
            }
            finally
            {
                _isloadingDataSources = false;
                DataSourceSelectionViewModel.IsLoadingSources = _isloadingDataSources;
            }

            return availableReportSources;
        }

        #endregion
    }
}
