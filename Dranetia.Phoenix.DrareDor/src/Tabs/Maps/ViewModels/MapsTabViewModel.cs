/*
 * Drives the Maps tab by holding the list of map drawings, which is shown through a filtered,
 * name-sorted view, and by keeping an EditableMapViewModel and MarkerSources in step. When the
 * view loads, drawings and marker sources are fetched in parallel; a cancellation token and a
 * one-slot semaphore make a newer load cancel the older one and run only after it ends. Selection
 * changes are debounced before the selected map is loaded. Edit, save, cancel, delete,
 * replace-file and add-map commands use the window manager for dialogs and MapViewModel for
 * loading and saving. Marker collection changes on the map are forwarded to MarkerSources so its
 * views reflect which resources are placed.
 */
using Common.Command;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Maps.Icons;
using Dranetia.Phoenix.Maps.Models;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.Types;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Serenity.Enums;

namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.ViewModels
{
    public class MapsTabViewModel : TabViewModelBase
    {
        /// <summary>
        /// Debounce interval for selection changes: picks at 0 ms and 100 ms load only the second
        /// map, at about 400 ms.
        /// </summary>
        private static readonly TimeSpan MAP_LOAD_DELAY = TimeSpan.FromMilliseconds(300);

        private readonly ISerenityClientService _serClient;
        private readonly IGlobalWindowManager _windowManager;
        private readonly ISiteListManager _siteListManager;

        private string _filterText;
        /// <summary>
        /// True while a tab load holds the semaphore; OnDeactivated leaves the lists alone during
        /// that time.
        /// </summary>
        private bool _isLoading;
        private bool _isLoadingDrawings;
        private bool _showSettingsDialog;
        /// <summary>
        /// Token source for the current whole-tab load; each ExecuteLoadedCommand run cancels it
        /// and installs its own.
        /// </summary>
        private CancellationTokenSource _loadTokenSource = new CancellationTokenSource();
        /// <summary>
        /// Token source for the pending debounced map load; replaced on every selection change.
        /// </summary>
        private CancellationTokenSource _loadMapTokenSource = new CancellationTokenSource();
        /// <summary>
        /// One slot, so only one ExecuteLoadedCommand runs past the wait at a time; released in its
        /// finally block.
        /// </summary>
        private readonly SemaphoreSlim _loadMapsSemaphore = new SemaphoreSlim(1, 1);

        public MapsTabViewModel(
            MarkerSources markerSources,
            EditableMapViewModel mapViewModel,
            IGlobalWindowManager windowManager,
            ISerenityClientService serClient,
            ISiteListManager siteListManager,
            IMessenger messenger) : base(null)
        {
            _windowManager = windowManager;
            _siteListManager = siteListManager;
            _serClient = serClient;
            DisplayName = PhoenixStrings.MapsTabLabel;
            ViewContextType = ViewContexts.VX_SITE;

            MapViewModel = mapViewModel;
            // These handlers forward marker additions and removals to MarkerSources and refresh
            // command availability when the selection or loading state changes.
            MapViewModel.Markers.CollectionChanged += Markers_CollectionChanged;
            MapViewModel.MarkerDeleted += MapViewModel_MarkerDeleted;
            MapViewModel.PropertyChanged += MapViewModel_PropertyChanged;

            MarkerSources = markerSources;

            MessengerInstance = messenger;

            // The CanExecute checks for edit, delete and replace are re-queried through
            // MapViewModel_PropertyChanged.
            EditMapCommand = new RelayCommand(ExecuteEditDrawingCommand, CanEditDrawing);
            CloseEditCommand = new RelayCommand(ExecuteCloseEditCommand);
            SaveAndCloseCommand = new AsyncOneAtATimeCommand(ExecuteSaveAndCloseCommand);
            SaveCommand = new AsyncOneAtATimeCommand(ExecuteSaveCommand);
            LoadedCommand = new AsyncDelegateCommand(ExecuteLoadedCommand);
            CancelEditCommand = new AsyncDelegateCommand(ExecuteCancelEditCommand);
            AddWorldMapCommand = new RelayCommand(ExecuteAddWorldMapCommand);
            AddRasterMapCommand = new RelayCommand(ExecuteAddRasterMapCommand);
            AddDwgMapCommand = new RelayCommand(ExecuteAddDwgMapCommand);
            ReplaceMapFileCommand = new AsyncDelegateCommand(ExecuteReplaceMapFileCommand, CanReplaceMapFile);
            DeleteMapCommand = new AsyncDelegateCommand(ExecuteDeleteMapCommand, CanDeleteMap);
            MapSelectionChangedCommand = new AsyncDelegateCommand(ExecuteMapSelectionChangedCommand);
            CloseSettingsPanelCommand = new RelayCommand(ExecuteCloseSettingsPanelCommand);
            OpenSettingsPanelCommand = new RelayCommand(ExecuteOpenSettingsPanelCommand);

            // Clears the sub-icon image instead of using the "AllDrawings" sub-icon for "undefined" status sources.
            MarkerIconName.IgnoreIconState = true;
            // The map engine is set up as the Maps tab starts, before any map loads.
            Dranetia.Phoenix.Maps.Esri.EsriRuntimeInitializer.Initialize();

            // The UI binds to MapsView, not Maps, so display order is by Name while indexes into
            // Maps follow insertion order.
            Maps = new ObservableCollection<MapDrawingModel>();
            MapsView = CollectionViewSource.GetDefaultView(Maps);
            MapsView.Filter = FilterMaps;
            MapsView.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
        }

        private void MapViewModel_MarkerDeleted(object sender, MarkerDeletedEventArgs e)
        {
            // Passes the removed marker's related resource to MarkerSources.
            MarkerSources.MarkerDeletedFromMap(e.Marker.RelatedResourceModel);
        }

        #region Commands

        public AsyncDelegateCommand DeleteMapCommand { get; }

        public RelayCommand AddWorldMapCommand { get; }

        public RelayCommand AddRasterMapCommand { get; }

        public RelayCommand AddDwgMapCommand { get; }

        public AsyncDelegateCommand MapSelectionChangedCommand { get; set; }

        public RelayCommand CloseSettingsPanelCommand { get; }

        public RelayCommand OpenSettingsPanelCommand { get; }

        public AsyncOneAtATimeCommand SaveAndCloseCommand { get; set; }

        public AsyncOneAtATimeCommand SaveCommand { get; set; }

        public RelayCommand CloseEditCommand { get; }

        public AsyncDelegateCommand CancelEditCommand { get; set; }

        public AsyncDelegateCommand LoadedCommand { get; }

        public RelayCommand EditMapCommand { get; }

        public AsyncDelegateCommand ReplaceMapFileCommand { get; }

        #endregion Commands

        #region LeftPane Props/Funcs

        /// <summary>
        /// Collection of maps owned by this View.
        /// </summary>
        public ObservableCollection<MapDrawingModel> Maps { get; }

        public MarkerSources MarkerSources { get; }

        public EditableMapViewModel MapViewModel { get; }

        public ICollectionView MapsView { get; set; }

        public string FilterText
        {
            get { return _filterText; }
            set
            {
                // Refresh map views if filter gets updated
                if (Set(ref _filterText, value))
                {
                    MapsView.Refresh();
                }
            }
        }

        public bool IsLoadingDrawings
        {
            get => _isLoadingDrawings;
            set => Set(ref _isLoadingDrawings, value);
        }

        public override bool ShowTab
        {
            get
            {
                // The && short-circuits, so the site's flags are read only when a VX system is
                // selected.
                DrareDorSiteModel site = _siteListManager.SelectedSite;
                return _siteListManager.IsVxSystemSelected && site.IsAuthorized && site.HasManageMapsPermission;
            }
        }

        /// <summary>
        /// Each call cancels the previous call's delay and waits MAP_LOAD_DELAY; only a call whose
        /// delay was not cancelled clears marker filters, loads the selected map and refreshes the
        /// three MarkerSources views.
        /// </summary>
        private async Task ExecuteMapSelectionChangedCommand()
        {
            // Cancel the previous load task, if one is running.
            _loadMapTokenSource?.Cancel();
            // A fresh source per call, so a later call cancels only this call's wait.
            _loadMapTokenSource = new CancellationTokenSource();

            // Debounce the map loading when the user is clicking through the map selection list
            try
            {
                // A cancelled delay throws TaskCanceledException, which ends this call before any
                // loading.
                await Task.Delay(MAP_LOAD_DELAY, _loadMapTokenSource.Token);
            }
            catch (TaskCanceledException)
            {
                return;
            }

            MarkerSources.ClearFilters();
            await MapViewModel.LoadSelectedMap();

            // Runs after the load completes, so the views reflect the markers the load added.
            MarkerSources.RefreshAccessPointsView();
            MarkerSources.RefreshDataSourcesView();
            MarkerSources.RefreshMapsView();
        }

        public bool ShowSettingsDialog
        {
            get => _showSettingsDialog;
            set => Set(ref _showSettingsDialog, value);
        }

        /// <summary>
        /// Closes the settings panel and empties the map and marker lists when the tab is left,
        /// unless a load is in progress.
        /// </summary>
        internal override void OnDeactivated()
        {
            base.OnDeactivated();

            ShowSettingsDialog = false;

            if (!_isLoading)
            {
                Maps.Clear();
                MarkerSources.Clear();
            }
        }

        /// <summary>
        /// Always returns true, so leaving the tab is never blocked; in edit mode it first runs the
        /// close-edit flow, which may show the save prompt.
        /// </summary>
        internal override bool HandleUnsavedChanges()
        {
            if (MapViewModel.IsEditMode)
            {
                ExecuteCloseEditCommand();
            }

            return true;
        }

        #endregion LeftPane Props/Funcs

        #region Event Handlers

        /// <summary>
        /// When MapViewModel is dirty, shows a prompt where Yes runs SaveAndCloseCommand, No runs
        /// CancelEditCommand, and Cancel leaves edit mode on; otherwise edit mode and the settings
        /// panel close at once.
        /// </summary>
        void ExecuteCloseEditCommand()
        {
            if (HasPendingEdits())
            {
                ConfirmationDialogViewModel vm =
                    new ConfirmationDialogViewModel(
                        PhoenixStrings.SaveChangesToMapTitle,
                        string.Empty,
                        false,
                        new DialogButtonModel(
                            PhoenixStrings.YesLabel,
                            SaveAndCloseCommand,
                            isDefault: true),
                        new DialogButtonModel(
                            PhoenixStrings.NoLabel,
                            CancelEditCommand),
                        new DialogButtonModel(
                            PhoenixStrings.CancelLabel,
                            isCancel: true));

                _windowManager.ShowConfirmationDialog(vm);
            }
            else
            {
                MapViewModel.IsEditMode = false;
                ShowSettingsDialog = false;
            }
        }

        private void ExecuteCloseSettingsPanelCommand()
        {
            ShowSettingsDialog = false;
        }

        private void ExecuteOpenSettingsPanelCommand()
        {
            ShowSettingsDialog = true;
        }

        /// <summary>
        /// Editing is blocked while a map is still loading.
        /// </summary>
        bool CanEditDrawing() => MapViewModel.SelectedMap != null && !MapViewModel.IsLoadingMap;

        bool CanDeleteMap() => MapViewModel.SelectedMap != null;

        bool CanReplaceMapFile() => MapViewModel.SelectedMap != null;

        void ExecuteEditDrawingCommand()
        {
            MapViewModel.IsEditMode = true;
        }

        /// <summary>
        /// Edit mode ends only after Save completes; if Save throws, the view stays in edit mode.
        /// </summary>
        async Task ExecuteSaveAndCloseCommand()
        {
            await MapViewModel.Save();
            MapViewModel.IsEditMode = false;
            ShowSettingsDialog = false;
        }

        async Task ExecuteSaveCommand()
        {
            await MapViewModel.Save();
        }

        /// <summary>
        /// Discards the selected map's changes and leaves edit mode, then reloads the map so the
        /// display drops the discarded edits; the returned task is that reload.
        /// </summary>
        Task ExecuteCancelEditCommand()
        {
            MapViewModel.SelectedMap?.DiscardChanges();
            MapViewModel.IsEditMode = false;
            ShowSettingsDialog = false;

            return ReloadSelectedDrawing();
        }

        /// <summary>
        /// Each batch the Serenity client delivers is added to Maps and to
        /// MarkerSources.AvailableDrawings unless cancelToken is cancelled; ExecuteLoadedCommand
        /// passes no token, so no batch is skipped there.
        /// </summary>
        async Task LoadDrawings(CancellationToken cancelToken = default)
        {
            try
            {
                IsLoadingDrawings = true;
                await _serClient.GetVxMapsDrawings(maps =>
                {
                    if (!cancelToken.IsCancellationRequested)
                    {
                        Maps.AddRange(maps);

                        // All drawings can also be used as icons too
                        MarkerSources.AvailableDrawings.AddRange(maps);
                    }
                });

                // After loading all drawings, select the 1st map by name and load it.
                if (MapViewModel.SelectedMap == null && Maps.Any())
                {
                    MapViewModel.SelectedMap = Maps.OrderBy(map => map.Name).FirstOrDefault();
                    MapViewModel.LoadSelectedMap().RunAsync();
                }
            }
            finally
            {
                // Reset in finally so the busy flag clears even when the fetch throws.
                IsLoadingDrawings = false;
            }
        }

        /// <summary>
        /// Used by cancel-edit and replace-file; a cancelled load ends quietly, while other
        /// exceptions reach the caller.
        /// </summary>
        async Task ReloadSelectedDrawing()
        {
            try
            {
                MarkerSources.ClearFilters();

                await MapViewModel.LoadSelectedMap();
            }
            catch (OperationCanceledException)
            {
                /* Do nothing */
            }
        }

        /// <summary>
        /// Lists are cleared before the wait for immediate feedback, and again after it, because an
        /// earlier load may have added items while this one waited.
        /// </summary>
        async Task ExecuteLoadedCommand()
        {
            // Kept in a local so this run checks its own token even after a newer run replaces
            // _loadTokenSource.
            CancellationTokenSource thisLoadTokenSource = new CancellationTokenSource();

            _loadTokenSource?.Cancel();
            _loadTokenSource = thisLoadTokenSource;

            try
            {
                Maps.Clear();
                MarkerSources.Clear();

                await _loadMapsSemaphore.WaitAsync();

                // If a newer load started during the wait, this run stops here; the catch logs it
                // and finally releases the semaphore.
                thisLoadTokenSource.Token.ThrowIfCancellationRequested();

                _isLoading = true;

                Maps.Clear();
                MarkerSources.Clear();

                // Only LoadSources gets the token; LoadDrawings runs with the default token.
                await Task.WhenAll(LoadDrawings(), MarkerSources.LoadSources(thisLoadTokenSource.Token));
            }
            catch (OperationCanceledException)
            {
                Log.Info("Loading maps canceled");
            }
            catch (Exception e)
            {
                Log.Error("Loading maps failed", e);
            }
            finally
            {
                // Cleared before the release so the next waiting load starts with the flag false.
                _isLoading = false;
                _loadMapsSemaphore.Release();
            }
        }

        /// <summary>
        /// After confirmation, deletes through the drawing's actions, removes the map from both
        /// lists, then selects the map now at the same index in Maps and loads it.
        /// </summary>
        async Task ExecuteDeleteMapCommand()
        {
            MapDrawingModel map = MapViewModel.SelectedMap;
            if (map == null)
            {
                return;
            }

            // Confirm deleting the map.
            bool? result = _windowManager.ShowConfirmationDialog(new ConfirmationDialogViewModel(
                string.Format(PhoenixStrings.DeleteMapConfirmationHeader, map.Name),
                PhoenixStrings.DeleteMapConfirmationDescriptionLine1 + Environment.NewLine + Environment.NewLine + PhoenixStrings.DeleteMapConfirmationDescriptionLine2,
                buttons: new DialogButtonModel[]
                {
                    new DialogButtonDefaultCancel(PhoenixStrings.CancelButton),
                    new DialogButtonModel(PhoenixStrings.DeleteButtonText)
                })
            {
                DialogWidth = 450
            });

            // A null dialog result counts as not confirmed.
            if (!(result ?? false))
            {
                return;
            }

            // Delete reports failure by returning false; the lists and selection stay unchanged in
            // that case.
            if (!await map.DrawingActions.Delete())
            {
                _windowManager.ShowErrorDialog(PhoenixStrings.ErrorDialogTitle, PhoenixStrings.ErrorDeletingMapText);
                return;
            }

            MapsView.Refresh();
            // With Maps [A, B, C] and B deleted, index 1 is kept and C becomes selected; deleting
            // C gives index 2, equal to the new count of 2, so nothing is selected.
            int insertIndex = Maps.IndexOf(map);

            // Remove the Map from the Available Maps
            Maps.Remove(map);
            MarkerSources.AvailableDrawings.Remove(map);

            MapViewModel.SelectedMap = insertIndex < Maps.Count ? Maps[insertIndex] : null;
            // Also runs when the selection became null.
            await MapViewModel.LoadSelectedMap();
        }

        /// <summary>
        /// After an optional save prompt, lets the user pick a new file for the selected map, then
        /// unloads and reloads the map with that file set as its new image.
        /// </summary>
        async Task ExecuteReplaceMapFileCommand()
        {
            MapDrawingModel map = MapViewModel.SelectedMap;
            if (map == null)
            {
                return;
            }

            // Check unsaved changes
            if (HasPendingEdits())
            {
                // Confirm saving changes.
                ConfirmationDialogViewModel vm =
                    new ConfirmationDialogViewModel(
                        PhoenixStrings.SaveChangesToMapTitle,
                        string.Empty,
                        false,
                        new DialogButtonModel(
                            PhoenixStrings.YesLabel,
                            SaveCommand,
                            isDefault: true),
                        new DialogButtonModel(
                            PhoenixStrings.NoLabel),
                        new DialogButtonModel(
                            PhoenixStrings.CancelLabel,
                            isCancel: true));

                // Yes saves, No continues without saving, and a false or null result cancels the
                // replace.
                if (!(_windowManager.ShowConfirmationDialog(vm) ?? false))
                {
                    return;
                }
            }

            // DWG maps get the .dwg extension and drawing filter; every other image type gets .png
            // and the image filter.
            string fileExtension = map.ImageType == DrawingImageType.Dwg
                ? ".dwg"
                : ".png";

            string fileFilter = map.ImageType == DrawingImageType.Dwg
                ? PhoenixStrings.MappingDrawingFilesFilter
                : PhoenixStrings.MappingImagesFilesFilter;

            string filePath = _windowManager.ShowOpenFileDialog(PhoenixStrings.AddMapOpenFileDialogTitle, fileExtension, fileFilter);
            // A null or empty path, as from a cancelled dialog, leaves everything unchanged.
            if (!filePath.IsNullOrEmpty())
            {
                // Edits that are still unsaved are dropped before the file swap.
                map.DiscardChanges();
                // Loading with no selection first clears the current map, so the second load
                // starts afresh with NewImageFilePath set.
                MapViewModel.SelectedMap = null;
                await ReloadSelectedDrawing();

                //Update selected map
                map.NewImageFilePath = filePath;
                MapViewModel.SelectedMap = map;
                await ReloadSelectedDrawing();
            }
        }

        private void ExecuteAddWorldMapCommand()
        {
            AddNewMap(MapTypeSelectionOption.EsriWorldMap);
        }

        private void ExecuteAddRasterMapCommand()
        {
            AddNewMap(MapTypeSelectionOption.Raster);
        }

        private void ExecuteAddDwgMapCommand()
        {
            AddNewMap(MapTypeSelectionOption.Dwg);
        }

        /// <summary>
        /// A null result from the add dialog means nothing is added; this method selects the new
        /// map but does not call LoadSelectedMap itself.
        /// </summary>
        private void AddNewMap(MapTypeSelectionOption mapType)
        {
            MapDrawingModel newMap = _windowManager.ShowAddMapDialog(mapType);
            if (newMap != null)
            {
                AddNewMapToList(newMap);
                MapViewModel.SelectedMap = newMap;
            }
        }

        private void AddNewMapToList(MapDrawingModel mapModel)
        {
            Maps.Add(mapModel);
            // Refresh applies the filter and sort so the new map appears in its sorted place; the
            // map is also added to the drawings MarkerSources offers.
            MapsView.Refresh();

            MarkerSources.AvailableDrawings.Add(mapModel);
        }

        private bool HasPendingEdits()
        {
            return MapViewModel.IsDirty;
        }

        /// <summary>
        /// Case-insensitive substring match on Name using the trimmed filter, and a blank filter
        /// shows every map; for example, " lob " matches "Main Lobby".
        /// </summary>
        private bool FilterMaps(object sourceObj)
        {
            if (string.IsNullOrWhiteSpace(_filterText))
            {
                return true;
            }

            return sourceObj != null
                && ((MapDrawingModel)sourceObj).Name.IndexOf(_filterText.Trim(), StringComparison.CurrentCultureIgnoreCase) != -1;
        }

        #endregion Event Handlers

        #region CollectionChanged
        /// <summary>
        /// Markers without a related resource are skipped; a Replace reports its old markers as
        /// deleted and its new ones as added, passing whether a map load is running.
        /// </summary>
        private void Markers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if ((e.Action == NotifyCollectionChangedAction.Remove || e.Action == NotifyCollectionChangedAction.Replace) && e.OldItems != null)
            {
                foreach (MapMarkerModel marker in e.OldItems.OfType<MapMarkerModel>().Where(m => m.RelatedResourceModel != null))
                {
                    MarkerSources.MarkerDeletedFromMap(marker.RelatedResourceModel);
                }
            }

            if ((e.Action == NotifyCollectionChangedAction.Add || e.Action == NotifyCollectionChangedAction.Replace) && e.NewItems != null)
            {
                foreach (MapMarkerModel marker in e.NewItems.OfType<MapMarkerModel>().Where(m => m.RelatedResourceModel != null))
                {
                    MarkerSources.MarkerAddedToMap(marker.RelatedResourceModel, MapViewModel.IsLoadingMap);
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                // Reset carries no item lists, so all markers are reported as cleared at once.
                MarkerSources.MarkersClearedFromMap();
            }


            // Refreshed after every kind of change, including Move.
            MarkerSources.RefreshAccessPointsView();
            MarkerSources.RefreshDataSourcesView();
        }

        /// <summary>
        /// These two properties feed the CanExecute checks, so a change to either asks WPF's
        /// CommandManager to re-query every command.
        /// </summary>
        private void MapViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (string.Equals(e.PropertyName, nameof(MapViewModel.SelectedMap)) ||
                string.Equals(e.PropertyName, nameof(MapViewModel.IsLoadingMap)))
            {
                CommandManager.InvalidateRequerySuggested();
            }
        }
        #endregion CollectionChanged

        #region Cleanup

        /// <summary>
        /// Detaches the MarkerDeleted and PropertyChanged handlers from the injected MapViewModel.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();

            MapViewModel.MarkerDeleted -= MapViewModel_MarkerDeleted;
            MapViewModel.PropertyChanged -= MapViewModel_PropertyChanged;
        }

        #endregion
    }
}
