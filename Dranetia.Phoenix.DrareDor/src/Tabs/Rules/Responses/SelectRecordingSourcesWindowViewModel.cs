/*
 * Backs a dialog that picks recording sources for a rule response, either by tags, by explicit
 * data sources, or both. Initialize loads filter info and tags, keeps only bulk-export data
 * sources, and preselects the tags and sources passed in. It also stores sorted copies of those
 * inputs as the baseline for change detection. LoadAvailableDataSources is handed to
 * DataSourceSelectionViewModel, which calls it to fill the available list, either from the service
 * by tag or from the local list. The Select command is enabled only after Initialize has run and
 * the current choice differs from the baseline; it writes the choice into AddResult, which
 * otherwise stays CANCEL.
 */
using GalaSoft.MvvmLight.CommandWpf;
using Dranetia.Phoenix.Common.Components.TagSelector;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Paging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Collections;
using Dranetia.Phoenix.DrareDor.Components.Dialogs;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.Filter;
using Dranetia.Phoenix.DrareDor.Tabs.Recording.Schedules.Filter;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DataSourceType = Dranetia.Phoenix.Common.Model.DataSourceType;
using StringExtensions = Dranetia.Phoenix.Common.Extensions.StringExtensions;

namespace Dranetia.Phoenix.DrareDor.Tabs.Rules.Responses
{
    public class SelectRecordingSourcesWindowViewModel : CommonViewModelBase
    {
        /// <summary>
        /// Replaced on every load; a still-active previous source is cancelled and disposed first,
        /// and ExecuteSelectCommand cancels it if a load is running.
        /// </summary>
        private CancellationTokenSource _loadSourceCancellation;
        private IList<DrareDorDataSourceModel> _allDataSources;
        private IList<CollapsedTagsModel> _availableTags;
        private readonly ISerenityClientService _serClient;
        /// <summary>
        /// Mirrored into DataSourceSelectionViewModel.IsLoadingSources at the start and end of each
        /// load.
        /// </summary>
        private bool _isloadingDataSources;
        private bool _isUpdateInProgress;

        public SelectRecordingSourcesWindowViewModel(IGlobalWindowManager windowManager, 
            ISchedulerFactory schedulerFactory,ISerenityClientService serenityClient)
        {
            _serClient = serenityClient;
            SelectCommand = new RelayCommand<ICloseable>(ExecuteSelectCommand, CanExecuteSelectCommand);
            FilterSourcesViewModel = new FilterSourcesViewModel(windowManager, serenityClient);
            DataSourceSelectionViewModel = new DataSourceSelectionViewModel(serenityClient, schedulerFactory);
            // The selection view model calls back into this class to get its available list, so
            // filtering by tag goes through LoadAvailableDataSources.
            DataSourceSelectionViewModel.LoadSourceAction = LoadAvailableDataSources;
            // Empty placeholder until Initialize swaps in a collection holding the preselected
            // sources.
            DataSourceSelectionViewModel.SelectedSources = new BatchedObservableCollection<ISourceTag>(new List<DrareDorDataSourceModel>());
           
            // Starts as CANCEL so that closing the window without a successful Select reports a
            // cancel.
            AddResult = new SelectRecordingSourcesResponseModel
            {
                SelectRecordingSourcesResponseType = SelectRecordingSourcesResponseType.CANCEL
            };
        }

        #region Properties

        public System.Windows.Input.ICommand SelectCommand { get; }
        public IList<CollapsedTagsModel> AvailableTags
        {
            get => _availableTags;
            private set => Set(ref _availableTags, value);
        }
        /// <summary>
        /// Sorted copy of the initial tag names; RecordingSourcesChanged compares against it.
        /// </summary>
        private IList<string> InitialSelectedTags { get; set; }
        /// <summary>
        /// Sorted copy of the initial data source IDs, used the same way as InitialSelectedTags.
        /// </summary>
        private IList<string> InitialSelectedDataSourceIds { get; set; }

        public ObservableCollection<ITagModel> SelectedTags { get; } = new ObservableCollection<ITagModel>();

        public FilterSourcesViewModel FilterSourcesViewModel { get; }

        public bool IsTaggedSources
        {
            get => _isTaggedSources;
            set => Set(ref _isTaggedSources, value);
        }
        public bool IsSelectedSources
        {
            get => _isSelectedSources;
            set => Set(ref _isSelectedSources, value);
        }

        public DataSourceSelectionViewModel DataSourceSelectionViewModel { get; }
        public IList<DrareDorDataSourceModel> AllDataSources
        {
            get => _allDataSources;
            set => Set(ref _allDataSources, value);
        }

        public bool IsUpdateInProgress
        {
            get => _isUpdateInProgress;
            set => Set(ref _isUpdateInProgress, value);
        }
        /// <summary>
        /// Reads through to DataSourceSelectionViewModel on each access, so it follows the
        /// collection Initialize assigns there.
        /// </summary>
        public ObservableCollection<ISourceTag> SelectedSources => DataSourceSelectionViewModel.SelectedSources;
        public SelectRecordingSourcesResponseModel AddResult { get; private set; }
        private bool _isSelectedSources;
        private bool _isTaggedSources;

        #endregion

        /// <summary>
        /// Both lists must be non-null, because they are sorted before any null check. The filter
        /// info must finish loading before AvailableTags is copied from it.
        /// </summary>
        public async Task Initialize(Task<IList<DrareDorDataSourceModel>> dataSourcesTask, 
            IList<string> selectedTags, IList<string> selectedDataSourceIds)
        {
            FilterSourcesViewModel.SourceType = typeof(DataSourceType);
            await FilterSourcesViewModel.LoadFilterInfo();
            FilterSourcesViewModel.EnableTypeFiltering = false;
            DataSourceSelectionViewModel.FilterSourceInfo = FilterSourcesViewModel;
            DataSourceSelectionViewModel.FilterSourceViewAction = FilterDataSource;
            DataSourceSelectionViewModel.AvailableSourcesHeader = PhoenixStrings.SelectRemoveRecordingSourcesLabel;
            DataSourceSelectionViewModel.SelectedSourcesHeader = PhoenixStrings.SelectedRecordingSourcesLabel;
            AvailableTags = new List<CollapsedTagsModel>(FilterSourcesViewModel.AvailableTags);

            var dataSources = await dataSourcesTask;
            // Only BULK_EXPORT_SYSTEM sources are kept. An initial ID of another type is dropped
            // from the selection but stays in the baseline. For example, initial IDs {a, b} where
            // only a is kept give a selection of {a} and a baseline of {a, b}, so Select is
            // enabled as soon as the dialog opens.
            AllDataSources = dataSources.Where(d => d.Type == DataSourceType.BULK_EXPORT_SYSTEM).ToList();
            InitialSelectedTags = selectedTags.OrderBy(a => a).ToList();
            InitialSelectedDataSourceIds = selectedDataSourceIds.OrderBy(a => a).ToList();
            if (selectedTags?.Count > 0)
            {
                foreach (var tag in selectedTags)
                {
                    // Names are matched exactly with string.Equals, which is case-sensitive.
                    // Unmatched names are dropped, with the same baseline effect as unmatched
                    // source IDs.
                    var matchingTag = AvailableTags.FirstOrDefault(t => t.Name.Equals(tag));
                    if (matchingTag != null)
                    {
                        SelectedTags.Add(matchingTag);
                    }
                }
            }
            // The tag mode starts on only when at least one initial tag was found among the
            // available tags.
            IsTaggedSources = SelectedTags.Count >0 ? true : false;
            var selectedSources = new List<DrareDorDataSourceModel>();
            if(selectedDataSourceIds != null)
            {
                foreach (DrareDorDataSourceModel dataSource in AllDataSources)
                {
                    if (selectedDataSourceIds.Contains(dataSource.ID))
                    {
                        selectedSources.Add(dataSource);
                    }
                }
            }
            IsSelectedSources = selectedSources.Count > 0 ? true : false;
            DataSourceSelectionViewModel.SelectedSources = new BatchedObservableCollection<ISourceTag>(selectedSources);
           
        }

        /// <summary>
        /// With tags, the available list comes from the service; without them, it comes from
        /// AllDataSources. Each item is marked selected when its DataSourceID equals the SourceID
        /// of a source already in the current selection. An exception is only logged, and the
        /// caller gets whatever items were collected before it.
        /// </summary>
        public async Task<ObservableCollection<SelectionItem<ISourceTag>>> LoadAvailableDataSources(
            bool isTagFilterLoading,IList<ITagModel> selectedTags = null)
        {
            var availableDataSources = new ObservableCollection<SelectionItem<ISourceTag>>();
            try
            {
                // Stops an earlier load that is still running, so its token is no longer the
                // current one.
                if (_loadSourceCancellation != null && !_loadSourceCancellation.IsCancellationRequested)
                {
                    _loadSourceCancellation.Cancel(true);
                    _loadSourceCancellation.Dispose();
                }
                _loadSourceCancellation = new CancellationTokenSource();
                _isloadingDataSources = true;
                DataSourceSelectionViewModel.IsLoadingSources = _isloadingDataSources;
                if (selectedTags?.Count > 0)
                {
                    var dataSources = await _serClient.GetDataSources(_loadSourceCancellation.Token, selectedTags,
                        page =>
                        {
                            // This page callback fills the list while the request is still
                            // running.
                            foreach (var dataSource in page)
                            {                  
                                availableDataSources.Add(new SelectionItem<ISourceTag>(dataSource) { IsSelected = DataSourceSelectionViewModel.SelectedSources?.Any(source => source.SourceID.Equals(dataSource.DataSourceID)) == true });
                            }
                        },true, true ,Dranetia.Serenity.Interfaces.DataSourceType.VIDEO);
                    // If source paging is enabled, we have already loaded source and returned them using callback
                    if (!_serClient.IsPagingEnabled)
                    {
                        foreach (var dataSource in dataSources)
                        {
                            availableDataSources.Add(new SelectionItem<ISourceTag>(dataSource) { IsSelected = DataSourceSelectionViewModel.SelectedSources?.Any(source => source.SourceID.Equals(dataSource.DataSourceID)) == true });
                        }
                    }
                }
                else
                {
                    // The untagged path lists only the bulk-export sources kept by Initialize,
                    // without calling the service.
                    foreach(var dataSource in AllDataSources)
                    {
                        availableDataSources.Add(new SelectionItem<ISourceTag>(dataSource) { IsSelected = DataSourceSelectionViewModel.SelectedSources?.Any(source => source.SourceID.Equals(dataSource.DataSourceID)) == true });
                    }
                }
                
            }
            catch (Exception e)
            {
                Log.DebugException("Error occurred while loading data sources", e);
            }
            finally
            {
                // Runs on success, failure or cancellation, so the loading indicator never stays
                // on.
                _isloadingDataSources = false;
                DataSourceSelectionViewModel.IsLoadingSources = _isloadingDataSources;
            }
            return availableDataSources;
        }

        /// <summary>
        /// Case-insensitive substring match on the name or on the number rendered as text. For
        /// example, filter " 12 " becomes "12" and matches Number 112 or the name "Cam12".
        /// filterText must be non-null; FilterDataSource checks that before calling.
        /// </summary>
        private bool FilterByNameAndNumber(DrareDorDataSourceModel source, string filterText)
        {
            var searchString = filterText.Trim();
            var content = source.Name.IndexOf(searchString, StringComparison.CurrentCultureIgnoreCase) >= 0;
            var saveName = Convert.ToString(source.Number).IndexOf(searchString, StringComparison.CurrentCultureIgnoreCase) >= 0;
            return content || saveName;
        }
        /// <summary>
        /// Rejects everything unless the filter is set to DataSourceType, and rejects items that
        /// are not DrareDorDataSourceModel. The type test applies only while SourceTypeFilterOn is
        /// set, and blank filter text lets every item through.
        /// </summary>
        public bool FilterDataSource(SelectionItem<ISourceTag> dataSource)
        {
            if (FilterSourcesViewModel.SourceType != typeof(DataSourceType))
            {
                return false;
            }
            var dataSourceInfo = dataSource?.Element as DrareDorDataSourceModel;
            if (dataSourceInfo == null)
            {
                return false;
            }
            var filterOrHintText = FilterSourcesViewModel.FilterOrHintText;
            return (!FilterSourcesViewModel.SourceTypeFilterOn ||
                      dataSourceInfo.Type == (DataSourceType)FilterSourcesViewModel.SelectedSourceType) &&
                     (string.IsNullOrWhiteSpace(filterOrHintText) ||
                      string.IsNullOrEmpty(FilterSourcesViewModel.FilterOrHintText.Trim()) ||
                      FilterByNameAndNumber(dataSourceInfo, filterOrHintText));
        }
        /// <summary>
        /// Tags count only while IsTaggedSources is on, and sources only while IsSelectedSources is
        /// on. Turning a mode off therefore counts as clearing it. For example, initial tags [A, B]
        /// with tag mode now off compare as an empty list, so this returns true. Both sides are
        /// sorted before comparing, so order alone is never a change.
        /// </summary>
        private bool RecordingSourcesChanged()
        {
            var selectedTags = new List<string>();
            if (IsTaggedSources && SelectedTags.Count >= 0)
            {
                selectedTags.AddRange(SelectedTags.Select(t => t.Name));
            }
            if (InitialSelectedTags.Count != selectedTags.Count || !InitialSelectedTags.SequenceEqual(selectedTags.OrderBy(a => a)))
            {
                return true;
            }
            var dataSources = new List<string>();
            if (IsSelectedSources && SelectedSources.Count >= 0)
            {
                dataSources.AddRange(SelectedSources.Select(s => s.SourceID));
            }
            if (InitialSelectedDataSourceIds.Count != dataSources.Count || !InitialSelectedDataSourceIds.SequenceEqual(dataSources.OrderBy(a => a)))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Also false while ExecuteSelectCommand is running, because IsUpdateInProgress is set.
        /// </summary>
        private bool CanExecuteSelectCommand(ICloseable window)
        {
            var result = false;
            if (!IsUpdateInProgress && RecordingSourcesChanged())
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// AddResult becomes MODIFIED only after both lists are filled, and the window closes only
        /// after that. On an exception the result is FAILED and the window stays open.
        /// </summary>
        private void ExecuteSelectCommand(ICloseable window)
        {
            try
            {
                IsUpdateInProgress = true;
                if (DataSourceSelectionViewModel.IsLoadingSources)
                {
                    // Stops a running load so that it cannot change the available list while the
                    // result is being built.
                    _loadSourceCancellation.Cancel();
                }

                // Clearing first keeps a repeated Select from adding to values left by an earlier
                // attempt.
                AddResult.SelectedTags.Clear();
                AddResult.SelectedDataSourceIds.Clear();
                // Tags are written only while tag mode is on, even when tags remain selected.
                if (IsTaggedSources && SelectedTags.Count > 0)
                {
                    List<string> selectedTags = new List<string>();
                    SelectedTags.ToList().ForEach(t => selectedTags.Add(t.Name));
                    if (selectedTags.Count > 0)
                    {
                        AddResult.SelectedTags.AddRange(selectedTags);
                    }
                }
                if (IsSelectedSources && SelectedSources.Count > 0)
                {
                    List<string> selectedSourceIds = new List<string>();
                    // The cast assumes every selected source is a DrareDorDataSourceModel;
                    // any other ISourceTag throws here and the result becomes FAILED.
                    SelectedSources.ToList().ForEach(s => selectedSourceIds.Add((s as DrareDorDataSourceModel).SourceID));
                    if (selectedSourceIds.Count > 0)
                    {
                        AddResult.SelectedDataSourceIds.AddRange(selectedSourceIds);
                    }
                }
                AddResult.SelectRecordingSourcesResponseType = SelectRecordingSourcesResponseType.MODIFIED;
                window?.Close();
            }
            catch (Exception e)
            {
                Log.Error("Failed to add/update the recording sources", e);
                AddResult.SelectRecordingSourcesResponseType = SelectRecordingSourcesResponseType.FAILED;
            }
            finally
            {
                // Runs after both success and failure, so the command can be enabled again.
                IsUpdateInProgress = false;
            }
        }
    }
}
