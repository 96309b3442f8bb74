/*
 * Drives a pickable list of sources for relay settings. Whoever owns the view model assigns
 * LoadSourceAction and FilterSourceViewAction. GetAvailableSourceList then wraps the loaded items
 * in a ListCollectionView that shows selected items first and is filtered by that delegate. The
 * select, deselect and select-all commands keep each item's IsSelected flag in step with the
 * SelectedSources collection, matching entries by SourceID. Edits to the filter model's text or
 * device type schedule a delayed refresh of the view and of the FilterEnabled and
 * IsAllSourcesSelected state. Cleanup unhooks those handlers before clearing the filter.
 */
namespace Dranetia.Phoenix.DrareDor.Tabs.Rules.Responses
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Input;

    using GalaSoft.MvvmLight.Command;
    using Dranetia.Phoenix.Common.Extensions;
    using Dranetia.Phoenix.Common.Logging;
    using Dranetia.Phoenix.Common.Model;
    using Dranetia.Phoenix.Common.Threading;
    using Dranetia.Phoenix.Common.Util;
    using Dranetia.Phoenix.DrareDor.Collections;
    using Dranetia.Phoenix.DrareDor.Components.Dialogs;
    using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.Filter;
    using Dranetia.Phoenix.DrareDor.ViewModel;

    public class RelaySettingsViewModel : FilterBaseViewModel
    {
        private const string APPLICATION_NAME = "VxToolbox";
        /// <summary>
        /// Device types offered by AvailableTypes. CouchDefault doubles as the "no device type
        /// filter" value: the clear-device-type command resets the filter to it.
        /// </summary>
        private readonly List<Enum> _availableTypes = new List<Enum> { DeviceType.CouchDefault, DeviceType.Camera, DeviceType.EncoderRelayOutput };
        private ObservableCollection<SelectionItem<ISourceTag>> _availableSources;
        private ObservableCollection<ISourceTag> _selectedSources;
        private CollectionView _sourcesView;
        private readonly PropertyObserver<FilterDeviceModel> _filterDevicePropertyObserver;
        private readonly IActionDelayer _refreshCollectionViewShortDelayer;
        private bool _isLoadingSources;

        /// <summary>
        /// Constructor
        /// </summary>
        public RelaySettingsViewModel(ISchedulerFactory schedulerFactory)
        {
            // Refreshes triggered by filter edits are not run immediately; RefreshCollectionViews
            // passes them to this delayer, which uses a 333 ms interval.
            _refreshCollectionViewShortDelayer = schedulerFactory.GetActionDelayer(TimeSpan.FromMilliseconds(333), false, true);

            _availableSources = new ObservableCollection<SelectionItem<ISourceTag>>();
            _selectedSources = new ObservableCollection<ISourceTag>();

            DeselectSourceCommand = new RelayCommand<object>(ExecuteDeselectSourceCommand, CanExecuteDeselectSourceCommand);
            SelectSourceCommand = new RelayCommand<SelectionItem<ISourceTag>>(ExecuteSelectSourceCommand, CanExecuteSelectSourceCommand);
            SelectAllSourceCommand = new RelayCommand<bool>(ExecuteSelectAllSourceCommand, CanExecuteSelectAllSourceCommand);

            ClearAllFilterCommand = new RelayCommand(ExecuteClearAllFilterCommand, CanExecuteClearAllFilterCommand);
            ClearDeviceTypeFilterCommand = new RelayCommand(ExecuteClearDeviceTypeFilterCommand, CanExecuteClearDeviceTypeFilterCommand);

            // FilterDetails must be assigned before the observer is built, because
            // FilterRelayOutputModel reads FilterDetails and would otherwise hand the observer
            // null.
            FilterDetails = new FilterDeviceModel();
            _filterDevicePropertyObserver = new PropertyObserver<FilterDeviceModel>(FilterRelayOutputModel)
                .RegisterHandler(deviceModel => deviceModel.FilterText, x => RefreshCollectionViews())
                .RegisterHandler(deviceModel => deviceModel.DeviceType, x => RefreshCollectionViews());
        }

        public RelayCommand ClearDeviceTypeFilterCommand { get; }

        public ICommand DeselectSourceCommand { get; }

        public ICommand SelectAllSourceCommand { get; }

        public RelayCommand<SelectionItem<ISourceTag>> SelectSourceCommand { get; }

        public ObservableCollection<SelectionItem<ISourceTag>> AvailableSources
        {
            get => _availableSources;
            set => Set(ref _availableSources, value);
        }

        public IList AvailableStatus => typeof(DeviceState).GetLocalizedDescriptionList();

        public IList AvailableTypes => typeof(DeviceType).GetLocalizedDescriptionList(_availableTypes);

        public FilterDeviceModel FilterRelayOutputModel => FilterDetails as FilterDeviceModel;

        /// <summary>
        /// Delegate for the derived view model to implement to filter.
        /// </summary>
        public Func<SelectionItem<ISourceTag>, bool> FilterSourceViewAction { get; set; }

        /// <summary>
        /// Counts only the items the view currently exposes, so items hidden by the filter are
        /// ignored. It is false when nothing is visible. For example, 3 visible items all selected
        /// gives true, 2 of 3 gives false, and 0 visible gives false.
        /// </summary>
        public bool IsAllSourcesSelected => (SourcesView?.OfType<SelectionItem<ISourceTag>>() ?? new List<SelectionItem<ISourceTag>>()).ToList() is var sources &&
                                            sources.Count > 0 && sources.All(source => source?.IsSelected ?? false);

        public bool IsLoadingSources
        {
            get => _isLoadingSources;
            set => Set(ref _isLoadingSources, value);
        }

        /// <summary>
        /// Delegate for the derived view model to implement to get the available source
        /// </summary>
        public Func<ObservableCollection<SelectionItem<ISourceTag>>> LoadSourceAction { get; set; }

        public ObservableCollection<ISourceTag> SelectedSources
        {
            get => _selectedSources;
            set => Set(ref _selectedSources, value);
        }

        /// <summary>
        /// Each assignment adds a descending IsSelected sort to the new view, so selected sources
        /// are listed before unselected ones. GetAvailableSourceList builds a fresh view each time,
        /// so each view gets one sort description.
        /// </summary>
        public CollectionView SourcesView
        {
            get => _sourcesView;

            set
            {
                Set(ref _sourcesView, value);
                _sourcesView?.SortDescriptions.Add(new SortDescription("IsSelected", ListSortDirection.Descending));
            }
        }

        /// <summary>
        /// The observers are unregistered before the filter is cleared, so clearing the filter does
        /// not schedule another delayed refresh.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();
            _filterDevicePropertyObserver
                ?.UnregisterHandler(deviceModel => deviceModel.FilterText)
                .UnregisterHandler(deviceModel => deviceModel.DeviceType);

            ExecuteClearAllFilterCommand();
        }

        /// <summary>
        /// When FilterSourceViewAction is null, the predicate returns false and every source is
        /// hidden. An exception while assigning the filter is only logged at debug level.
        /// </summary>
        private void ApplyRelayOutputSourceFilter()
        {
            try
            {
                if (SourcesView is not null)
                {
                    SourcesView.Filter = source => FilterSourceViewAction?.Invoke(source as SelectionItem<ISourceTag>) ?? false;
                }
            }
            catch (Exception ex)
            {
                Log.DebugException("Exception occurred while applying filter", ex);
            }
        }

        private bool CanExecuteDeselectSourceCommand(object parameter) => parameter is not null;

        /// <summary>
        /// Enabled by the count of AvailableSources, not of the filtered view, so it stays enabled
        /// even when the filter hides every item.
        /// </summary>
        private bool CanExecuteSelectAllSourceCommand(bool isChecked) => (AvailableSources?.Count ?? 0) > 0;

        private bool CanExecuteSelectSourceCommand(SelectionItem<ISourceTag> parameter) => parameter is not null;

        private bool CanExecuteClearAllFilterCommand()
        {
            return FilterRelayOutputModel?.IsFilterEnabled ?? false;
        }

        private void ExecuteClearAllFilterCommand()
        {
            FilterRelayOutputModel?.Clear();
        }
        
        private bool CanExecuteClearDeviceTypeFilterCommand()
        {
            // CouchDefault is treated as "no device type filter", so clearing is only offered when
            // another type is chosen.
            return FilterRelayOutputModel.DeviceType != DeviceType.CouchDefault;
        }

        private void ExecuteClearDeviceTypeFilterCommand()
        {
            FilterRelayOutputModel.DeviceType = DeviceType.CouchDefault;
        }

        /// <summary>
        /// The parameter is the bare ISourceTag rather than its SelectionItem wrapper. The first
        /// SelectedSources entry with the same SourceID is removed. The first available wrapper
        /// with that SourceID has its IsSelected flag cleared. If AvailableSources is null, the
        /// thrown exception is caught and logged after the SelectedSources removal has already
        /// happened.
        /// </summary>
        private void ExecuteDeselectSourceCommand(object parameter)
        {
            try
            {
                if (!(parameter is ISourceTag deselectedSource))
                {
                    return;
                }

                var selectedSource = SelectedSources.FirstOrDefault(source => string.Equals(source.SourceID, deselectedSource?.SourceID));
                if (selectedSource != null)
                {
                    SelectedSources.Remove(selectedSource);
                }
                var availableSource = (AvailableSources?.OfType<SelectionItem<ISourceTag>>() ?? throw new InvalidOperationException())
                                                                              .FirstOrDefault(source => source.Element != null &&
                                                                              string.Equals(source.Element.SourceID, deselectedSource.SourceID));
                if (availableSource != null)
                {
                    availableSource.IsSelected = false;
                }
                NotifyPropertyChanged(nameof(IsAllSourcesSelected));
            }
            catch (Exception ex)
            {
                Log.Error("Error while deselecting source.", ex);
            }
        }

        /// <summary>
        /// Acts only on items visible in the filtered view, so hidden items keep their state. A
        /// source is added only when it was not already selected, and removed only when it was,
        /// which keeps SelectedSources free of duplicates from this path.
        /// </summary>
        private void ExecuteSelectAllSourceCommand(bool isChecked)
        {
            foreach (var source in SourcesView?.OfType<SelectionItem<ISourceTag>>() ?? new List<SelectionItem<ISourceTag>>())
            {
                if (isChecked && !source.IsSelected)
                {
                    SelectedSources.Add(source.Element);
                }
                else if (!isChecked && source.IsSelected)
                {
                    RemoveSourceFromSelected(source.Element);
                }

                source.IsSelected = isChecked;
            }
        }

        /// <summary>
        /// The item's current IsSelected value decides the action: true adds the element to
        /// SelectedSources, false removes the entry with the matching SourceID. The flag is
        /// therefore expected to be set already when the command runs.
        /// </summary>
        private void ExecuteSelectSourceCommand(SelectionItem<ISourceTag> selectedSource)
        {
            try
            {
                if (selectedSource is null)
                {
                    return;
                }

                if (selectedSource.IsSelected)
                {
                    SelectedSources.Add(selectedSource.Element);
                }
                else
                {
                    RemoveSourceFromSelected(selectedSource.Element);
                }

                NotifyPropertyChanged(nameof(IsAllSourcesSelected));
            }
            catch (Exception ex)
            {
                Log.Error("Error while selecting source", ex);
            }
        }

        /// <summary>
        /// The order matters. The view is built from the freshly loaded collection (its setter adds
        /// the sort), then the filter predicate is attached, and only then are FilterEnabled and
        /// IsAllSourcesSelected recomputed against the filtered view. Nothing happens while
        /// LoadSourceAction is unset.
        /// </summary>
        public void GetAvailableSourceList()
        {
            if (LoadSourceAction is null)
            {
                return;
            }

            AvailableSources = LoadSourceAction?.Invoke();
            SourcesView = new ListCollectionView(AvailableSources);
            ApplyRelayOutputSourceFilter();

            RefreshFilterAndSelectionStatus();
        }

        /// <summary>
        /// IsLoadingSources is raised for the duration of the refresh. It is reset to false only if
        /// it was false beforehand, so a loading state set elsewhere is not cut short.
        /// </summary>
        private void RefreshCollectionViews()
        {
            _refreshCollectionViewShortDelayer.Execute(() =>
            {
                var wasLoading = IsLoadingSources;
                IsLoadingSources = true;
                SourcesView?.Refresh();
                RefreshFilterAndSelectionStatus();
                if (!wasLoading)
                {
                    IsLoadingSources = false;
                }
            });
        }

        /// <summary>
        /// Copies the filter model's IsFilterEnabled into FilterEnabled and re-raises
        /// IsAllSourcesSelected, because filtering changes which items count toward it.
        /// </summary>
        private void RefreshFilterAndSelectionStatus()
        {
            if (FilterRelayOutputModel is null)
            {
                return;
            }

            FilterEnabled = FilterRelayOutputModel.IsFilterEnabled;
            NotifyPropertyChanged(nameof(IsAllSourcesSelected));
        }

        /// <summary>
        /// Matches by SourceID rather than by reference. When no entry matches, Remove receives
        /// null and the collection is left unchanged.
        /// </summary>
        private void RemoveSourceFromSelected(ISourceTag sourceBeingUnselected)
        {
            var source = SelectedSources.Where(s => string.Equals(s.SourceID, sourceBeingUnselected.SourceID)).FirstOrDefault();
            SelectedSources.Remove(source);
        }

        private void SetAvailableSourceIsSelected(ISourceTag sourceToSet, bool isSelected)
        {
            var availableSource = AvailableSources?.OfType<SelectionItem<ISourceTag>>()
                                            .Where(source => source.Element != null ?
                                            string.Equals(source.Element.SourceID, sourceToSet.SourceID) :
                                            false).FirstOrDefault();
            if (availableSource is not null)
            {
                availableSource.IsSelected = isSelected;
            }
        }
    }
}
