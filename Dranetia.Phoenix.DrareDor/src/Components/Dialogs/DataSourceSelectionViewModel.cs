using GalaSoft.MvvmLight.CommandWpf;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Components.TagSelector;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Collections;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Tabs.Recording.Schedules.Filter;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Input;

namespace Dranetia.Phoenix.DrareDor.Components.Dialogs
{
    /// <summary>
    /// This class designed to select a datasource to be linked to an action or report.
    /// </summary>
    public class DataSourceSelectionViewModel : CommonViewModelBase
    {
        /// <summary>
        /// Held for the lifetime of the view model but not read by any member of this class.
        /// </summary>
        private readonly ISerenityClientService _serClient;
        /// <summary>
        /// Coalesces bursts of filter changes into one collection view refresh; created in the
        /// constructor with a 333 ms delay.
        /// </summary>
        private readonly IActionDelayer _refreshCollectionViewShortDelayer;
        private readonly ISchedulerFactory _schedulerFactory;
        private bool _isUpdateInProgress;
        private bool _isLoadingSources;
        private bool _refreshSelection;
        private int _tagsLoadVersion;
        private readonly SourceType _sourceType;
        private ObservableCollection<SelectionItem<ISourceTag>> _availableSources;
        private Type _sourcePropertyType = typeof(string);
        private Type _sourceNamePropertyType = typeof(string);
        private FilterSourcesViewModel _filterSourceInfo;
        private Phoenix.Common.Paging.BatchedObservableCollection<ISourceTag> _selectedSources;
        private CollectionView _sourcesView;
        private PropertyObserver<FilterSourcesViewModel> _filterBaseModelPropertyObserver;
        private string _sourcePropertyDataGridColumnHeader;
        private string _selectedSourcesHeader = string.Empty;
        private string _availableSourcesHeader = string.Empty;
        private int _totalNumberOfSources;

        /// <summary>
        /// Command to execute when the control is loaded.
        /// </summary>
        public IAsyncCommand LoadedCommand { get; private set; }

        /// <summary>
        /// Command to execute when a user selects the Deselect Datasource button.
        /// Will clear the slected source.
        /// </summary>
        public ICommand DeselectSourceCommand { get; private set; }

        /// <summary>
        /// Command execute when a user selects the Select Datasource button.
        /// Will add the selected datasource to display on the screen.
        /// </summary>
        public RelayCommand<SelectionItem<ISourceTag>> SelectSourceCommand { get; private set; }

        /// <summary>
        /// Command to Close the dialog without making changes.
        /// </summary>
        public ICommand CloseCommand { get; private set; }

        /// <summary>
        /// Command to toggle the check boxes for selecting and deselecting all datasources in alistview.
        /// </summary>
        public ICommand SelectAllSourceCommand { get; private set; }

        /// <summary>
        /// Property Type to bind the property to in order to update the value.
        /// </summary>
        public Type SourcePropertyType { get => _sourcePropertyType; set => Set(ref _sourcePropertyType, value); }

        /// <summary>
        /// Property Type to bind the Source Name property to in order to update the value.
        /// </summary>
        public Type SourceNamePropertyType { get => _sourceNamePropertyType; set => Set(ref _sourceNamePropertyType, value); }

        /// <summary>
        /// Gets whether or not the Source Icon data grid column should be visible.
        /// </summary>
        public bool IsSourceIconDataGridColumnVisible => SourceType == SourceType.DATASOURCE;

        /// <summary>
        /// Gets the type of sources we're currently using and displaying in the tree.
        /// </summary>
        public SourceType SourceType => _sourceType;

        /// <summary>
        /// Gets whether all sources are currently checked.
        /// </summary>
        public bool IsAllSourcesSelected
        {
            // True only when the filtered view holds at least one item and every visible item is
            // checked; an empty or null view reports false so the select-all box stays unchecked.
            get
            {
                var filteredResults = SourcesView?.OfType<SelectionItem<ISourceTag>>();
                var source = filteredResults ?? new List<SelectionItem<ISourceTag>>();
                var sourceList = source.ToList();
                if ((sourceList?.Count ?? 0) > 0)
                {
                    // A null item counts as unchecked, so a single null entry makes the result
                    // false.
                    return !sourceList?.Any(source => !(source?.IsSelected ?? false)) ?? true;
                }

                return false;
            }
        }

        /// <summary>
        /// Gets or sets the 'Filter on source Info' when the subscribe button is selected.
        /// </summary>
        public FilterSourcesViewModel FilterSourceInfo
        {
            get => _filterSourceInfo;
            set => Set(ref _filterSourceInfo, value);
        }

        /// <summary>
        /// Gets ot sets whether or not an update is happening.
        /// </summary>
        public bool IsUpdateInProgress
        {
            get => _isUpdateInProgress;
            set => Set(ref _isUpdateInProgress, value);
        }

        /// <summary>
        /// Collection of selected source.
        /// </summary>
        public Phoenix.Common.Paging.BatchedObservableCollection<ISourceTag> SelectedSources
        {
            get => _selectedSources;
            set => Set(ref _selectedSources, value);
        }

        /// <summary>
        /// Task that can be passed in to load the sources from.
        /// </summary>
        public Func<bool, IList<ITagModel>, Task<ObservableCollection<SelectionItem<ISourceTag>>>> LoadSourceAction { get; set; }

        /// <summary>
        /// Gets or sets the current list of available sources.
        /// This will be binded to the data grid that lists all the current sources.
        /// </summary>
        public ObservableCollection<SelectionItem<ISourceTag>> AvailableSources
        {
            get
            {
                return _availableSources;
            }

            set
            {
                Set(ref _availableSources, value);
                // Every new source list gets a fresh view, which drops any filter set on the old
                // view, so ApplyReportSourceFilter has to run again after each assignment.
                SourcesView = new ListCollectionView(AvailableSources);
            }
        }

        /// <summary>
        /// CollectionView with sources.
        /// </summary>
        public CollectionView SourcesView
        {
            get => _sourcesView;
            private set
            {
                Set(ref _sourcesView, value);
                // Checked items sort to the top; a new view is built on every assignment, so this
                // sort is added exactly once per view.
                _sourcesView.SortDescriptions.Add(new SortDescription("IsSelected", ListSortDirection.Descending));
            }
        }

        //bool to show busy indicator when filter sources view
        /// <summary>
        /// Gets or sets whether the sources are loading or not.
        /// </summary>
        public bool IsLoadingSources
        {
            get => _isLoadingSources;
            set => Set(ref _isLoadingSources, value);
        }

        /// <summary>
        /// Total number of sources in the datasource collection.
        /// </summary>
        public int TotalNumberOfSources
        {
            get => _totalNumberOfSources;
            private set => Set(ref _totalNumberOfSources, value);
        }

        /// <summary>
        /// Func to execute for finding out whether to include a Source in the View.
        /// </summary>
        public Func<SelectionItem<ISourceTag>, bool> FilterSourceViewAction { get; set; }

        /// <summary>
        /// Property that is displayed as a column header.
        /// </summary>
        public string SourcePropertyDataGridColumnHeader
        {
            get => _sourcePropertyDataGridColumnHeader;
            set => Set(ref _sourcePropertyDataGridColumnHeader, value);
        }

        /// <summary>
        /// Gets or sets the Selected sources property header name.
        /// </summary>
        public string SelectedSourcesHeader
        {
            get => _selectedSourcesHeader;
            set => Set(ref _selectedSourcesHeader, value);
        }

        /// <summary>
        /// Gets or sets the Available sources property header name.
        /// </summary>
        public string AvailableSourcesHeader
        {
            get => _availableSourcesHeader;
            set => Set(ref _availableSourcesHeader, value);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public DataSourceSelectionViewModel(ISerenityClientService serClient, ISchedulerFactory schedulerFactory)
        {
            _serClient = serClient;
            _schedulerFactory = schedulerFactory;
            // Waits 333 ms before running, so typing in the filter text triggers one refresh
            // rather than one per keystroke.
            _refreshCollectionViewShortDelayer = _schedulerFactory.GetActionDelayer(TimeSpan.FromMilliseconds(333), false, true);
            // Assigned through the property so SourcesView is never null after construction.
            AvailableSources = new ObservableCollection<SelectionItem<ISourceTag>>();

            _sourceType = SourceType.DATASOURCE;

            LoadedCommand = new AsyncDelegateCommand(ExecuteLoadCommand);
            DeselectSourceCommand = new RelayCommand<object>(ExecuteDeselectSourceCommand, CanExecuteDeselectSourceCommand);
            SelectSourceCommand = new RelayCommand<SelectionItem<ISourceTag>>(ExecuteSelectSourceCommand, CanExecuteSelectSourceCommand);
            SelectAllSourceCommand = new RelayCommand<bool>(ExecuteSelectAllSourceCommand, CanExecuteSelectAllSourceCommand);
        }

        //Add Handler when the Filter source View Changes.
        public void SetupPropertyObservers()
        {
            // Unregisters first so that calling this twice never attaches the tag handler twice.
            CleanupPropertyObservers();

            _filterBaseModelPropertyObserver = new PropertyObserver<FilterSourcesViewModel>(FilterSourceInfo);
            _filterBaseModelPropertyObserver.RegisterHandler(x => x.SelectedSourceType,
                    x => { RefreshCollectionViews(); });

            _filterBaseModelPropertyObserver.RegisterHandler(x => x.FilterOrHintText,
                    x => { RefreshCollectionViews(); });
            _filterBaseModelPropertyObserver.RegisterHandler(x => x.SelectedTags,
                    x => { RefreshCollectionViews(); });

            // FilterSourceInfo must be set before this runs; a null value throws here and in
            // CleanupPropertyObservers.
            var filter = FilterSourceInfo;
            if (filter.SelectedTags != null)
            {
                // Property handlers catch only a replaced SelectedTags collection; adding or
                // removing a tag needs this collection event to reload sources.
                filter.SelectedTags.CollectionChanged += SelectedTagsChanged;
            }
        }

        //Remove Handler when the Filter source View Changes.
        public void CleanupPropertyObservers()
        {
            if (_filterBaseModelPropertyObserver != null)
            {
                _filterBaseModelPropertyObserver.UnregisterHandler(x => x.SelectedSourceType)
                    .UnregisterHandler(x => x.FilterOrHintText).UnregisterHandler(x => x.SelectedTags);
            }

            // If SelectedTags was replaced after setup, this unhooks from the new collection and
            // leaves the handler on the old one.
            if (FilterSourceInfo.SelectedTags != null)
            {
                FilterSourceInfo.SelectedTags.CollectionChanged -= SelectedTagsChanged;
            }
        }

        /// <inheritdoc />
        public override void Cleanup()
        {
            base.Cleanup();
            CleanupPropertyObservers();
        }

        private void RefreshCollectionViews()
        {
            _refreshCollectionViewShortDelayer.Execute(new Action(() =>
            {
                // Keeps the caller's busy state, so a refresh that finishes during a running load
                // does not hide the load indicator.
                var isLoadingSource = IsLoadingSources;
                try
                {
                    IsLoadingSources = true;
                    SourcesView.Refresh();
                    RefreshFilterAndSelectionStatus();
                }
                finally
                {
                    if (!isLoadingSource)
                    {
                        IsLoadingSources = false;
                    }
                }
            }));
        }

        private async Task ExecuteLoadCommand()
        {
            await GetAvailableSourceList(true);
            // Observers attach only after the first load, so filter changes made during that load
            // do not start a refresh against a view that is not ready yet.
            SetupPropertyObservers();
        }

        /// <summary>
        /// Get all the source tags from the database and set available.
        /// </summary>
        /// <param name="refreshSelection">Whether or not to refresh the selection list.</param>
        public async Task GetAvailableSourceList(bool refreshSelection = false)
        {
            // LoadSourceAction and FilterSourceInfo must both be set before this is called; tags
            // are passed so the loader can narrow the list.
            ObservableCollection<ITagModel> tags = FilterSourceInfo.SelectedTags;
            AvailableSources = await this.LoadSourceAction(refreshSelection, tags);

            // The total is taken only from an untagged load, so the count keeps showing every
            // source even while tags narrow the list.
            if (tags.Count == 0)
            {
                TotalNumberOfSources = AvailableSources.Count;
            }
            FilterSourceInfo.DefaultSourceTypeValue = DataSourceType.None;

            // Must follow the AvailableSources assignment because that assignment replaced the
            // view and its filter.
            ApplyReportSourceFilter();
            RefreshFilterAndSelectionStatus();
        }

        private bool CanExecuteSelectAllSourceCommand(bool isChecked)
        {
            return !IsUpdateInProgress && SourcesView?.Count > 0;
        }

        private void ExecuteSelectAllSourceCommand(bool isSelecting)
        {
            try
            {
                var sources = SourcesView?.OfType<SelectionItem<ISourceTag>>() ?? new List<SelectionItem<ISourceTag>>();
                // Batches the add and remove notifications into one, so toggling many rows does
                // not redraw the selected list once per item.
                using (SelectedSources.DeferNotification())
                {
                    foreach (var source in sources)
                    {
                        // Skips items already in the target state, so a source is never added
                        // twice or removed when it is missing.
                        if (source.IsSelected != isSelecting)
                        {
                            source.IsSelected = isSelecting;

                            if (isSelecting)
                            {
                                SelectedSources.Add(source.Element);
                            }
                            else
                            {
                                // Matches on SourceID rather than reference, because
                                // SelectedSources may hold different tag instances for the same
                                // source.
                                SelectedSources.Remove(SelectedSources.Where(selectedSource => selectedSource.SourceID == source.Element.SourceID).FirstOrDefault());
                            }
                        }
                    }
                }
            }
            finally
            {
                RefreshFilterAndSelectionStatus();
            }
        }

        private bool CanExecuteDeselectSourceCommand(object parameter)
        {
            return parameter != null;
        }

        private void ExecuteSelectSourceCommand(SelectionItem<ISourceTag> selectedDatasource)
        {
            if (selectedDatasource == null)
            {
                return;
            }

            try
            {
                // The checkbox binding has already flipped IsSelected when this command runs, so
                // the new state decides whether to add or remove.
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
            catch (Exception ex)
            {
                Log.Error($"Error while selecting  a source", ex);
            }
        }

        private void SelectSource(ISourceTag selectedDatasource)
        {
            SelectedSources.Add(selectedDatasource);
            var source = SourcesView?.OfType<SelectionItem<ISourceTag>>().Where(source => source?.Element?.SourceID.Equals(selectedDatasource?.SourceID) ?? false).FirstOrDefault();

            if (source != null)
            {
                source.IsSelected = true;
            }
        }

        private bool CanExecuteSelectSourceCommand(SelectionItem<ISourceTag> parameter)
        {
            return parameter != null;
        }

        /// <summary>
        /// Execute for when a user wants to remove an item from the selected device list.
        /// </summary>
        private void ExecuteDeselectSourceCommand(object parameter)
        {
            try
            {
                // A parameter that is not an ISourceTag becomes null and throws inside
                // RemoveSourceFromSelected; the catch logs it instead of letting it escape.
                var unselectedDatasource = parameter as ISourceTag;
                RemoveSourceFromSelected(unselectedDatasource);
                SetAvailableSourceIsSelected(unselectedDatasource, false);

                RefreshFilterAndSelectionStatus();
            }
            catch (Exception ex)
            {
                Log.Error($"Error while deselecting a source.", ex);
            }
        }

        private void DeselectSource(ISourceTag unselectedDatasource)
        {
            SelectedSources.Remove(unselectedDatasource);
            var source = AvailableSources?.OfType<SelectionItem<ISourceTag>>().Where(source => source?.Element?.SourceID.Equals(unselectedDatasource.SourceID) ?? false).FirstOrDefault();

            if (source != null)
            {
                source.IsSelected = false;
            }
        }

        private void ApplyReportSourceFilter()
        {
            try
            {
                if (SourcesView != null)
                {
                    // With no FilterSourceViewAction set, every item passes.
                    SourcesView.Filter = (source) => FilterSourceViewAction?.Invoke(source as SelectionItem<ISourceTag>) ?? true;
                }
            }
            catch (Exception ex)
            {
                Log.DebugException("Exception occurred while applying filter", ex);
            }
        }

        /// <summary>
        /// Async void event handler: exceptions from the loader are caught and logged here, and a slower
        /// earlier load that finishes after a later one is dropped.
        /// </summary>
        private async void SelectedTagsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var loadVersion = ++_tagsLoadVersion;
            IsLoadingSources = true;

            try
            {
                // Tag changes reload without refreshing the selection, so the user's current picks
                // are kept.
                _refreshSelection = false;
                ObservableCollection<ITagModel> tags = FilterSourceInfo.SelectedTags;
                var loadedSources = await this.LoadSourceAction(_refreshSelection, tags);
                if (loadVersion != _tagsLoadVersion)
                {
                    return;
                }

                AvailableSources = loadedSources;

                ApplyReportSourceFilter();

                // The reload returns new items, so checked state is restored from SelectedSources
                // by SourceID.
                foreach (var dataSource in AvailableSources)
                {
                    dataSource.IsSelected = SelectedSources?.Any(source => source.SourceID.Equals(dataSource.Element.SourceID)) ?? false;
                }
            }
            catch (Exception ex)
            {
                Log.Error($"Error while loading sources for the selected tags.", ex);
            }
            finally
            {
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
                FilterSourceInfo.FilterEnabled = FilterSourceInfo.IsFilterEnabled();
                // These notifications run only while FilterSourceInfo is set, so the select-all
                // state and both lists update only then.
                NotifyPropertyChanged(nameof(IsAllSourcesSelected));
                NotifyPropertyChanged(nameof(SourcesView));
                NotifyPropertyChanged(nameof(AvailableSources));
            }
        }

        private void RemoveSourceFromSelected(ISourceTag sourceBeingUnselected)
        {
            // Compares SourceID as strings by value; with no match, a null is passed to Remove.
            var source = SelectedSources.Where(s => string.Equals(s.SourceID, sourceBeingUnselected.SourceID)).FirstOrDefault();
            SelectedSources.Remove(source);
        }

        private void SetAvailableSourceIsSelected(ISourceTag sourceToSet, bool isSelected)
        {
            var source = AvailableSources?.OfType<SelectionItem<ISourceTag>>().Where(source => source.Element != null && string.Equals(source.Element.SourceID, sourceToSet.SourceID)).FirstOrDefault();

            if (source != null)
            {
                source.IsSelected = isSelected;
            }
        }
    }
}
