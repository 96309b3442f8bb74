/*
 * Backs a dialog for picking analytic-session data sources. A caller-supplied LoadSourceAction
 * fills AvailableSources with selectable items. SourcesView, a sorted and filtered
 * ListCollectionView over those items, is what the view shows, and ticked items are mirrored into
 * SelectedSources by source ID. LoadedCommand loads the list first and only then attaches
 * observers to FilterSourceInfo, so FilterSourceInfo must be assigned before it runs. Changes to
 * the filter's source type, text or tag list object trigger a delayed view refresh, while edits
 * inside the selected tags reload the sources and re-mark earlier selections. The selection
 * commands finish by re-raising the derived properties the view binds to.
 */
using GalaSoft.MvvmLight.CommandWpf;
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Components.TagSelector;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Paging;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.DrareDor.Collections;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.AnalyticEngine.Filter;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Input;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.DrareDor.Components.Dialogs
{
    public class AnalyticSessionDataSourceSelectionViewModel : CommonViewModelBase
    {
        private readonly ISerenityClientService _serClient;
        private readonly IActionDelayer _refreshCollectionViewShortDelayer;
        private readonly ISchedulerFactory _schedulerFactory;
        private bool _isUpdateInProgress;
        private bool _isLoadingSources;
        private bool _refreshSelection;
        /// <summary>
        /// Incremented on each SelectedTagsChanged call. A load whose captured version no longer
        /// matches is discarded. For example, two quick tag edits get versions 1 and 2; if load 1
        /// finishes after load 2, it returns without touching AvailableSources.
        /// </summary>
        private int _tagsLoadVersion;
        private ObservableCollection<SelectionItem<ISourceTag>> _availableSources;
        private FilterSourcesViewModel _filterSourceInfo;
        private CollectionView _sourcesView;
        private PropertyObserver<FilterSourcesViewModel> _filterBaseModelPropertyObserver;
        private Type _sourcePropertyType = typeof(string);
        private Type _sourceNamePropertyType = typeof(string);
        private string _sourcePropertyDataGridColumnHeader;
        private int _totalNumberOfSources;
        private string _selectedSourcesHeader = string.Empty;
        private string _availableSourcesHeader = string.Empty;

        public SourceType SourceType { get; } = SourceType.DATASOURCE;
        /// <summary>
        /// Holds the chosen elements themselves, not their SelectionItem wrappers. Removal and
        /// re-marking match entries by SourceID rather than by reference, so freshly loaded item
        /// instances still line up with earlier choices.
        /// </summary>
        public BatchedObservableCollection<ISourceTag> SelectedSources { get; } =
            new BatchedObservableCollection<ISourceTag>(new List<DrareDorDataSourceModel>());

        public AnalyticSessionDataSourceSelectionViewModel
        (ISerenityClientService serClient, ISchedulerFactory schedulerFactory)
        {
            _serClient = serClient;
            _schedulerFactory = schedulerFactory;
            // Refresh actions handed to this delayer run after a 333 ms wait instead of at once.
            _refreshCollectionViewShortDelayer = _schedulerFactory.GetActionDelayer(TimeSpan.FromMilliseconds(333), false, true);

            // Assigning through the property also builds SourcesView, so the view exists before
            // any command can run.
            AvailableSources = new ObservableCollection<SelectionItem<ISourceTag>>();
            LoadedCommand = new AsyncDelegateCommand(ExecuteLoadCommand);
            DeselectSourceCommand = new RelayCommand<object>(ExecuteDeselectSourceCommand, CanExecuteDeselectSourceCommand);
            SelectSourceCommand = new RelayCommand<SelectionItem<ISourceTag>>(ExecuteSelectSourceCommand, CanExecuteSelectSourceCommand);
            SelectAllSourceCommand = new RelayCommand<bool>(ExecuteSelectAllSourceCommand, CanExecuteSelectAllSourceCommand);
        }

        #region Commands

        public IAsyncCommand LoadedCommand { get; private set; }
        public ICommand DeselectSourceCommand { get; private set; }
        public RelayCommand<SelectionItem<ISourceTag>> SelectSourceCommand { get; private set; }
        public ICommand CloseCommand { get; private set; }
        public ICommand SelectAllSourceCommand { get; private set; }



        #endregion Commands

        #region Properties

        public Type SourcePropertyType 
        {
            get => _sourcePropertyType;
            set => Set(ref _sourcePropertyType, value);
        }
        public Type SourceNamePropertyType
        {
            get => _sourceNamePropertyType;
            set => Set(ref _sourceNamePropertyType, value);
        }
        public bool IsSourceIconDataGridColumnVisible => SourceType == SourceType.DATASOURCE;

        /// <summary>
        /// True only when the filtered view holds at least one item and none of them is unselected;
        /// null items count as unselected. An empty view, for example when the filter hides
        /// everything, yields false.
        /// </summary>
        public bool IsAllSourcesSelected => SourcesView?.OfType<SelectionItem<ISourceTag>>()?.ToList() is var sources && sources?.Count > 0 && sources?.Any(source => !(source?.IsSelected ?? false)) == false;

        public FilterSourcesViewModel FilterSourceInfo
        {
            get => _filterSourceInfo;
            set => Set(ref _filterSourceInfo, value);
        }

        public bool IsUpdateInProgress
        {
            get => _isUpdateInProgress;
            set => Set(ref _isUpdateInProgress, value);
        }

        public ObservableCollection<SelectionItem<ISourceTag>> AvailableSources
        {
            get => _availableSources;
            set
            {
                Set(ref _availableSources, value);
                // Every new list gets a new view, which carries no Filter. Callers therefore
                // reapply it with ApplyDataSourceFilter right after assigning.
                SourcesView = new ListCollectionView(AvailableSources);
            }
        }

        public CollectionView SourcesView
        {
            get => _sourcesView;
            private set
            {
                Set(ref _sourcesView, value);
                // Sorting by IsSelected descending keeps ticked sources at the top. The sort is
                // added once per new view, so it does not stack up.
                _sourcesView.SortDescriptions.Add(new SortDescription(nameof(SelectionItem<ISourceTag>.IsSelected),
                    ListSortDirection.Descending));
            }
        }

        public bool IsLoadingSources
        {
            get => _isLoadingSources;
            set => Set(ref _isLoadingSources, value);
        }

        public int TotalNumberOfSources
        {
            get => _totalNumberOfSources;
            private set => Set(ref _totalNumberOfSources, value);
        }

        /// <summary>
        /// Invoked with the refresh-selection flag and the current selected tags, and returns the
        /// complete item list. It has to be set before loading or tag changes, since it is called
        /// without a null check.
        /// </summary>
        public Func<bool, IList<ITagModel>, Task<ObservableCollection<SelectionItem<ISourceTag>>>> LoadSourceAction { get; set; }
        /// <summary>
        /// Per-item predicate installed as SourcesView.Filter; it decides which loaded items are
        /// visible.
        /// </summary>
        public Func<SelectionItem<ISourceTag>, bool> FilterSourceViewAction { get; set; }

        public string SourcePropertyDataGridColumnHeader
        {
            get => _sourcePropertyDataGridColumnHeader;
            set => Set(ref _sourcePropertyDataGridColumnHeader, value);
        }

        public string SelectedSourcesHeader
        {
            get => _selectedSourcesHeader;
            set => Set(ref _selectedSourcesHeader, value);
        }

        public string AvailableSourcesHeader
        {
            get => _availableSourcesHeader;
            set => Set(ref _availableSourcesHeader, value);
        }

        #endregion Properties

        #region Public methods

        public void SetupPropertyObservers()
        {
            // Detaching first means repeated calls do not subscribe SelectedTagsChanged twice.
            CleanupPropertyObservers();

            _filterBaseModelPropertyObserver = new PropertyObserver<FilterSourcesViewModel>(FilterSourceInfo)
                .RegisterHandler(x => x.SelectedSourceType, x => RefreshCollectionViews())
                .RegisterHandler(x => x.FilterOrHintText, x => RefreshCollectionViews())
                .RegisterHandler(x => x.SelectedTags, x => RefreshCollectionViews());

            //setup tags binding
            if (FilterSourceInfo.SelectedTags != null)
            {
                FilterSourceInfo.SelectedTags.CollectionChanged += SelectedTagsChanged;
            }
        }

        public void CleanupPropertyObservers()
        {
            // Unregisters the same three properties that setup registers. The null-conditional
            // makes this a no-op before the first setup.
            _filterBaseModelPropertyObserver?.UnregisterHandler(x => x.SelectedSourceType)
                .UnregisterHandler(x => x.FilterOrHintText)
                .UnregisterHandler(x => x.SelectedTags);

            if (FilterSourceInfo.SelectedTags != null)
            {
                // Removing a handler that was never attached has no effect, so this behaves the
                // same before or after setup.
                FilterSourceInfo.SelectedTags.CollectionChanged -= SelectedTagsChanged;
            }
        }

        #endregion Public methods

        #region PU methods
        public override void Cleanup()
        {
            base.Cleanup();
            // Stops FilterSourceInfo from calling back into this view model once it is cleaned up.
            CleanupPropertyObservers();
        }

        #endregion PU methods

        #region Private methods

        private void RefreshCollectionViews()
        {
            _refreshCollectionViewShortDelayer.Execute(() =>
            {
                // Remembers whether a tag-driven load had already set the busy flag, so this
                // refresh only clears the flag when it was false on entry.
                var existingIsLoadingSourcesValue = IsLoadingSources;
                try
                {
                    IsLoadingSources = true;
                    SourcesView.Refresh();
                    RefreshFilterAndSelectionStatus();
                }
                finally
                {
                    if (!existingIsLoadingSourcesValue)
                    {
                        IsLoadingSources = false;
                    }
                }
            });
        }

        private async Task ExecuteLoadCommand()
        {
            await GetAvailableSourceList(true);
            // Observers are attached only after the first load, so filter changes before then
            // trigger no refresh or reload.
            SetupPropertyObservers();
        }

        public async Task GetAvailableSourceList(bool refreshSelection = false)
        {
            var tags = FilterSourceInfo.SelectedTags;
            AvailableSources = await LoadSourceAction(refreshSelection, tags);
            // The total is only taken from an untagged load. For example, 40 sources with no tags
            // sets 40, and a later tagged load returning 12 leaves it at 40.
            if (tags.Count == 0)
            {
                TotalNumberOfSources = AvailableSources.Count;
            }

            FilterSourceInfo.DefaultSourceTypeValue = AnalyticsDataSourceFilterType.ALL;

            // Must follow the AvailableSources assignment, because that setter replaced the view
            // and its filter.
            ApplyDataSourceFilter();
            RefreshFilterAndSelectionStatus();
        }

        private bool CanExecuteSelectAllSourceCommand(bool isChecked)
        {
            // Disabled while an update runs or when the filtered view shows nothing.
            return !IsUpdateInProgress && (SourcesView?.Count ?? 0) > 0;
        }

        private void ExecuteSelectAllSourceCommand(bool isSelecting)
        {
            try
            {
                // Acts on visible items only; items hidden by the filter keep their current state.
                var sources = SourcesView?.OfType<SelectionItem<ISourceTag>>() ?? new List<SelectionItem<ISourceTag>>();
                // Holds back SelectedSources change notifications until the block ends.
                using (SelectedSources.DeferNotification())
                {
                    foreach (var source in sources)
                    {
                        // Items already in the target state are skipped, so nothing is added twice
                        // or removed needlessly.
                        if (source.IsSelected != isSelecting)
                        {
                            source.IsSelected = isSelecting;

                            if (isSelecting)
                            {
                                SelectedSources.Add(source.Element);
                            }
                            else
                            {
                                RemoveSourceFromSelected(source.Element);
                            }
                        }
                    }
                }
            }
            finally
            {
                // Runs even if the loop throws part-way, so the status reflects whatever changed.
                RefreshFilterAndSelectionStatus();
            }
        }

        private bool CanExecuteDeselectSourceCommand(object dataSource)
        {
            return dataSource != null;
        }

        /// <summary>
        /// Mirrors the item's current IsSelected into SelectedSources: the element is added when
        /// true and removed by SourceID when false. It does not change IsSelected itself.
        /// </summary>
        private void ExecuteSelectSourceCommand(SelectionItem<ISourceTag> selectedDatasource)
        {
            if (selectedDatasource == null)
            {
                return;
            }

            try
            {
                if (selectedDatasource.IsSelected)
                {
                    SelectedSources.Add(selectedDatasource.Element);
                }
                else
                {
                    RemoveSourceFromSelected(selectedDatasource.Element);
                }

                RefreshFilterAndSelectionStatus();
            }
            catch (Exception exception)
            {
                Log.Error($"Error while selecting  a source", exception);
            }
        }

        private bool CanExecuteSelectSourceCommand(SelectionItem<ISourceTag> dataSource)
        {
            return dataSource != null;
        }

        /// <summary>
        /// Receives the bare ISourceTag rather than its wrapper. It removes the element from
        /// SelectedSources, then finds the wrapper in AvailableSources by SourceID to untick it.
        /// Arguments of any other type are ignored.
        /// </summary>
        private void ExecuteDeselectSourceCommand(object dataSource)
        {
            try
            {
                if (!(dataSource is ISourceTag source))
                {
                    return;
                }

                RemoveSourceFromSelected(source);
                SetAvailableSourceIsSelected(source, false);

                RefreshFilterAndSelectionStatus();
            }
            catch (Exception exception)
            {
                Log.Error("Error while deselecting\u00A0a source.", exception);
            }
        }

        private void ApplyDataSourceFilter()
        {
            try
            {
                if (SourcesView != null)
                {
                    // Each item reaches the predicate cast to SelectionItem<ISourceTag>; items of
                    // any other type arrive as null.
                    SourcesView.Filter = source => (bool)FilterSourceViewAction?.Invoke(source as SelectionItem<ISourceTag>);
                }
            }
            catch (Exception exception)
            {
                Log.DebugException("Exception occurred while applying filter", exception);
            }
        }

        private async void SelectedTagsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The version is captured before the await so the result can be checked for staleness
            // afterwards.
            var loadVersion = ++_tagsLoadVersion;
            IsLoadingSources = true;
            try
            {
                _refreshSelection = false;
                var tags = FilterSourceInfo.SelectedTags;
                var loadedSources = await LoadSourceAction(_refreshSelection, tags);
                if (loadVersion != _tagsLoadVersion)
                {
                    return;
                }

                AvailableSources = loadedSources;
                ApplyDataSourceFilter();
                foreach (var dataSource in AvailableSources)
                {
                    // Reloaded items are new instances, so ticks are restored by SourceID. For
                    // example, if source "A" was chosen before the tag change, its new item comes
                    // back ticked.
                    dataSource.IsSelected = SelectedSources?.Any(source => source.SourceID.Equals(dataSource.Element.SourceID)) ?? false;
                }
            }
            catch (Exception exception)
            {
                Log.Error("Error while loading sources for the selected tags.", exception);
            }
            finally
            {
                // Only the latest load clears the busy flag, so a superseded load that finishes
                // early does not hide a later one still running.
                if (loadVersion == _tagsLoadVersion)
                {
                    IsLoadingSources = false;
                    RefreshFilterAndSelectionStatus();
                }
            }
        }

        private void RefreshFilterAndSelectionStatus()
        {
            if (FilterSourceInfo != null)
            {
                // Recomputes FilterEnabled, then re-raises the selection total, the view and the
                // list so that bindings re-read them. Nothing happens while FilterSourceInfo is
                // unset.
                FilterSourceInfo.FilterEnabled = FilterSourceInfo.IsFilterEnabled();
                NotifyPropertyChanged(nameof(IsAllSourcesSelected));
                NotifyPropertyChanged(nameof(SourcesView));
                NotifyPropertyChanged(nameof(AvailableSources));
            }
        }
        
        private void RemoveSourceFromSelected(ISourceTag sourceBeingUnselected)
        {
            // Matches by SourceID using ordinal string equality and takes the first hit.
            var sourceToBeRemoved = SelectedSources?.Where(s => string.Equals(s.SourceID, sourceBeingUnselected.SourceID)).FirstOrDefault();
            SelectedSources.Remove(sourceToBeRemoved);
        }
        
        private void SetAvailableSourceIsSelected(ISourceTag sourceToSet, bool isSelected)
        {
            // Items with a null Element are skipped. The first SourceID match gets the flag, and
            // when nothing matches the call changes nothing.
            var sourceElement = AvailableSources?.OfType<SelectionItem<ISourceTag>>()?.Where(source => source.Element != null ? string.Equals(source.Element.SourceID, sourceToSet.SourceID) : false)?.FirstOrDefault();
            if (sourceElement != null)
            {
                sourceElement.IsSelected = isSelected;
            }
        }
        #endregion private methods
    }
}
