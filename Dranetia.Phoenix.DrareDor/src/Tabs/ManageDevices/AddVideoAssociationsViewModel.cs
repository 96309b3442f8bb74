/*
 * Lets the user pick which camera data sources are linked to the audio source and writes the
 * changes back through the client service. The selection view model calls
 * LoadAvailableDataSources, which first fills _videoRels with the audio source's video relations.
 * It then builds the list from camera sources that have a relation, preselecting the linked ones
 * on the first load only. ExecuteLoadCommand wires the filter into the selection view model, and
 * FilterDataSource then narrows the list by type and by name or number text. Save is enabled only
 * when the selection differs from the ids recorded at first load; saving links new choices,
 * unlinks relations left out and closes the window.
 */
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Components.TagSelector;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Collections;
using Dranetia.Phoenix.DrareDor.Components.Dialogs;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Tabs.Recording.Schedules.Filter;
using Dranetia.Serenity.Resources;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Dranetia.Phoenix.Common.Threading;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices
{
    internal class AddVideoAssociationsViewModel : CommonViewModelBase
    {
        private readonly IGlobalWindowManager _windowManager;
        private readonly ISerenityClientService _serClient;
        private readonly ISchedulerFactory _schedulerFactory;
        private readonly IActionDelayer _refreshCollectionViewShortDelayer;

        private FilterSourcesViewModel _filterSourcesViewModel;
        private DataSourceSelectionViewModel _dataSourceSelectionViewModel;

        private bool _isLoadingDataSources;
        /// <summary>
        /// Token source of the current load; a new load cancels and disposes it unless it was
        /// already cancelled.
        /// </summary>
        private CancellationTokenSource _loadSourceCancellation;
        /// <summary>
        /// Video relations of the audio source keyed by the related resource id; each Linked flag
        /// starts as the loaded state and is reused during save to mark relations already handled.
        /// </summary>
        private readonly Dictionary<string, SerResourceRel> _videoRels = new Dictionary<string, SerResourceRel>();
        /// <summary>
        /// True until the first LoadAvailableDataSources call ends, whether it succeeds or not;
        /// only that call preselects linked sources and records the baseline.
        /// </summary>
        private bool _isInitialLoad = true;
        /// <summary>
        /// Source ids linked when the dialog first loaded, compared with the current selection to
        /// decide whether saving is enabled.
        /// </summary>
        private readonly List<string> _initiallyLinkedSources = new List<string>();
        private DrareDorDataSourceModel _audioSource;

        public IAsyncCommand LoadCommand { get; private set; }
        public ICommand SaveCommand { get; private set; }
        private readonly IDeviceListManager _deviceListManager;

        public AddVideoAssociationsViewModel(IGlobalWindowManager windowManager, 
            ISerenityClientService serenityClient, 
            ISchedulerFactory schedulerFactory,
            IDeviceListManager deviceListManager)
        {
            _windowManager = windowManager;
            _schedulerFactory = schedulerFactory;
            _serClient = serenityClient;
            _filterSourcesViewModel = new FilterSourcesViewModel(windowManager, serenityClient);
            _deviceListManager = deviceListManager;
            _dataSourceSelectionViewModel = new DataSourceSelectionViewModel(serenityClient, schedulerFactory);
            _refreshCollectionViewShortDelayer = _schedulerFactory.GetActionDelayer(TimeSpan.FromMilliseconds(333));

            LoadCommand = new AsyncDelegateCommand(ExecuteLoadCommand);
            SaveCommand = new AsyncDelegateCommand<ICloseable>(
            ExecuteSaveCommand, CanExecuteSaveCommand);
            // The selection view model fetches its list through this delegate, so every load or
            // reload runs LoadAvailableDataSources.
            DataSourceSelectionViewModel.LoadSourceAction = LoadAvailableDataSources;
            // FilterDataSource rejects every item unless SourceType is exactly
            // typeof(DataSourceType), so this must be set for any item to pass.
            FilterDataSourceInfo.SourceType = typeof(DataSourceType);
        }

        public FilterSourcesViewModel FilterDataSourceInfo
        {
            get => _filterSourcesViewModel;
            set => Set(ref _filterSourcesViewModel, value);
        }

        public DataSourceSelectionViewModel DataSourceSelectionViewModel
        {
            get => _dataSourceSelectionViewModel;
            set => Set(ref _dataSourceSelectionViewModel, value);
        }

        public DrareDorDataSourceModel AudioSource
        {
            get { return _audioSource; }
            set { Set(ref _audioSource, value); }
        }

        public string HeaderText { get; set; }

        public async Task ExecuteLoadCommand()
        {
            // Awaited first so the filter object is loaded before it is handed to the selection
            // view model below.
            await FilterDataSourceInfo.LoadFilterInfo();

            FilterDataSourceInfo.EnableTypeFiltering = false;

            DataSourceSelectionViewModel.FilterSourceInfo = FilterDataSourceInfo;
            DataSourceSelectionViewModel.FilterSourceViewAction = FilterDataSource;
            DataSourceSelectionViewModel.AvailableSourcesHeader = PhoenixStrings.AssociatedVideoLabel;
            DataSourceSelectionViewModel.SelectedSourcesHeader = PhoenixStrings.AllDataSourcesLabel;
        }

        /// <summary>
        /// Compares the selection with the baseline by count, then by set difference. Example:
        /// baseline [A, B] and selection [A, C] have equal counts, Except yields [C], so save is
        /// enabled; selection [B, A] yields nothing and save stays disabled.
        /// </summary>
        public bool CanExecuteSaveCommand(ICloseable window)
        {
            var saveEnabled = false;
            if (DataSourceSelectionViewModel.SelectedSources.Count != _initiallyLinkedSources.Count)
            {
                saveEnabled = true;
            }
            else
            {
                saveEnabled = DataSourceSelectionViewModel.SelectedSources.Select(x => x.SourceID).
                    Except(_initiallyLinkedSources).Count() != 0;
            }

            return saveEnabled;
        }

        /// <summary>
        /// Runs two passes with the Linked flag as a marker. The first links each selected source
        /// whose relation was unlinked, then clears Linked on every selected relation. The second
        /// therefore sees only relations still marked linked but not selected, and unlinks them.
        /// Selected sources without a relation are skipped, and a failure on one relation is logged
        /// while the loop moves on.
        /// </summary>
        public async Task ExecuteSaveCommand(ICloseable window)
        {
            foreach (var source in DataSourceSelectionViewModel.SelectedSources)
            {
                try
                {
                    if (_videoRels.ContainsKey(source.SourceID))
                    {
                        var videoRel = _videoRels[source.SourceID];
                        if (!videoRel.Linked)
                        {
                            videoRel.Linked = true;
                            await videoRel.SetLink(true);
                        }

                        // Cleared even when the relation was already linked, so the unlink pass
                        // below leaves it alone.
                        videoRel.Linked = false;
                    }
                }
                catch (Exception ex)
                {
                    Log.Error("Failed to set video association ", ex);
                }
            }

            // Lazy query over the dictionary values; clearing Linked inside the loop changes no
            // keys, so the enumeration can continue.
            var unlink = _videoRels.Where(r => r.Value.Linked);
            foreach (var source in unlink)
            {
                try
                {
                    var videoRel = source.Value;
                    videoRel.Linked = false;
                    await videoRel.SetLink(false);
                }
                catch (Exception ex)
                {
                    Log.Error("Failed to unlink video association ", ex);
                }
            }

            // A null window is accepted: the changes are still saved, but nothing is closed and no
            // dialog result is set.
            if (window != null)
            {
                window.DialogResult = true;
                window.Close();
            }
        }

        /// <summary>
        /// An item passes when the type filter is off or its type equals the selected type, and the
        /// filter text is blank or matches the name or number. Items whose element is not a
        /// DrareDorDataSourceModel, null items included, never pass.
        /// </summary>
        public bool FilterDataSource(SelectionItem<ISourceTag> dataSource)
        {
            if (FilterDataSourceInfo.SourceType != typeof(DataSourceType))
            {
                return false;
            }

            var modelObject = dataSource?.Element as DrareDorDataSourceModel;

            if (modelObject == null)
            {
                return false;
            }

            var trimText = FilterDataSourceInfo.FilterOrHintText;
            return (!FilterDataSourceInfo.SourceTypeFilterOn || 
                modelObject.Type == (DataSourceType)FilterDataSourceInfo.SelectedSourceType) && 
                (string.IsNullOrWhiteSpace(trimText) || string.IsNullOrEmpty(FilterDataSourceInfo.FilterOrHintText.Trim()) || 
                this.FilterByNameAndNumber(modelObject, trimText));
        }

        /// <summary>
        /// Fills _videoRels only when the client returns the audio source; a later relation with
        /// the same resource id overwrites an earlier one. If no relations come back the dictionary
        /// stays empty, so the next load asks again.
        /// </summary>
        private async Task LoadVideoRels()
        {
            var audioSrc = await _serClient.GetSerDataSource(AudioSource.ID);
            if (audioSrc != null)
            {
                var video = await _serClient.GetVideoRels(AudioSource.ID);
                foreach (var rel in video.Items)
                {
                    _videoRels[rel.ResourceRef.Id] = rel;
                }
            }
        }

        /// <summary>
        /// Builds the available list from camera sources that have a relation to the audio source,
        /// each marked selected when its relation is linked. Pages are handled in the callback as
        /// they arrive; when the client reports paging off, the returned collection gets the same
        /// treatment. Errors are logged at debug level and whatever was gathered so far is
        /// returned.
        /// </summary>
        public async Task<ObservableCollection<SelectionItem<ISourceTag>>> LoadAvailableDataSources(
            bool isTagFilterLoading, IList<ITagModel> selectedTags = null)
        {
            var availableReportSources = new ObservableCollection<SelectionItem<ISourceTag>>();
            try
            {
                if (_videoRels.Count == 0)
                {
                     await LoadVideoRels();
                }

                // A previous load that has not been cancelled is cancelled and disposed before a
                // fresh token source is made for this one.
                if (_loadSourceCancellation != null && !_loadSourceCancellation.IsCancellationRequested)
                {
                    _loadSourceCancellation.Cancel(true);
                    _loadSourceCancellation.Dispose();
                }

                _loadSourceCancellation = new CancellationTokenSource();
                _isLoadingDataSources = true;

                DataSourceSelectionViewModel.IsLoadingSources = _isLoadingDataSources;

                var reportSources = await _serClient.GetDataSources(_loadSourceCancellation.Token, selectedTags, page =>
                {
                    foreach (var source in page)
                    {
                        if (_videoRels.ContainsKey(source.ID))
                        {
                            var rel = _videoRels[source.ID];
                            var item = new SelectionItem<ISourceTag>(source, rel.Linked);
                            availableReportSources.Add(item);

                            // Only the first load seeds SelectedSources and the baseline, so later
                            // reloads keep the user's edits and add no duplicates.
                            if (rel.Linked && _isInitialLoad)
                            {
                                DataSourceSelectionViewModel.SelectedSources.Add(item.Element);
                                _initiallyLinkedSources.Add(rel.ResourceRef.Id);
                            }
                        }
                    }
                }, embedDataStorageDetails: true, false, Serenity.Interfaces.DataSourceType.Camera);

                if (!_serClient.IsPagingEnabled)
                {
                    foreach (var source in reportSources)
                    {
                        if (_videoRels.ContainsKey(source.ID))
                        {
                            var rel = _videoRels[source.ID];
                            var item = new SelectionItem<ISourceTag>(source, rel.Linked);
                            availableReportSources.Add(item);

                            if (rel.Linked && _isInitialLoad)
                            {
                                DataSourceSelectionViewModel.SelectedSources.Add(item.Element);
                                _initiallyLinkedSources.Add(rel.ResourceRef.Id);
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Log.DebugException(
                    $"Error occurred while getting data sources", exc);
            }
            finally
            {
                _isLoadingDataSources = false;
                // Cleared in finally, so even a failed first load stops seeding the selection and
                // baseline on later calls.
                _isInitialLoad = false;
                DataSourceSelectionViewModel.IsLoadingSources = _isLoadingDataSources;
            }
            return availableReportSources;
        }

        /// <summary>
        /// Case-insensitive substring match on the name or on the number's text. Example: filter "
        /// 12 " trims to "12", and a source numbered 112 matches because "112" contains "12".
        /// </summary>
        private bool FilterByNameAndNumber(DrareDorDataSourceModel source, string filterText)
        {
            string trimmedFilterText = filterText.Trim();
            var nameMatch = source.Name.IndexOf(trimmedFilterText, StringComparison.CurrentCultureIgnoreCase) >= 0;
            var numberMatch = Convert.ToString(source.Number).IndexOf(trimmedFilterText, StringComparison.CurrentCultureIgnoreCase) >= 0;

            return nameMatch || numberMatch;
        }
    }
}
