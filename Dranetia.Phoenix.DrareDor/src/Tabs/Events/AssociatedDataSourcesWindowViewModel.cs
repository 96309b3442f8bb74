/*
 * Lets the user choose which video data sources are linked to one or more situations, and saves
 * that choice through the client service. Load wires a filter view model and a source selection
 * view model together, handing the selection view model callbacks to load and filter sources.
 * Loading fetches video sources into AvailableSourceList and, on request, marks the situation's
 * original resources as selected. Save compares each situation's current sources with the
 * selection, unlinks those no longer chosen, links the whole selection, then closes the window and
 * sets Result. One cancellation source is shared, so a save or a new load cancels a load still
 * running.
 */
using GalaSoft.MvvmLight.CommandWpf;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Components.TagSelector;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.DrareDor.Collections;
using Dranetia.Phoenix.DrareDor.Comparers;
using Dranetia.Phoenix.DrareDor.Components.Dialogs;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;

namespace Dranetia.Phoenix.DrareDor.Tabs.Events
{
    public class AssociatedDataSourcesWindowViewModel : CommonViewModelBase
    {
        private readonly IGlobalWindowManager _windowMgr;
        private readonly ISerenityClientService _serClient;
        private readonly ISchedulerFactory _schedulerFactory;
        /// <summary>
        /// Cleared at the start of every load and refilled as sources arrive;
        /// LoadSelectedDataSources searches it by SourceID to mark the original resources as
        /// selected.
        /// </summary>
        private readonly ObservableCollection<SelectionItem<ISourceTag>> _availableSourceList = new ObservableCollection<SelectionItem<ISourceTag>>();
        private SourceSelectionViewModel _sourceSelectionViewModel;
        /// <summary>
        /// Filled only when exactly one situation is loaded. It is the baseline that decides
        /// whether Save is enabled, and in the single-situation case it stands in for the
        /// situation's current sources at save time.
        /// </summary>
        private readonly IList<DrareDorDataSourceModel> _originalSelectedResources = new List<DrareDorDataSourceModel>();
        /// <summary>
        /// Replaced by each load. Save cancels it when a load is still in progress, and the next
        /// load cancels the previous one.
        /// </summary>
        private CancellationTokenSource _loadSourceCancellation;
        private FilterDataSourceViewModel _filterDataSourceViewModel;
        private bool _isSaving;

        public AssociatedDataSourcesWindowViewModel(IGlobalWindowManager windowMgr, ISerenityClientService serClient,
            ISchedulerFactory schedulerFactory)
        {
            _windowMgr = windowMgr;
            _serClient = serClient;
            _schedulerFactory = schedulerFactory;
            _filterDataSourceViewModel = new FilterDataSourceViewModel(_serClient, _windowMgr, null);
            _sourceSelectionViewModel = new SourceSelectionViewModel(_serClient, _schedulerFactory);
            // Starts as CANCEL, so closing the window without a completed save reports a cancel.
            Result = SaveResponseType.CANCEL;
            LoadCommand = new AsyncDelegateCommand(ExecuteLoadCommand);
            // MvvmLight's CommandWpf RelayCommand re-queries CanExecuteSaveCommand through the WPF
            // CommandManager, so the button follows IsSaving and selection changes without
            // explicit notification.
            SaveCommand = new RelayCommand<ICloseable>(ExecuteSaveCommand, CanExecuteSaveCommand);
        }

        public IAsyncCommand LoadCommand { get; private set; }
        public RelayCommand<ICloseable> SaveCommand { get; private set; }
        public IList<DrareDorSituationModel> SelectedSituations { get; set; }

        /// <summary>
        /// Gets or sets reference to SourceSelectionViewModel
        /// </summary>
        public SourceSelectionViewModel DataSourceSelectionViewModel
        {
            get { return _sourceSelectionViewModel; }
            set { Set(ref _sourceSelectionViewModel, value); }
        }

        public FilterDataSourceViewModel FilterDataSourceInfo
        {
            get { return _filterDataSourceViewModel; }
            set { Set(ref _filterDataSourceViewModel, value); }
        }

        public ObservableCollection<SelectionItem<ISourceTag>> AvailableSourceList => _availableSourceList;

        public IList<DrareDorDataSourceModel> OriginalSelectedResources => _originalSelectedResources;

        public string WindowHeader { get; set; }

        /// <summary>
        /// Null-safe: a null SelectedSituations compares as null &gt; 1, which is false, so it
        /// counts as a single situation.
        /// </summary>
        public bool HasMultipleSituations => SelectedSituations?.Count() > 1;

        public bool IsSaving
        {
            get => _isSaving;
            set => Set(ref _isSaving, value);
        }

        public SaveResponseType Result { get; set; }

        private async Task ExecuteLoadCommand()
        {
            try
            {
                // SelectedSituations must be set before Load runs. With several situations no
                // baseline is copied, and each situation's sources are fetched at save time
                // instead.
                if (SelectedSituations.Count == 1)
                    OriginalSelectedResources.AddRange(SelectedSituations.FirstOrDefault().Resources);

                FilterDataSourceInfo.IsEnableFilteringByType = false;
                await FilterDataSourceInfo.LoadTags();
                DataSourceSelectionViewModel.FilterSourceInfo = FilterDataSourceInfo;
                DataSourceSelectionViewModel.SourcePropertyDataGridColumnHeader = "#";
                // The selection view model calls back into LoadAvailableVideoDataSources and
                // FilterDataSources, so loading and filtering run with this class's state.
                DataSourceSelectionViewModel.LoadSourceAction = LoadAvailableVideoDataSources;
                DataSourceSelectionViewModel.FilterSourceViewAction = FilterDataSources;
                DataSourceSelectionViewModel.SourcePropertyType = typeof(int);
                // SelectedSituations is a plain auto-property that raises no change notification,
                // so bindings to HasMultipleSituations are refreshed here once loading has run.
                NotifyPropertyChanged(nameof(HasMultipleSituations));
            }
            catch (Exception ex)
            {
                // Failures are only logged. The window stays open with whatever wiring finished
                // before the exception.
                Log.DebugException("Error occurred while loading.", ex);
            }
        }

        /// <summary>
        /// Save is disabled while saving or when either list is null. With several situations it is
        /// always enabled. With one situation it is enabled only when the selected IDs differ from
        /// the original IDs, ignoring order: original {A,B} and selected {B,A} both sort to A,B and
        /// match, so Save stays disabled; selected {A} differs in length, so Save is enabled.
        /// </summary>
        private bool CanExecuteSaveCommand(ICloseable window)
        {
            if (!IsSaving)
            {
                if (OriginalSelectedResources != null &&
                    DataSourceSelectionViewModel?.SelectedSources != null)
                {
                    if (!HasMultipleSituations)
                    {
                        // Both sides are sorted by ID before SequenceEqual compares them pairwise
                        // by DataSourceID. OfType leaves out any selected entry that is not a
                        // DrareDorDataSourceModel.
                        return !(OriginalSelectedResources ?? new List<DrareDorDataSourceModel>()).OrderBy(t => t.DataSourceID)
                            .SequenceEqual((DataSourceSelectionViewModel.SelectedSources.OfType<DrareDorDataSourceModel>() ?? new ObservableCollection<DrareDorDataSourceModel>()).OrderBy(t => t.SourceID), new Comparers.EqualityComparer<DrareDorDataSourceModel>((s1, s2) => string.Equals(s1.DataSourceID, s2.DataSourceID)));
                    }
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// async void: every exception is caught inside, because none can reach a caller. IsSaving
        /// disables the command for the whole run, and finally re-enables it.
        /// </summary>
        private async void ExecuteSaveCommand(ICloseable window)
        {
            try
            {
                IsSaving = true;
                // Starts as true, so a single situation saves without a dialog. GetValueOrDefault
                // treats a null dialog answer as a refusal.
                bool? answer = true;

                IList<string> dataSourceSituations = new List<string>();

                if (HasMultipleSituations)
                {
                    answer = _windowMgr.ShowConfirmationDialog(new ConfirmationDialogViewModel(
                        PhoenixStrings.DataSourceAssociationToSituationConfirmationDialogTitle,
                        PhoenixStrings.DataSourceAssociationToSituationConfirmationMessage,
                        new DialogButtonDefaultCancel(PhoenixStrings.CancelLabel),
                        new DialogButtonModel(PhoenixStrings.SaveChangesLabel)));
                }

                if (answer.GetValueOrDefault())
                {
                    // Stops a running source load so it does not keep filling AvailableSourceList
                    // while the links are written.
                    if (DataSourceSelectionViewModel.IsLoadingSources)
                        _loadSourceCancellation.Cancel();
                    
                    foreach (var situation in SelectedSituations)
                    {
                        // A situation with no SourceDeviceId is skipped entirely: it is not
                        // unlinked, not linked and not reported as failed.
                        if (situation.SourceDeviceId == null) continue;

                        var currDataSources = await GetCurrentDataSources(situation);

                        var sourcesToBeRemoved = new List<string>();
                        var actionResult = true;
                        var actionResultReport = true;

                        var selectedSources = new List<string>();

                        foreach (var source in currDataSources)
                        {
                            if (!DataSourceSelectionViewModel.SelectedSources.Any(item => string.Equals(item.SourceID, source.DataSourceID)))
                                sourcesToBeRemoved.Add(source?.DataSourceID);
                        }

                        if (sourcesToBeRemoved.Count > 0)
                            actionResult = await _serClient.UnLinkDataSourcesFromSituation(situation, sourcesToBeRemoved);

                        // The link call receives the whole selection, not only the additions. With
                        // current {A,B} and selected {B,C}, A is unlinked and [B,C] is linked. A
                        // null selected entry becomes an empty string.
                        selectedSources = DataSourceSelectionViewModel.SelectedSources.Select(source => source?.SourceID ?? string.Empty).ToList();

                        // An empty selection makes no link call, so actionResultReport stays true
                        // and only the unlink result counts.
                        if (DataSourceSelectionViewModel.SelectedSources.Count > 0)
                            actionResultReport = await _serClient.LinkDataSourcesFromSituation(situation, selectedSources);

                        // A situation is reported when either the unlink or the link call
                        // returns false.
                        if (!actionResultReport || !actionResult)
                            dataSourceSituations.Add(situation.Name);
                    }

                    // The window closes before any failure dialog appears, so the dialog shows on
                    // its own.
                    window.Close();

                    if (dataSourceSituations.Any())
                    {
                        _windowMgr.ShowBulletedListConfirmationDialog(
                            new BulletedListConfirmationDialogViewModel(
                                PhoenixStrings.FailedDialogTitle,
                                PhoenixStrings.UpdateAssociateDataSourceMessage,
                                dataSourceSituations.ToArray(),
                                new DialogButtonDefault(PhoenixStrings.OkButton)) { IsHighlightedDialogText = true },
                            null);
                        // FAILED if even one situation's unlink or link call failed, even when
                        // others succeeded.
                        Result = SaveResponseType.FAILED;
                    }
                    else
                    {
                        Result = SaveResponseType.SAVED;
                    }
                }
                else
                {
                    // A declined confirmation closes the window without calling the service,
                    // leaving Result as it was.
                    window.Close();
                }
            }
            catch (Exception ex)
            {
                // An exception stops the loop partway. Calls already made for earlier situations
                // are not undone, and the window is not closed on this path.
                Log.Error("Failed to update the data sources of the situation", ex);
                _windowMgr.ShowErrorDialog(PhoenixStrings.FailedDialogTitle, 
                    PhoenixStrings.UpdateAssociateDataSourceMessage);
                Result = SaveResponseType.FAILED;
            }
            finally
            {
                IsSaving = false;
            }
        }

        /// <summary>
        /// Each page from the service is added both to a local collection and to
        /// AvailableSourceList, so the list grows while pages arrive. The returned result holds
        /// only the local collection; after an exception it holds whatever arrived before the
        /// failure.
        /// </summary>
        public async Task<LoadAvailableSourcesResult> LoadAvailableVideoDataSources(bool refreshSelection, IList<ITagModel> selectedTags = null)
        {
            var availableReportSources = new ObservableCollection<SelectionItem<ISourceTag>>();

            try
            {
                AvailableSourceList.Clear();

                // Cancels the load still in progress before a new token source replaces it, so two
                // loads do not fill the list at once.
                if (_loadSourceCancellation != null)
                {
                    if (!_loadSourceCancellation.IsCancellationRequested)
                    {
                        _loadSourceCancellation.Cancel(true);
                        _loadSourceCancellation.Dispose();
                    }
                }

                _loadSourceCancellation = new CancellationTokenSource();

                DataSourceSelectionViewModel.IsLoadingSources = true;

                IList<DrareDorDataSourceModel> sources = await _serClient.GetDataSources(_loadSourceCancellation.Token, selectedTags,
                    page =>
                    {
                        foreach (var source in page)
                        {
                            var item = new SelectionItem<ISourceTag>(source);
                            availableReportSources.Add(item);
                            AvailableSourceList.Add(item);
                        }
                    }, true, false, Dranetia.Serenity.Interfaces.DataSourceType.Video);

                #region In case if paging is not enabled

                // When paging is off, the returned list supplies the items here. When paging is
                // on, the returned list is ignored and items come only through the page callback.
                if (!_serClient.IsPagingEnabled)
                {
                    foreach (var source in sources)
                    {
                        var item = new SelectionItem<ISourceTag>(source);
                        availableReportSources.Add(item);
                        AvailableSourceList.Add(item);
                    }
                }

                #endregion

                if (refreshSelection)
                {
                    LoadSelectedDataSources();
                }
            }
            catch (Exception ex)
            {
                Log.DebugException("Error occurred while getting data sources", ex);
            }
            finally
            {
                DataSourceSelectionViewModel.IsLoadingSources = false;
            }

            return new LoadAvailableSourcesResult(availableReportSources);
        }

        /// <summary>
        /// Rebuilds the selection from OriginalSelectedResources by matching DataSourceID to
        /// SourceID. A resource missing from the loaded list becomes an unavailable placeholder, so
        /// it still shows as selected. For example, with originals {A,X} and only A loaded, A is
        /// checked and X is added as unavailable.
        /// </summary>
        private void LoadSelectedDataSources()
        {
            var selectedSources = new ObservableCollection<ISourceTag>();

            foreach (var resource in OriginalSelectedResources)
            {
                var selectedSource = AvailableSourceList.FirstOrDefault(source => string.Equals(source.Element?.SourceID, resource.DataSourceID));

                if (selectedSource != null)
                {
                    selectedSource.IsSelected = true;
                    selectedSources.Add(selectedSource.Element);
                }
                else
                {
                    var unavailableSourceModel = new UnavailableSelectedSourceModel
                    {
                        ID = resource.DataSourceID,
                        Name = resource.Name,
                        IsSourceAvailable = false
                    };

                    selectedSources.Add(unavailableSourceModel);
                }
            }

            // Replaces the selection as a whole rather than merging with it, then refreshes the
            // list header.
            DataSourceSelectionViewModel.SelectedSources = selectedSources;
            DataSourceSelectionViewModel.RefreshSelectedSourceListHeader();
        }

        /// <summary>
        /// Only DrareDorDataSourceModel items can pass this filter. An empty or whitespace
        /// filter text lets every such item through.
        /// </summary>
        private bool FilterDataSources(SelectionItem<ISourceTag> dataSource)
        {
            var videoDataSource = dataSource.Element as DrareDorDataSourceModel;

            var isFiltered = false;
            var filterText = FilterDataSourceInfo.FilterText;

            if (videoDataSource != null)
            {
                isFiltered = string.IsNullOrWhiteSpace(filterText) ||
                             string.IsNullOrWhiteSpace(FilterDataSourceInfo.FilterText) ||
                             videoDataSource.IsFilterByText(filterText);
            }

            return isFiltered;
        }

        /// <summary>
        /// For several situations the situation's Resources is cleared and refilled from the
        /// service, which mutates the model in place, with no cancellation. For one situation the
        /// list captured at load time is returned.
        /// </summary>
        private async Task<IList<DrareDorDataSourceModel>> GetCurrentDataSources(DrareDorSituationModel situation)
        {
            IList<DrareDorDataSourceModel> currDataSources;

            if (HasMultipleSituations)
            {
                // At this point we need to override the data sources of a situation to cross
                // reference each data source with the list of selected data sources, and then
                // determine which ones are to be removed.
                situation.Resources.Clear();

                await _serClient.GetSituationAssociatedDataSourcesAsync(situation, CancellationToken.None, page => situation.Resources.AddRange(page));
                currDataSources = situation.Resources;
            }
            else
            {
                currDataSources = OriginalSelectedResources;
            }

            return currDataSources;
        }
    }
}
