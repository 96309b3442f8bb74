using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Components.TagSelector;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.DrareDor.Collections;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Models.Interface;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Tabs.Events;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.Filter;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using Dranetia.Phoenix.DrareDor.ViewModel;

namespace Dranetia.Phoenix.DrareDor.Components.Dialogs
{
    public class SourceSelectionViewModel : CommonViewModelBase
    {
        #region Members

        private readonly ISerenityClientService _serClient;
        private readonly IActionDelayer _refreshCollectionViewShortDelayer;

        private readonly ISchedulerFactory _schedulerFactory;
        private bool _isUpdateInProgress;
        private bool _isLoadingSources;
        private bool _refreshSelection;
        private int _tagsLoadVersion;
        private SourceType _resourceType;
        private ISourceTag _lastSelectedSource;
        private ObservableCollection<SelectionItem<ISourceTag>> _availableSources;
        private FilterBaseViewModel _filterSourceBaseModel;
        private ObservableCollection<ISourceTag> _selectedSources;
        private CollectionView _sourcesView;
        private int _sourceCount;
        private string _filterStatusText;
        private string _rowCountStatusText;
        private string _selectionStatusText;
        private PropertyObserver<FilterDeviceModel> _filterDeviceModelPropertyObserver;
        private PropertyObserver<FilterDataSourceViewModel> _filterBaseModelPropertyObserver;
        private PropertyObserver<FilterSituationModel> _filterSituationViewModelPropertyObserver;
        /// <summary>
        /// The filtered list view is rebuilt from AvailableSources each time sources load, and its
        /// sort order is reapplied in the SourcesView setter.
        /// </summary>
        private PropertyObserver<FilterBaseModel> _filterViewModelPropertyObserver;
        private string _selectedSourceListHeader;
        private string _availableSourceListHeader;
        private Type _sourcePropertyType = typeof(string);
        private Type _sourceNamePropertyType = typeof(string);
        private string _sourcePropertyDataGridColumnHeader;
        private bool? _isAllAvailableSourcesSelected = false;
        private ObservableCollection<IReportSourceTreeNode> _availableSourcesTreeCollection;
        private IList<IReportSourceTreeNode> _selectedSourcesTreeCollection;
        private bool _ignoreSelectedSourcesCollectionChangedEvents;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the async command that responds to the loaded event.
        /// </summary>
        public IAsyncCommand LoadedCommand { get; private set; }

        /// <summary>
        /// Gets the command that deselects sources when the 'Deselect' buttons
        /// for the individual sources is pressed.
        /// </summary>
        public ICommand DeselectSourceCommand { get; private set; }
        
        /// <summary>
        /// Gets the command that selects sources when the 'Select' buttons
        /// for the individual sources is pressed.
        /// </summary>
        public ICommand SelectSourceCommand { get; private set; }

        /// <summary>
        /// Gets the close command.
        /// </summary>
        public ICommand CloseCommand { get; private set; }

        /// <summary>
        /// Gets the command used to toggle the selection of all items in the available sources list
        /// </summary>
        public ICommand SelectAllSourceCommand { get; private set; }

        /// <summary>
        /// Command to toggle the visibility and IsChecked state of all visible <see cref="IReportSourceTreeNode.IsVisible"/>
        /// </summary>
        public ICommand ToggleAllAvailableTreeSourcesSelectedCommand { get; }

        /// <summary>
        /// Gets the source property type.
        /// </summary>
        public Type SourcePropertyType
        {
            get => _sourcePropertyType;
            set => Set(ref _sourcePropertyType, value);
        }

        /// <summary>
        /// Gets or sets the type of the source name property.
        /// </summary>
        public Type SourceNamePropertyType
        {
            get => _sourceNamePropertyType;
            set => Set(ref _sourceNamePropertyType, value);
        }

        /// <summary>
        /// Gets and sets the title/header for selected source list.
        /// </summary>
        public string SelectedSourceListHeader
        {
            // The count is appended on read, so anything that changes SelectedSources must raise
            // "SelectedSourceListHeader" itself. A null collection shows (0).
            get => $"{_selectedSourceListHeader} ({SelectedSources?.Count ?? 0})";
            set => Set(ref _selectedSourceListHeader, value);
        }
        
        /// <summary>
        /// Gets and sets the title/header for available source list.
        /// </summary>
        public string AvailableSourceListHeader
        {
            get => _availableSourceListHeader;
            set => Set(ref _availableSourceListHeader, value);
        }

        /// <summary>
        /// Gets a value which indicates whether the source icon data grid column should be visible.
        /// </summary>
        public bool IsSourceIconDataGridColumnVisible
        {
            get => SourceType == SourceType.DATASOURCE;
        }
               
        /// <summary>
        /// Gets or sets the tag resource type.
        /// </summary>
        public SourceType SourceType
        {
            get => _resourceType;
            set
            {
                Set(ref _resourceType, value);
                NotifyPropertyChanged("IsSourceIconDataGridColumnVisible");
                NotifyPropertyChanged("IsSourcePropertyDataGridColumnVisible");
            }
        }
      
        /// <summary>
        /// Gets the state of IsChecked of all available children sources.
        /// </summary>
        public bool? IsAllSourcesSelected
        {
            get
            {
                // Note: PG-17053 this code uses SourcesView because it contains the correct children checked values.
                // Internally, SelectionItem<T> does not use INotifyPropertyChanged, instead it is checked here
                // for the property values (IsSelected) of each child in SourcesView.
                return (SourcesView?.OfType<SelectionItem<ISourceTag>>() ?? new List<SelectionItem<ISourceTag>>()).ToList().GetSelectionState(child => child.IsSelected);
            }
        }

        public ISourceTag LastSelectedSource
        {
            get => _lastSelectedSource;
            set => Set(ref _lastSelectedSource, value);
        }

        /// <summary>
        /// Gets a value which indicates whether the filter hint message should be shown.
        /// </summary>
        public bool ShowEmptyFilterHintMessage
        {
            // The hint shows only when a filter is active and at least one source exists. The hint
            // is then explained by the filter, not by an empty source list.
            get { return (FilterSourceInfo?.FilterEnabled ?? false) && TotalItemCount > 0; }
        }
        
        /// <summary>
        /// Gets and sets the source filter criteria.
        /// </summary>
        public FilterBaseViewModel FilterSourceInfo
        {
            get => _filterSourceBaseModel;
            set
            {
                _filterSourceBaseModel = value;
                NotifyPropertyChanged("FilterSourceInfo");
            }
        }

        public bool IsUpdateInProgress
        {
            get => _isUpdateInProgress;
            set => Set(ref _isUpdateInProgress, value);
        }

        public ObservableCollection<ISourceTag> SelectedSources
        {
            get => _selectedSources;
            set
            {
                // Unsubscribe from the previous collection change event as we are changing the collection
                var oldSelectedSources = _selectedSources;
                // Set returns false for the same instance, so handlers are only moved when the
                // reference changes. This avoids subscribing twice to one collection.
                if (Set(ref _selectedSources, value))
                {
                    if(oldSelectedSources != null)
                    {
                        oldSelectedSources.CollectionChanged -= SelectedSourcesCollectionChanged;
                    }

                    if (_selectedSources != null)
                    {
                        _selectedSources.CollectionChanged += SelectedSourcesCollectionChanged;
                    }
                    
                    // Replacing the collection raises no CollectionChanged event, so the grouped
                    // tree is rebuilt here instead.
                    UpdateSelectedSourcesTreeCollection();
                }
            }
        }

        public ObservableCollection<SelectionItem<ISourceTag>> AvailableSources
        {
            get => _availableSources;
            set => Set(ref _availableSources, value);
        }

        private int TotalItemCount
        {
            get { return AvailableSources?.Count ?? 0; }
        }

        /// <summary>
        /// Gets and sets the ICollectionView that holds the available sources.
        /// </summary>
        public CollectionView SourcesView
        {
            get => _sourcesView;
            set
            {
                // Set runs before the sort descriptions are added, so bindings see the new view
                // briefly unsorted. A null view only clears the field.
                Set(ref _sourcesView, value);
                // Selected rows sort first, then rows sort by name. The descriptions are added on
                // every set, so reassigning the same view instance would add duplicate sort keys.
                // Callers always pass a new ListCollectionView.
                _sourcesView?.SortDescriptions.Add(new SortDescription("IsSelected", ListSortDirection.Descending));
                _sourcesView?.SortDescriptions.Add(new SortDescription("Element.SourceName", ListSortDirection.Ascending));
            }
        }

        public bool IsLoadingSources
        {
            get => _isLoadingSources;
            set
            {
                if (_isLoadingSources != value)
                {
                    _isLoadingSources = value;
                    NotifyPropertyChanged("IsLoadingSources");
                }
            }
        }

        public string FilterStatusText
        {
            get => _filterStatusText;
            set => Set(ref _filterStatusText, value);
        }

        public string RowCountStatusText
        {
            get => _rowCountStatusText;
            set => Set(ref _rowCountStatusText, value);
        }

        public string SelectionStatusText
        {
            get => _selectionStatusText;
            set => Set(ref _selectionStatusText, value);
        }

        #endregion

        public Func<bool, IList<ITagModel>, Task<LoadAvailableSourcesResult>> LoadSourceAction { get; set; }
        
        public Func<SelectionItem<ISourceTag>, bool> FilterSourceViewAction { get; set; }

        public bool IsSourcePropertyDataGridColumnVisible =>
            SourceType != SourceType.USER &&
            SourceType != SourceType.DATA_STORAGE &&
            SourceType != SourceType.DEVICE &&
            SourceType != SourceType.ROLE &&
            SourceType != SourceType.TIME_TABLE &&
            SourceType != SourceType.COUNTING_LINES;

        public string SourcePropertyDataGridColumnHeader
        {
            get => _sourcePropertyDataGridColumnHeader;
            set => Set(ref _sourcePropertyDataGridColumnHeader, value);
        }
        
        /// <summary>
        /// Gets or sets the collection of devices and device path nodes that are available.
        /// When set, it will sync the <see cref="IsAllAvailableTreeSourcesSelected"/> property.
        /// </summary>
        public ObservableCollection<IReportSourceTreeNode> AvailableSourcesTreeCollection
        {
            get => _availableSourcesTreeCollection;
            set
            {
                if (Set(ref _availableSourcesTreeCollection, value))
                    SyncIsAllAvailableTreeSourcesSelected();
            }
        }

        /// <summary>
        /// Gets or sets the collection of selected report source devices and nodes.
        /// </summary>
        public IList<IReportSourceTreeNode> SelectedSourcesTreeCollection
        {
            get => _selectedSourcesTreeCollection;
            set => Set(ref _selectedSourcesTreeCollection, value);
        }

        /// <summary>
        /// Gets or sets the state of the visible available tree sources' IsChecked value.
        /// This is the three-state result from <see cref="CountingLineReportSourceParentModel.GetIsCheckedFromVisibleChildren" />
        /// </summary>
        public bool? IsAllAvailableTreeSourcesSelected
        {
            get => _isAllAvailableSourcesSelected;
            set => Set(ref _isAllAvailableSourcesSelected, value);
        }

        #region Constructor

        public SourceSelectionViewModel(ISerenityClientService serClient, ISchedulerFactory schedulerFactory)
        {
            _serClient = serClient;
            _schedulerFactory = schedulerFactory;
            // Filter changes are coalesced, so typing in the filter box refreshes the views once
            // after 333 ms of quiet rather than on every keystroke.
            _refreshCollectionViewShortDelayer = _schedulerFactory.GetActionDelayer(TimeSpan.FromMilliseconds(333), false, true);
            _availableSources = new ObservableCollection<SelectionItem<ISourceTag>>();

            this.LoadedCommand = new AsyncDelegateCommand(this.ExecuteLoadCommand);
            this.DeselectSourceCommand = new RelayCommand<object>(ExecuteDeselectSourceCommand, CanExecuteDeselectSourceCommand);
            this.SelectSourceCommand = new RelayCommand<object>(ExecuteSelectSourceCommand, CanExecuteSelectSourceCommand);
            this.SelectAllSourceCommand = new RelayCommand<bool>(ExecuteSelectAllSourceCommand, CanExecuteSelectAllSourceCommand);
            ToggleAllAvailableTreeSourcesSelectedCommand = new RelayCommand(ExecuteToggleAllAvailableTreeSourcesSelectedCommand);
        }

        public void SetupPropertyObservers()
        {
            // Which filter model is observed depends on SourceType. The DEVICE and DATASOURCE
            // branches cast without null checks, so they require FilterSourceInfo to hold the
            // matching filter type before load.
            switch (SourceType)
            {
                case SourceType.DEVICE:
                    _filterDeviceModelPropertyObserver = new PropertyObserver<FilterDeviceModel>(FilterSourceInfo.FilterDetails as FilterDeviceModel)
                        .RegisterHandler(deviceModel => deviceModel.FilterText, x => RefreshCollectionViews())
                        .RegisterHandler(deviceModel => deviceModel.DeviceType, x => RefreshCollectionViews())
                        .RegisterHandler(x => x.DeviceState, x => RefreshCollectionViews())
                        .RegisterHandler(deviceModel => deviceModel.CommissionStatus, x => RefreshCollectionViews())
                        .RegisterHandler(deviceModel => deviceModel.AuthenticationStatus, x => RefreshCollectionViews())
                        .RegisterHandler(deviceModel => deviceModel.SelectedTags, x => RefreshCollectionViews());

                    // Tag changes in the device filter reload sources through
                    // SelectedDeviceTagsChanged instead of only refreshing the view.
                    if ((FilterSourceInfo.FilterDetails as FilterDeviceModel).SelectedTags != null)
                    {
                         (FilterSourceInfo.FilterDetails as FilterDeviceModel).SelectedTags.CollectionChanged += SelectedDeviceTagsChanged;
                    }
                    break;

                case SourceType.DATASOURCE:

                    _filterBaseModelPropertyObserver = new PropertyObserver<FilterDataSourceViewModel>(FilterSourceInfo as FilterDataSourceViewModel)
                        .RegisterHandler(x => x.SelectedDataSourceType, x => RefreshCollectionViews())
                        .RegisterHandler(x => x.FilterText, x => RefreshCollectionViews());

                    if ((FilterSourceInfo as FilterDataSourceViewModel).SelectedTags != null)
                    {
                        (FilterSourceInfo as FilterDataSourceViewModel).SelectedTags.CollectionChanged += SelectedTagsChanged;
                    }

                    break;

                case SourceType.SITUATION:
                    var filterModel = (FilterSourceInfo as FilterSituationsViewModel)?.FilterDetails as FilterSituationModel;
                    if (filterModel != null)
                    {
                        _filterSituationViewModelPropertyObserver = new PropertyObserver<FilterSituationModel>(filterModel)
                            .RegisterHandler(x => x.SituationCategory, x => RefreshCollectionViews())
                            .RegisterHandler(x => x.FilterText, x => RefreshCollectionViews());
                    }
                    break;
                case SourceType.USER:
                case SourceType.DATA_STORAGE:
                case SourceType.USER_ACTION:
                case SourceType.DRAWING:
                case SourceType.ROLE:
                case SourceType.TIME_TABLE:
                case SourceType.RELAY_OUTPUT:
                case SourceType.MONITOR:
                case SourceType.COUNTING_LINES:
                    var filterBaseModel = (FilterSourceInfo as FilterViewModel)?.FilterDetails;
                    if (filterBaseModel != null)
                    {
                        _filterViewModelPropertyObserver = new PropertyObserver<FilterBaseModel>(filterBaseModel)
                            .RegisterHandler(x => x.FilterText, x => RefreshCollectionViews());
                    }
                    break;
            }
        }

        /// <summary>
        /// Cleanup does not unregister _filterViewModelPropertyObserver.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();
            if (_filterDeviceModelPropertyObserver != null)
            {
                _filterDeviceModelPropertyObserver
                    .UnregisterHandler(deviceModel => deviceModel.FilterText)
                    .UnregisterHandler(deviceModel => deviceModel.DeviceType)
                    .UnregisterHandler(x => x.DeviceState)
                    .UnregisterHandler(deviceModel => deviceModel.CommissionStatus)
                    .UnregisterHandler(deviceModel => deviceModel.AuthenticationStatus)
                    .UnregisterHandler(deviceModel => deviceModel.SelectedTags);
            }

            if (_filterBaseModelPropertyObserver != null)
            {
                _filterBaseModelPropertyObserver
                    .UnregisterHandler(x => x.SelectedDataSourceType)
                    .UnregisterHandler(x => x.FilterText);
            }
            
            if ((FilterSourceInfo as FilterDataSourceViewModel)?.SelectedTags != null)
            {
                (FilterSourceInfo as FilterDataSourceViewModel).SelectedTags.CollectionChanged -= SelectedTagsChanged;
            }

            if ((((FilterSourceInfo as FilterDeviceViewModel)?.FilterDetails as FilterDeviceModel))?.SelectedTags != null)
            {
                (((FilterSourceInfo as FilterDeviceViewModel).FilterDetails as FilterDeviceModel)).SelectedTags.CollectionChanged -= SelectedDeviceTagsChanged;
            }
            
            if (_filterSituationViewModelPropertyObserver != null)
            {
                _filterSituationViewModelPropertyObserver
                    .UnregisterHandler(x => x.SituationCategory)
                    .UnregisterHandler(x => x.FilterText);
            }
        }

        private void RefreshCollectionViews()
        {
            // The delayer may run this later than the trigger. The loading flag is captured so
            // that a load already in progress is not reported as finished here.
            _refreshCollectionViewShortDelayer.Execute(() =>
            {                
                var isLoadingSources = IsLoadingSources;
                IsLoadingSources = true;

                SourcesView?.Refresh();
                ApplyAvailableSourcesTreeCollectionFilter();
                RefreshFilterAndSelectionStatus();

                if(!isLoadingSources)
                    IsLoadingSources = false;
            });
        }

        #endregion

        #region Loaded Command

        private async Task ExecuteLoadCommand()
        {
            // Sources must load before the observers attach, because loading assigns SourcesView,
            // which the refresh handlers use.
            await GetAvailableSourceList(true);
            SetupPropertyObservers();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Gets all available source list that can be based on the selected tag(s).
        /// </summary>
        public async Task GetAvailableSourceList(bool refreshSelection = false)
        {
            switch (SourceType)
            {
                case SourceType.DEVICE:
                    {
                        var filterDevice = (FilterSourceInfo.FilterDetails as FilterDeviceModel);
                        var deviceTagList = filterDevice.SelectedTags.OfType<ITagModel>().ToList();
                        // LoadSourceAction must be set. With a null action, awaiting the null task
                        // throws NullReferenceException.
                        var availableSelectionItems = await LoadSourceAction?.Invoke(refreshSelection, deviceTagList);
                        AvailableSources = availableSelectionItems.AvailableSources;
                    }
                    break;

                case SourceType.DATASOURCE:
                    {
                        var tags = (FilterSourceInfo as FilterDataSourceViewModel).SelectedTags;
                        var result = await LoadSourceAction?.Invoke(refreshSelection, tags);
                        AvailableSources = result.AvailableSources;
                    }
                    break;

                case SourceType.SITUATION:
                case SourceType.USER:
                case SourceType.DATA_STORAGE:
                case SourceType.USER_ACTION:
                case SourceType.DRAWING:
                case SourceType.ROLE:
                case SourceType.TIME_TABLE:
                case SourceType.RELAY_OUTPUT:
                case SourceType.MONITOR:
                case SourceType.COUNTING_LINES:
                    {
                        var result = await LoadSourceAction?.Invoke(refreshSelection, null);
                        AvailableSources = result.AvailableSources;
                        AvailableSourcesTreeCollection = result.TreeCollection;
                        break;
                    }

                default:
                    AvailableSources = new ObservableCollection<SelectionItem<ISourceTag>>();
                    break;
            }

            // _sourceCount keeps the unfiltered total for the "x of y" row status. Tag reloads
            // only update it when no tag is selected, so a tag-filtered load does not shrink the
            // total.
            _sourceCount = AvailableSources.Count;
            SourcesView = new ListCollectionView(AvailableSources);

            // A new view starts without a filter, so the filter is reapplied to every view the
            // load creates.
            ApplyReportSourceFilter();
            RefreshFilterAndSelectionStatus();
        }

        /// <summary>
        /// Enables the select all button if there are source available.
        /// </summary>
        /// <param name="isChecked">Indicates the "Check" status.</param>
        /// <returns>True if no update is in progress and sources are shown.</returns>
        private bool CanExecuteSelectAllSourceCommand(bool isChecked)
        {
            return !IsUpdateInProgress && (SourcesView?.Count ?? 0) > 0;
        }

        /// <summary>
        /// Selects or deselects all sources displayed.
        /// Note: This only affects sources in <see cref="SourcesView" />.
        /// It does not affect sources in other states such as <see cref="AvailableSourcesTreeCollection" />.
        /// </summary>
        /// <param name="isChecked">True if "Select All" should select all sources in <see cref="SourcesView" />.
        /// False if "Select All" should select none.</param>
        private void ExecuteSelectAllSourceCommand(bool isChecked)
        {
            var sourcesView = SourcesView?.OfType<SelectionItem<ISourceTag>>() ?? new List<SelectionItem<ISourceTag>>();
            foreach (SelectionItem<ISourceTag> source in sourcesView)
            {
                var profileSource = source.Element;
                if (isChecked)
                {
                    if (!source.IsSelected)
                    {
                        // Items are compared by selection flag before it is set, so
                        // already-selected items are not added twice.
                        SelectedSources.Add(profileSource);
                    }
                }
                else
                {
                    if (source.IsSelected)
                    {
                        RemoveSourceFromSelected(profileSource);
                    }
                }

                source.IsSelected = isChecked;
            }

            // Sorting the collection by source name after the select all
            if (isChecked)
                SelectedSources = new ObservableCollection<ISourceTag>(SelectedSources.OrderBy(x => x.SourceName));

            NotifyPropertyChanged("SelectedSourceListHeader");
        }

        /// <summary>
        /// Enables the deselect command if a source is selected.
        /// </summary>
        /// <param name="parameter">The source to deselect.</param>
        /// <returns>True if the parameter is not null.</returns>
        private bool CanExecuteDeselectSourceCommand(object parameter)
        {
            return parameter != null;
        }

        /// <summary>
        /// Selects or deselects the given source to or from the list of selected sources.
        /// </summary>
        /// <param name="parameter">The source to select or deselect</param>
        private void ExecuteSelectSourceCommand(object parameter)
        {
            if (parameter is SelectionItem<ISourceTag> item)
            {
                try
                {
                    if (item.IsSelected)
                    {
                        // The command runs after the checkbox binding has already flipped
                        // IsSelected, so the flag tells whether this was a select or a deselect.
                        SelectedSources.Add(item.Element);

                        // Sorting the collection by source name after every new added or selected row
                        SelectedSources = new ObservableCollection<ISourceTag>(
                            SelectedSources.OrderBy(x => x.SourceName));

                        LastSelectedSource = item.Element;
                    }
                    else
                    {
                        RemoveSourceFromSelected(item.Element);
                    }

                    NotifyPropertyChanged("IsAllSourcesSelected");
                    NotifyPropertyChanged("SelectedSourceListHeader");
                }
                catch (Exception ex)
                {
                    Log.Error("Error while selecting  a source", ex);
                }
            }
            else if (parameter is IReportSourceTreeNode devicePresetSource)
            {
                // Parent nodes can have three checkbox states: false (unchecked), true (checked) and null (partially checked).
                // The partially checked state is ignored.
                if (!devicePresetSource.IsChecked.HasValue)
                    return;

                // Ignore SelectedSources change events when we notify SelectedSourcesCollection is changed.
                // That way we can run SelectedSources.OrderBy without triggering UpdateSelectedSourcesTreeCollection
                _ignoreSelectedSourcesCollectionChangedEvents = true;
                try
                {
                    if (devicePresetSource.IsChecked.Value)
                    {
                        TreeNodeSelected(devicePresetSource);

                        // orders the sources lexicographically
                        var lastSelectedSource = SelectedSources.LastOrDefault();
                        SelectedSources = new ObservableCollection<ISourceTag>(SelectedSources.OrderBy(x => x.SourceName));
                        LastSelectedSource = lastSelectedSource;
                    }
                    else
                    {
                        TreeNodeDeselected(devicePresetSource);
                    }
                }
                finally
                {
                    NotifyPropertyChanged("IsAllSourcesSelected");
                    NotifyPropertyChanged("SelectedSourceListHeader");
                    _ignoreSelectedSourcesCollectionChangedEvents = false;
                    UpdateSelectedSourcesTreeCollection();
                    SyncIsAllAvailableTreeSourcesSelected();
                }
            }
        }

        /// <summary>
        /// Recursion adds only leaf sources. Hidden children are skipped, so a checked device adds
        /// only rows that pass the current filter.
        /// </summary>
        private void TreeNodeSelected(IReportSourceTreeNode treeNode)
        {
            // If this is an ISourceTag, add it
            if (treeNode is ISourceTag selectedSource)
            {
                if (!SelectedSources.Any(s => string.Equals(s.SourceID, selectedSource.SourceID)))
                    SelectedSources.Add(selectedSource);
            }
            // else if it is a device or preset, then add all its children
            else if (treeNode is IReportSourceParentTreeNode parent)
            {
                foreach (var child in parent.VisibleChildren)
                {
                    TreeNodeSelected(child);
                }
            }
        }

        private void TreeNodeDeselected(IReportSourceTreeNode treeNode)
        {
            // If this is an ISourceTag, remove it
            if (treeNode is ISourceTag selectedSource)
            {
                RemoveSourceFromSelected(selectedSource);
            }
            // else if it is a device or preset, then remove all its children
            else if (treeNode is IReportSourceParentTreeNode parent)
            {
                foreach (var child in parent.VisibleChildren)
                {
                    TreeNodeDeselected(child);
                }                
            }
        }
        
        /// <summary>
        /// Enables the select command if the parameter is not null.
        /// </summary>
        /// <param name="parameter">The source to select.</param>
        /// <returns>True if the parameter is not null.</returns>
        private bool CanExecuteSelectSourceCommand(object parameter)
        {
            return parameter != null;
        }


        /// <summary>
        /// Method that will deselect a source.
        /// </summary>
        /// <param name="parameter">Source to deselect.</param>
        private void ExecuteDeselectSourceCommand(object parameter)
        {
            try
            {
                if (parameter is ISourceTag bindableCamera)
                {
                    
                    RemoveSourceFromSelected(bindableCamera);
                    SetAvailableSourceIsSelected(bindableCamera, false);
                    
                    // A tag that is also a tree node has its checkbox cleared too, so the
                    // available tree does not show it as still checked.
                    if (parameter is IReportSourceTreeNode deviceOrPreset)
                    {
                        deviceOrPreset.IsChecked = false; 
                        SyncIsAllAvailableTreeSourcesSelected();
                    }

                    NotifyPropertyChanged("IsAllSourcesSelected");
                    NotifyPropertyChanged("SelectedSourceListHeader");
                }
            }
            catch (Exception ex)
            {
                Log.Error("Error while deselecting a source.", ex);
            }
        }

        private void ApplyReportSourceFilter()
        {
            try
            {
                if (SourcesView != null)
                {
                    if (FilterSourceViewAction == null)
                    {
                        SourcesView.Filter = null;
                    }
                    else
                    {
                        SourcesView.Filter = source =>
                            FilterSourceViewAction(source as SelectionItem<ISourceTag>);
                    }
                }
            }
            catch (Exception fe)
            {
                Log.DebugException("Exception occurred while applying filter", fe);
            }
        }
        
        private void ApplyAvailableSourcesTreeCollectionFilter()
        {
            if (AvailableSourcesTreeCollection?.Any() == true)
            {
                var filterText = FilterSourceInfo.FilterDetails.FilterText?.Trim();
                foreach (var item in AvailableSourcesTreeCollection)
                {
                    item.CheckVisibility(filterText);
                }
                // For tree data, the filter state comes only from the text. Empty or whitespace
                // text counts as no filter.
                FilterSourceInfo.FilterEnabled = filterText.HasValue();

                SyncIsAllAvailableTreeSourcesSelected();
            }
        }

        /// <summary>
        /// This is async void, so the finally block is what guarantees the loading flag is cleared
        /// when the load throws; a load that a later one has overtaken is dropped.
        /// </summary>
        private async void SelectedTagsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {            
            var loadVersion = ++_tagsLoadVersion;
            IsLoadingSources = true;

            try
            {
                // Reloads after a tag change pass false, so the loader does not reset the
                // selection. Selection is restored below by matching SourceID.
                _refreshSelection = false;

                // After the loading of the selected tags, the sources will be filtered by the selected tags.
                // So it is better to get rest of the values (Which needs to be shown after the reset of the values)
                // to a variable before resetting the values from the tag selection.
                RefreshFilterAndSelectionStatus();

                var selectedTags = (FilterSourceInfo as FilterDataSourceViewModel).SelectedTags;
                var result = await LoadSourceAction?.Invoke(_refreshSelection, selectedTags);
                if (loadVersion != _tagsLoadVersion)
                {
                    return;
                }

                AvailableSources = result.AvailableSources;

                if (!selectedTags.Any())
                {
                    _sourceCount = AvailableSources.Count;
                }

                SourcesView = new ListCollectionView(AvailableSources);
                ApplyReportSourceFilter();

                // Selection is matched by SourceID rather than by reference, because the reload
                // returns new tag instances.
                foreach (SelectionItem<ISourceTag> dataSource in AvailableSources)
                {
                    dataSource.IsSelected =
                        SelectedSources?.Any(source => dataSource.Element != null && string.Equals(source.SourceID, dataSource.Element.SourceID)) == true;
                }
            }
            catch (Exception ex)
            {
                Log.Error("Error while loading sources for the selected tags.", ex);
            }
            finally
            {
                if (loadVersion == _tagsLoadVersion)
                {
                    RefreshFilterAndSelectionStatus();

                    IsLoadingSources = false;
                    NotifyPropertyChanged("IsAllSourcesSelected");
                }
            }
        }

        private async void SelectedDeviceTagsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var loadVersion = ++_tagsLoadVersion;
            try
            {
                _refreshSelection = false;
                IsLoadingSources = true;

                // After the loading of the selected tags, the sources will be filtered by the selected tags.
                // So it is better to get rest of the values (Which needs to be shown after the reset of the values)
                // to a variable before resetting the values from the tag selection.
                RefreshFilterAndSelectionStatus();

                var selectedTags = (FilterSourceInfo.FilterDetails as FilterDeviceModel).SelectedTags.OfType<ITagModel>().ToList();
                var availableSelectionItems = await LoadSourceAction?.Invoke(_refreshSelection, selectedTags);
                if (loadVersion != _tagsLoadVersion)
                {
                    return;
                }

                AvailableSources = availableSelectionItems.AvailableSources;

                if (!selectedTags.Any())
                {
                    _sourceCount = AvailableSources.Count;
                }
                
                SourcesView = new ListCollectionView(AvailableSources);
                ApplyReportSourceFilter();

                foreach (SelectionItem<ISourceTag> device in AvailableSources)
                {
                    device.IsSelected = SelectedSources?.Any(source => device.Element != null && string.Equals(source.SourceID, device.Element.SourceID)) == true;
                }
            }
            catch (Exception ex)
            {
                Log.Error("Error while loading sources for the selected tags.", ex);
            }
            finally
            {
                if (loadVersion == _tagsLoadVersion)
                {
                    RefreshFilterAndSelectionStatus();

                    IsLoadingSources = false;
                    NotifyPropertyChanged("IsAllSourcesSelected");
                }
            }
        }

        private int GetAvailableSourcesTreeCollectionVisibleCount(IEnumerable<IReportSourceTreeNode> children)
        {
            var countChildren = 0;
            foreach (var child in children)
            {
                // Parent nodes are not counted themselves, only visible leaf sources at any depth.
                // For example, a device with one preset holding two visible lines and one hidden
                // line counts 2.
                if (child is ISourceTag && child.IsVisibleSelf)
                {
                    countChildren++;
                }
                
                if (child is IReportSourceParentTreeNode parent)
                {
                    var parentCount = GetAvailableSourcesTreeCollectionVisibleCount(parent.Children);
                    countChildren += parentCount;
                }
            }

            return countChildren;
        }

        private void RefreshFilterAndSelectionStatus()
        {
            var selectedCount = 0;
            if (SourcesView != null)
            {
                var selectedItems = SourcesView.OfType<SelectionItem<ISourceTag>>().Where(s => s.IsSelected).Select(s => s.Element);
                if (selectedItems != null)
                {
                    selectedCount = selectedItems.Count();
                }
            }

            if (FilterSourceInfo != null)
            {
                int totalCount;
                
                // If the tree table is used, update status by counting the available children 
                // in the tree. SourcesView will not contain all the rows at this point
                if (AvailableSourcesTreeCollection != null)
                    totalCount = GetAvailableSourcesTreeCollectionVisibleCount(AvailableSourcesTreeCollection);
                else
                    totalCount = SourcesView?.Count ?? 0;

                // A zero or unset _sourceCount falls back to the current number of available
                // sources.
                var sourceCount = _sourceCount <= 0 ? AvailableSources?.Count ?? 0 : _sourceCount;
                
                FilterStatusText = FilterSourceInfo.FilterEnabled ? PhoenixStrings.FilterOnStatusLabel : PhoenixStrings.FilterOffStatusLabel;
                RowCountStatusText = string.Format(PhoenixStrings.RowCountStatusLabel, totalCount, sourceCount);
                SelectionStatusText = string.Format(PhoenixStrings.SelectionStatusLabel, selectedCount);
                
                NotifyPropertyChanged("FilterSourceInfo");
                NotifyPropertyChanged("ShowEmptyFilterHintMessage");
                NotifyPropertyChanged("IsAllSourcesSelected");
            }
        }
        
        public void RefreshSelectedSourceListHeader()
        {
            NotifyPropertyChanged("SelectedSourceListHeader");
        }

        private void RemoveSourceFromSelected(ISourceTag sourceBeingUnselected)
        {
            // Removal matches by SourceID, so a different instance of the same source is removed.
            // When no match is found, Remove(null) leaves the collection unchanged.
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
        
        private void SelectedSourcesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // If SelectedSources changed, update the selected sources tree
            if(!_ignoreSelectedSourcesCollectionChangedEvents)
            {
                UpdateSelectedSourcesTreeCollection();
            }
        }

        /// <summary>
        /// Creates the tree device/preset/source bindings for the listbox.
        /// Only use this if the source type is counting lines and you want to show them
        /// grouped under devices and presets.
        /// </summary>
        private void UpdateSelectedSourcesTreeCollection()
        {
            // only use this for counting lines
            if (SourceType != SourceType.COUNTING_LINES)
                return;
            
            var collection = new List<IReportSourceTreeNode>();
            var dictionary = new Dictionary<string, IReportSourceParentTreeNode>();
            var presets = new Dictionary<string, IReportSourceParentTreeNode>();

            // A source whose parent has its own parent is grouped as device, then preset, then
            // source. A source with only a parent goes directly under its device. A source with no
            // parent is not shown in the grouped tree.
            foreach (var selectedSource in SelectedSources.OfType<IReportSourceTreeNode>())
            {
                IReportSourceTreeNode device, preset = null;

                if (selectedSource.Parent?.Parent != null)
                {
                    preset = selectedSource.Parent;
                    device = selectedSource.Parent.Parent;
                }
                else if (selectedSource.Parent != null)
                {
                    device = selectedSource.Parent;
                }
                else
                {
                    // skip this
                    continue;
                }

                var deviceId = device.SourceID;
                if (!dictionary.TryGetValue(deviceId, out var parent))
                {
                    parent = new CountingLineReportSourceParentModel(
                        device.SourceID, 
                        device.Caption,
                        CountingLineReportSourceParentNodeType.Device);

                    dictionary.Add(deviceId, parent);
                    collection.Add(parent);
                }

                if (preset == null)
                {
                    parent.Children.Add(selectedSource);
                }
                else
                {
                    // Preset keys include the device ID, so equal preset IDs on different devices
                    // form separate groups.
                    var presetId = device.SourceID + "_" + preset.SourceID;
                    if (!presets.TryGetValue(presetId, out var presetReportParent))
                    {
                        presetReportParent = new CountingLineReportSourceParentModel(
                            preset.SourceID, 
                            preset.Caption, 
                            CountingLineReportSourceParentNodeType.Preset)
                        {
                            Parent = parent
                        };

                        presets.Add(presetId, presetReportParent);
                        parent.Children.Add(presetReportParent);
                    }

                    presetReportParent.Children.Add(selectedSource);
                }
            }

            foreach (var parent in dictionary.Values)
            {
                parent.SortChildren();
            }
            
            foreach (var preset in presets.Values)
            {
                preset.SortChildren();
            }

            SelectedSourcesTreeCollection = collection
                // Sort by the caption ascending.
                .OrderBy(rs => rs.Caption)
                .ToList();
        }
        
        private void ExecuteToggleAllAvailableTreeSourcesSelectedCommand()
        {
            // Whatever IsAllAvailableTreeSourcesSelected is, we want the opposite
            // We don't use a ternary because of the Nullable
            var toggleValue = IsAllAvailableTreeSourcesSelected.HasValue 
                              && !IsAllAvailableTreeSourcesSelected.Value;

            if (AvailableSourcesTreeCollection != null)
            {
                // Get the visible children of each available device Treenode collection
                var visibleChildrenDevices = AvailableSourcesTreeCollection
                    .Where(rs => rs.IsVisibleChildOrSelf);

                foreach (var childDevice in visibleChildrenDevices)
                {
                    // The checkbox is set before the command runs, because the command reads
                    // IsChecked to decide between add and remove.
                    childDevice.IsChecked = toggleValue;
                    // This needs to execute because it adds/removes from the list of sources to save
                    SelectSourceCommand.ExecuteIfCan(childDevice);
                }
            }

            IsAllAvailableTreeSourcesSelected = toggleValue;
        }

        /// <summary>
        /// Sets <see cref="IsAllAvailableTreeSourcesSelected" /> to the three-state value
        /// from <see cref="CountingLineReportSourceParentModel.GetIsCheckedFromVisibleChildren" />
        /// </summary>
        private void SyncIsAllAvailableTreeSourcesSelected()
        {
            if (AvailableSourcesTreeCollection?.Any() == true)
                IsAllAvailableTreeSourcesSelected = 
                    CountingLineReportSourceParentModel.GetIsCheckedFromVisibleChildren(
                        AvailableSourcesTreeCollection);
            else
                IsAllAvailableTreeSourcesSelected = false;
        }

        #endregion
    }
}
