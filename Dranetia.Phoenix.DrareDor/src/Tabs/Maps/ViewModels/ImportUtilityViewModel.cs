/*
 * Runs a five-page wizard that converts chosen CAD drawing files into a runtime geodatabase and
 * saves it as the image of a new or existing drawing on the server. Next and Back move the
 * `_currentPage` counter. The wizard's page-changed command then calls `RunPageActions` for that
 * page's work and `UpdateWizardUi` to recompute button states and labels. All wizard state lives
 * in `WizardData`, and its `IsLoading` changes switch the buttons through `Data_PropertyChanged`.
 * A background camera CSV report is started and stopped through one shared `_mapTokenSource`
 * field. `Cleanup` cancels that report, deletes its CSV and releases the conversion service.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Esri.ArcGISRuntime.Data;
using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.DataTypes.Enum;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.DrareDor.Collections;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Properties;
using Dranetia.Phoenix.DrareDor.Resources;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Tabs.ImportUtility.Services.DwgParser;
using Dranetia.Phoenix.DrareDor.Tabs.ImportUtility.Services.Sqlite;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.Models;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.Services.ArcPy;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.Services.Csv;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.Services.Csv.Types;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.Services.Sqlite.Types;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.Types;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Resources;
using Xceed.Wpf.Toolkit;
using Xceed.Wpf.Toolkit.Core;

using DataSourceType = Dranetia.Serenity.Interfaces.DataSourceType;

namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.ViewModels
{
    public class ImportUtilityViewModel : DialogViewModelBase
    {
        private const string CsvExt = ".csv";
        private const string CsvFilter = "CSV Files (*.csv)|*.csv";
        private readonly IGlobalWindowManager _windowMgr;
        private readonly ISerenityClientService _serClient;
        /// <summary>
        /// Disposed and set to null in `Cleanup`, so nothing may call it after the dialog is
        /// cleaned up.
        /// </summary>
        private IArcPy _arcPy;
        private ISqlite _sqlite;
        private IFileIO _fileIo;
        private bool _canStartOver;
        private bool _canBack;
        private bool _canNext;
        private bool _includedLayersChecked;
        private bool _cameraLayersChecked;
        /// <summary>
        /// These two flags are true only while a header checkbox is pushing its value to every
        /// item; they stop the per-item handlers from recomputing the header state mid-loop.
        /// </summary>
        private bool _isSelectingIncludedLayers;
        private bool _isSelectingCameraLayers;
        /// <summary>
        /// Stays `Unknown` until the first load. After that, its numeric value minus one is the
        /// index of the shown item in the wizard control.
        /// </summary>
        private ImportUtilityPage _currentPage;
        private string _startOverContent;
        private string _nextContent;
        /// <summary>
        /// Non-null only while a `StartMapReport` run is active. That run's finally block clears
        /// it, and `StopMapReport` polls for that.
        /// </summary>
        private CancellationTokenSource _mapTokenSource;

        public WizardModel WizardData { get; private set; }

        public RelayCommand<RoutedEventArgs> LoadedCmd { get; private set; }

        public RelayCommand CsvDownloadCmd { get; }
        public RelayCommand SelectCadCmd { get; private set; }

        public RelayCommand<PathItem> RemoveCadCmd { get; private set; }

        public RelayCommand<CancelRoutedEventArgs> BackCmd { get; private set; }

        public AsyncDelegateCommand<CancelRoutedEventArgs> NextCmd { get; private set; }

        public RelayCommand PageChangedCmd { get; private set; }

        public RelayCommand<RoutedEventArgs> StartOverCmd { get; private set; }

        public RelayCommand IncludedLayersSelectedCmd { get; private set; }

        public RelayCommand CameraLayersSelectedCmd { get; private set; }

        public RelayCommand<SelectionItem<string>> IncludedLayerSelectedCmd { get; private set; }

        public RelayCommand<SelectionItem<string>> CameraLayerSelectedCmd { get; private set; }

        /// <summary>
        /// Chains to the add-mode constructor, which builds the commands, then replaces
        /// `WizardData` with an edit model that has the given drawing preselected and the
        /// existing-map choice set; `Title` is overwritten with the edit caption.
        /// </summary>
        public ImportUtilityViewModel(IGlobalWindowManager windowMgr, ISerenityClientService serClient, IArcPy arcPy, ISqlite sqlite, IFileIO fileIo, DrareDorDrawingModel selectedDrawing)
            : this(windowMgr, serClient, arcPy, sqlite, fileIo)
        {
            if (selectedDrawing == null)
            {
                throw new ArgumentNullException(nameof(selectedDrawing));
            }

            WizardData = new EditMapWizardModel
            {
                SelectedDrawing = selectedDrawing,
                ExistingMapSelected = true
            };
            IsEditMode = true;
            Title = DrareDorStrings.EditReplaceMapFile;
        }

        public ImportUtilityViewModel(IGlobalWindowManager windowMgr, ISerenityClientService serClient, IArcPy arcPy, ISqlite sqlite, IFileIO fileIo)
        {
            _windowMgr = windowMgr;
            _serClient = serClient;
            _arcPy = arcPy;
            _sqlite = sqlite;
            _fileIo = fileIo;
            WizardData = new AddMapWizardModel();
            LoadedCmd = new RelayCommand<RoutedEventArgs>(OnLoaded);
            CsvDownloadCmd = new RelayCommand(OnCsvDownload);
            SelectCadCmd = new RelayCommand(OnSelectCad);
            RemoveCadCmd = new RelayCommand<PathItem>(OnRemoveCad);
            BackCmd = new RelayCommand<CancelRoutedEventArgs>(OnBack);
            NextCmd = new AsyncDelegateCommand<CancelRoutedEventArgs>(OnNext);
            PageChangedCmd = new RelayCommand(OnPageChanged);
            StartOverCmd = new RelayCommand<RoutedEventArgs>(OnStartOver);
            IncludedLayersSelectedCmd = new RelayCommand(OnIncludedLayersSelected);
            CameraLayersSelectedCmd = new RelayCommand(OnCameraLayersSelected);
            IncludedLayerSelectedCmd = new RelayCommand<SelectionItem<string>>(OnIncludedLayerSelected);
            CameraLayerSelectedCmd = new RelayCommand<SelectionItem<string>>(OnCameraLayerSelected);
            WizardData.PropertyChanged += Data_PropertyChanged;
            Title = DrareDorStrings.AddMapDialogTitle;
        }

        /// <summary>
        /// Asks the conversion service on every read, so the value can change while the dialog is
        /// open.
        /// </summary>
        public bool IsGeodatabaseConversionEnabled => _arcPy.IsInstalled();
        public bool IncludedLayersChecked
        {
            get => _includedLayersChecked;
            set => Set(ref _includedLayersChecked, value);
        }

        public bool CameraLayersChecked
        {
            get => _cameraLayersChecked;
            set => Set(ref _cameraLayersChecked, value);
        }

        public bool CanStartOver
        {
            get => _canStartOver;
            set => Set(ref _canStartOver, value);
        }

        public bool CanBack
        {
            get => _canBack;
            set => Set(ref _canBack, value);
        }

        public bool CanNext
        {
            get => _canNext;
            set => Set(ref _canNext, value);
        }

        public string StartOverContent
        {
            get => _startOverContent;
            set => Set(ref _startOverContent, value);
        }

        public string NextContent
        {
            get => _nextContent;
            set => Set(ref _nextContent, value);
        }

        /// <summary>
        /// With exactly one CAD file the report is named after that file; with none or several a
        /// generic label is used. `PropertyChanged` is raised manually on pages four and five
        /// because `CadFiles` changes do not notify this property.
        /// </summary>
        public string MapQueryName
        {
            get
            {
                if (WizardData.CadFiles.Count == 1)
                {
                    return WizardData.CadFiles[0].FileName;
                }

                return DrareDorStrings.TheMapLabel;
            }
        }

        public bool IsEditMode { get; }

        public string Title { get; }

        /// <summary>
        /// While loading, all three buttons are disabled. When loading ends they are all re-enabled
        /// regardless of page rules, so callers run `UpdateWizardUi` afterwards to narrow them
        /// again. Changes to the map target fields recompute whether Next is allowed on page four.
        /// </summary>
        private void Data_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(WizardData.IsLoading))
            {
                CanStartOver = !WizardData.IsLoading;
                CanBack = !WizardData.IsLoading;
                CanNext = !WizardData.IsLoading;
            }
            else if (e.PropertyName == nameof(WizardData.SelectedDrawing) ||
                     e.PropertyName == nameof(WizardData.NewMapName) ||
                     e.PropertyName == nameof(WizardData.NewMapSelected) ||
                     e.PropertyName == nameof(WizardData.ExistingMapSelected))
            {
                UpdateWizardUi();
            }
        }

        /// <summary>
        /// On first load the wizard is reset to page one. On a later load, for example when the
        /// view is re-created, the control is moved to the remembered page: page Three has value 3,
        /// so it selects `Items[2]`.
        /// </summary>
        private void OnLoaded(RoutedEventArgs args)
        {
            if (_currentPage == ImportUtilityPage.Unknown)
            {
                IncludedLayersChecked = true;
                _currentPage           = ImportUtilityPage.One;
                WizardData.Clear();
            }
            else
            {
                var wizard = args.Source as Wizard;
                var page = wizard.Items[(int)(_currentPage - 1)] as WizardPage;
                wizard.CurrentPage = page;
            }

            UpdateWizardUi();
        }

        /// <summary>
        /// Acts only when the event source is the wizard control. It clears all wizard data and
        /// jumps to the first item whatever page is shown.
        /// </summary>
        private void OnStartOver(RoutedEventArgs args)
        {
            if (args?.Source is Wizard wizard)
            {
                IncludedLayersChecked = true;
                _currentPage = ImportUtilityPage.One;
                WizardData.Clear();
                wizard.CurrentPage = wizard.Items[0] as WizardPage;
            }
        }

        /// <summary>
        /// Only moves the counter; the page-changed command that follows runs the actions for the
        /// earlier page.
        /// </summary>
        private void OnBack(CancelRoutedEventArgs e)
        {
            _currentPage = _currentPage - 1;
        }

        /// <summary>
        /// The pre-page step may set `e.Cancel` (for example when the user declines to replace a
        /// map). In that case `_currentPage` is left unchanged.
        /// </summary>
        private async Task OnNext(CancelRoutedEventArgs e)
        {
            await RunNextPrePageActions(_currentPage + 1, e);
            if (e.Cancel)
            {
                return;
            }
            _currentPage = _currentPage + 1;
        }

        /// <summary>
        /// `async void` because it is bound as a command. The first UI update sets buttons for the
        /// new page at once. The second reapplies page rules after `RunPageActions`, whose
        /// `IsLoading` toggles re-enable every button (on page five this turns Back off again).
        /// </summary>
        private async void OnPageChanged()
        {
            UpdateWizardUi();
            await RunPageActions();
            UpdateWizardUi();
        }

        /// <summary>
        /// The report is cancelled before `WizardData` is nulled; a running `StartMapReport` checks
        /// for a null `WizardData` after its stop step, so it will not touch the cleared model.
        /// </summary>
        public override void Cleanup()
        {
            _mapTokenSource?.Cancel();
            WizardData.PropertyChanged -= Data_PropertyChanged;
            WizardData?.MappingQueryResult?.DeleteCsv();
            _arcPy.Dispose();
            _arcPy = null;
            _sqlite = null;
            WizardData = null;
            base.Cleanup();
        }

        /// <summary>
        /// Runs synchronously and only before entering page five. A replace confirmation is shown
        /// when saving would overwrite a drawing: always for an existing map, and for a new map
        /// when its trimmed name exactly matches a drawing name ("Lobby " matches "Lobby"). A
        /// closed dialog (null) or a No answer cancels the move.
        /// </summary>
        private Task RunNextPrePageActions(ImportUtilityPage nextPage, CancelRoutedEventArgs e)
        {
            if (nextPage == ImportUtilityPage.Five)
            {
                WizardData.IsLoading = true;
                bool willReplace = false;
                if (WizardData.ExistingMapSelected)
                {
                    willReplace = true;
                }
                else if (WizardData.NewMapSelected)
                {
                    willReplace = WizardData.AllDrawings.Any(d => d.Name == WizardData.NewMapName?.Trim());
                }

                if (willReplace)
                {
                    var dialog = new ConfirmationDialogViewModel(
                                                                 DrareDorStrings.ReplaceExistingMapLabel,
                                                                 DrareDorStrings.MapAlreadyExistsDescription,
                                                                 new DialogButtonCancel(),
                                                                 new DialogButtonDefault());

                    var result = _windowMgr.ShowConfirmationDialog(dialog);
                    if (result == null || !result.Value)
                    {
                        e.Cancel = true;
                    }
                }
                WizardData.IsLoading = false;
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Every page change first deletes any CSV left by an earlier report, so a stale file is
        /// never offered for download.
        /// </summary>
        private async Task RunPageActions()
        {
            WizardData?.MappingQueryResult?.DeleteCsv();
            switch (_currentPage)
            {
                // Returning to page one drops the geodatabase path and layer list, so the chosen
                // CAD files are converted again on page two.
                case ImportUtilityPage.One:
                    WizardData.GeoDatabasePath = string.Empty;
                    WizardData.IncludedLayers.Clear();
                    break;
                case ImportUtilityPage.Two:
                    // Conversion is skipped when a previous visit already succeeded, so going back
                    // from page three does not convert the files again.
                    if (!WizardData.ConversionSuccess)
                    {
                        WizardData.IsLoading = true;

                        // `CreateRuntimeGeodatabase` returns an empty string on any failure, so no
                        // layers are listed in that case.
                        WizardData.GeoDatabasePath = await CreateRuntimeGeodatabase();
                        if (WizardData.ConversionSuccess)
                        {
                            // Layer names are read separately from the point, polygon and polyline
                            // tables and then merged. `Distinct` keeps one entry for a name found
                            // in several types, such as "Walls" in both polygon and polyline.
                            // Every entry starts selected.
                            var pointLayers = await _sqlite.GetLayers(WizardData.GeoDatabasePath, "Point");
                            var polygonLayers = await _sqlite.GetLayers(WizardData.GeoDatabasePath, "Polygon");
                            var lineLayers = await _sqlite.GetLayers(WizardData.GeoDatabasePath, "Polyline");
                            var allLayers = new List<string>();
                            pointLayers.ForEach(pl => allLayers.Add(pl));
                            polygonLayers.ForEach(pl => allLayers.Add(pl));
                            lineLayers.ForEach(pl => allLayers.Add(pl));
                            allLayers.Distinct().ToList().ForEach(l => WizardData.IncludedLayers.Add(new SelectionItem<string>(l, true)));
                        }

                        WizardData.IsLoading = false;
                    }
                    // Cleared on every visit to page two so that page three rebuilds camera
                    // choices from the current layer selection.
                    WizardData.CameraLayers.Clear();
                    break;
                case ImportUtilityPage.Three:
                    // Seeded only when empty, so coming back from page four keeps earlier camera
                    // choices. Only selected included layers become camera candidates.
                    if (WizardData.CameraLayers.Count == 0)
                    {
                        WizardData.IncludedLayers.Where(il => il.IsSelected).ToList().ForEach(il => WizardData.CameraLayers.Add(new SelectionItem<string>(il.Element)));
                    }
                    break;
                // The report runs in the background (`async void`) while the drawing list reloads.
                // `CadFiles.First()` cannot fail here because page one allows Next only with at
                // least one file. The default new map name is that file's name without extension.
                case ImportUtilityPage.Four:
                    WizardData.IsLoading = true;
                    NotifyPropertyChanged(nameof(MapQueryName));
                    StartMapReport();
                    await RefreshDrawings();
                    if (string.IsNullOrWhiteSpace(WizardData.NewMapName))
                    {
                        WizardData.NewMapName = WizardData.CadFiles.First().FileNameNoExt;
                    }

                    WizardData.IsLoading = false;
                    break;
                // The converted geodatabase is copied so that page two's file stays untouched.
                // Unselected layers are removed from all three geometry tables, but unselected
                // camera layers only from the point table.
                case ImportUtilityPage.Five:
                    WizardData.IsLoading = true;
                    try
                    {
                        // Create final geodatabase
                        NotifyPropertyChanged(nameof(MapQueryName));
                        StartMapReport();
                        var newGeoDatabasePath = await _arcPy.DuplicateRuntimeGdb(WizardData.GeoDatabasePath);
                        var layersToRemove = WizardData.IncludedLayers.Where(l => !l.IsSelected).Select(l => l.Element).ToList();
                        var cameraLayersToRemove = WizardData.CameraLayers.Where(l => !l.IsSelected).Select(l => l.Element).ToList();
                        await _sqlite.RemoveLayers(newGeoDatabasePath, "Point", layersToRemove);
                        await _sqlite.RemoveLayers(newGeoDatabasePath, "Polygon", layersToRemove);
                        await _sqlite.RemoveLayers(newGeoDatabasePath, "Polyline", layersToRemove);
                        await _sqlite.RemoveLayers(newGeoDatabasePath, "Point", cameraLayersToRemove);

                        await ShrinkDbIfNeeded(newGeoDatabasePath);

                        // In edit mode the selected drawing's image is replaced.
                        if (WizardData.ExistingMapSelected)
                        {
                            var result = await _serClient.UpdateDrawingImage(WizardData.SelectedDrawing, newGeoDatabasePath);
                            WizardData.UploadResult = result ? OperationResult.Success : OperationResult.Failure;
                        }
                        else if (WizardData.NewMapSelected)
                        {
                            // A new name that matches an existing drawing updates that drawing
                            // instead; the user confirmed this before entering page five.
                            var existing = WizardData.AllDrawings.FirstOrDefault(d => d.Name == WizardData.NewMapName?.Trim());
                            if (existing != null)
                            {
                                var result = await _serClient.UpdateDrawingImage(existing, newGeoDatabasePath);
                                WizardData.UploadResult = result ? OperationResult.Success : OperationResult.Failure;
                            }
                            else
                            {
                                // A new drawing is created, then the drawing list is reloaded to
                                // find it by name so the image can be uploaded. `UploadResult`
                                // goes from `Created` to `Success` or `Failure`, and markers are
                                // added only after a successful upload.
                                var newDrawing = await _serClient.AddNewDrawing(WizardData.NewMapName?.Trim(), "serenity");
                                bool result = newDrawing != null;
                                WizardData.UploadResult = result ? OperationResult.Created : OperationResult.Failure;
                                if (result)
                                {
                                    // Refresh drawings so that we can uplaod the image file.
                                    await RefreshDrawings();
                                    var newDrawingModel = WizardData.AllDrawings.FirstOrDefault(d => d.Name == WizardData.NewMapName?.Trim());
                                    result = await _serClient.UpdateDrawingImage(newDrawingModel, newGeoDatabasePath);
                                    WizardData.UploadResult =  result ? OperationResult.Success : OperationResult.Failure;
                                    if (WizardData.UploadResult == OperationResult.Success)
                                    {
                                        await AddMarkers(newDrawingModel, newGeoDatabasePath);
                                    }
                                }
                            }
                        }
                        
                        // The trimmed copy is deleted whether or not the upload worked.
                        // `IsLoading` is reset in the finally block even when a step throws.
                        if (File.Exists(newGeoDatabasePath))
                        {
                            File.Delete(newGeoDatabasePath);
                        }
                    }
                    finally
                    {
                        WizardData.IsLoading = false;
                    }
                    break;
            }
        }


        /// <summary>
        /// Converts bytes to megabytes as a float: 52,428,800 bytes gives 50 MB. The shrink runs
        /// only when the size is strictly above the configured threshold. Errors raised while
        /// checking are logged and treated as no shrink. The shrink task itself is returned, so a
        /// failure inside it reaches the awaiting caller.
        /// </summary>
        private Task ShrinkDbIfNeeded(string geoDatabasePath)
        {
            try
            {
                var fileSizeMb = _fileIo.GetFileSizeInBytes(geoDatabasePath) / 1024.0f / 1024.0f;
                Log.Info($"{geoDatabasePath} is {fileSizeMb}MB");

                if (fileSizeMb > Settings.Default.GeoDbShrinkSizeThresholdMb)
                {
                    Log.Info("Shrinking geodatabase.");
                    return _sqlite.Shrink(geoDatabasePath);
                }
                else
                {
                    Log.Info("Geodatabase will not be shrinked.");
                }
            }
            catch (Exception e)
            {
                Log.Error("Error determining if shrink is needed", e);
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// An empty or blank path from the save dialog skips the copy; an existing target file is
        /// overwritten.
        /// </summary>
        private void OnCsvDownload()
        {
            var saveResult = _windowMgr.ShowSaveFileDialog(DrareDorStrings.SaveAsLabel, CsvExt, CsvFilter, null);
            if (!string.IsNullOrWhiteSpace(saveResult))
            {
                File.Copy(WizardData.MappingQueryResult.CsvPath, saveResult, true);
            }
        }

        /// <summary>
        /// The current CSV is deleted and the result cleared before the running report is
        /// cancelled. The method then waits until that report has fully finished.
        /// </summary>
        private async Task StopMapReport()
        {
            WizardData?.MappingQueryResult?.DeleteCsv();
            WizardData.MappingQueryResult = null;
            if (_mapTokenSource != null)
            {
                _mapTokenSource.Cancel();
                // Polls every 20 ms until the running StartMapReport's finally block clears the
                // field.
                while (_mapTokenSource != null)
                {
                    await Task.Delay(20);
                }
            }
        }

        /// <summary>
        /// Fire-and-forget. If cancellation has already been requested, a stop is in progress
        /// elsewhere, so this call returns instead of starting a second waiter. The previous run is
        /// stopped before the new token source is published.
        /// </summary>
        private async void StartMapReport()
        {
            if (_mapTokenSource != null && _mapTokenSource.IsCancellationRequested)
            {
                return;
            }

            CancellationTokenSource tokenSource = null;
            try
            {
                await StopMapReport();
                if (WizardData == null)
                {
                    return;
                }
                tokenSource = new CancellationTokenSource();
                _mapTokenSource = tokenSource;
                // Only camera layers the user kept selected are searched for camera points.
                var camLayers = WizardData.CameraLayers.Where(cl => cl.IsSelected).Select(cl => cl.Element);
                var featureData = await _sqlite.GetCamerasWithCameraNumbers(WizardData.GeoDatabasePath, camLayers.ToArray());
                var fdNums = featureData.Select(d => d.CameraNumber);
                // The token reaches only the data source query, so cancellation is checked again
                // after each await.
                var results = await _serClient.GetDataSources(tokenSource.Token, null, null, true, true, DataSourceType.Camera);
                if (!tokenSource.IsCancellationRequested)
                {
                    var mapData = featureData.Select(d => new MapData(d, ""));
                    // Keeps only server cameras whose number appears among the geodatabase camera
                    // numbers.
                    var camData = results.Where(dataSource => fdNums.Any(n => n == dataSource.Number)).Select(dataSource => new CameraData(dataSource));
                    var report = new Csv();
                    var result = await report.WriteCsv(mapData, camData, "");
                    // If cancelled while the file was being written, the new CSV is deleted rather
                    // than stored.
                    if (!tokenSource.IsCancellationRequested)
                    {
                        WizardData.MappingQueryResult = result;
                    }
                    else
                    {
                        result.DeleteCsv();
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error("Error building the map report", e);
            }
            finally
            {
                // The field is cleared only if it still holds this run's source, so a newer run's
                // source is never cleared by an older run.
                if (tokenSource != null && _mapTokenSource == tokenSource)
                {
                    _mapTokenSource = null;
                }
            }
        }

        /// <summary>
        /// Reads marker candidates from the geodatabase's camera points and collects their distinct
        /// non-null camera numbers. The page callback links each marker to the data source with the
        /// same number. Markers are then added one at a time; a null result counts as a failure and
        /// is logged. Markers with no matching data source keep whatever `ResourceRef` they had.
        /// </summary>
        private async Task<List<SerNewMarker>> AddMarkers(DrareDorDrawingModel drawing, string dbPath)
        {
            var failedMarkers = new List<SerNewMarker>();
            var sw = Stopwatch.StartNew();
            try
            {
                Log.Debug("Starting AddMarkers");
                var markers = await _sqlite.GetMarkersFromCameraPoints(dbPath);
                var camNums = markers.Where(m => m.VxCameraNumber != null).Select(m => m.VxCameraNumber).Cast<int>().Distinct().ToList();
                Log.Debug("Waiting for DataSources to load.");
                await _serClient.GetDataSourcesByDataSourceNumbersAsync(camNums,
                pageData =>
                {
                    foreach (var ds in pageData.Data)
                    {
                        foreach (var m in markers.Where(m => m.VxCameraNumber == ds.Number))
                        {
                            m.ResourceRef = new SerResourceRef(ds.ID, "DataSource");
                        }
                    }

                    return true;
                });
                Log.Debug("DataSources loaded.");

                Log.Debug("Adding markers to drawing.");
                foreach (var marker in markers)
                {
                    var result = await drawing.AddMarker(marker);
                    if (result == null)
                    {
                        failedMarkers.Add(marker);
                        Log.Error($"Adding marker for drawing {drawing.Name} failed. Marker: {marker}");
                    }
                }
            }
            finally
            {
                sw.Stop();
                Log.Debug($"AddMarkers finishd in {sw.Elapsed.TotalSeconds} seconds");
            }

            return failedMarkers;
        }
        
        /// <summary>
        /// Starts from Next enabled and narrows it per page. Page one needs at least one CAD file;
        /// page two needs a successful conversion and at least one selected layer; page three
        /// always allows Next; page four needs an existing drawing chosen or a non-blank new name.
        /// Page five only turns Back off. `CanBack` is not set on other pages here.
        /// </summary>
        private void UpdateWizardUi()
        {
            CanNext = true;
            switch (_currentPage)
            {
                case ImportUtilityPage.One:
                    CanStartOver = true;
                    CanNext      = CanNext && CanNextPageOne();
                    NextContent      = DrareDorStrings.NextLabel;
                    StartOverContent = DrareDorStrings.StartOverLabel;
                    break;
                case ImportUtilityPage.Two:
                    CanNext      = CanNext && WizardData.ConversionSuccess;
                    CanNext      = CanNext && WizardData.IncludedLayers.Any(l => l.IsSelected);
                    // Raises a change notice for the selected count without changing the
                    // collection, so the count shown updates after checkbox changes.
                    WizardData.IncludedLayers.RaisePropertyAltered("SelectedCount");
                    NextContent      = DrareDorStrings.NextLabel;
                    StartOverContent = DrareDorStrings.StartOverLabel;
                    break;
                case ImportUtilityPage.Three:
                    CanNext = true;
                    WizardData.CameraLayers.RaisePropertyAltered("SelectedCount");
                    NextContent = DrareDorStrings.NextLabel;
                    StartOverContent = DrareDorStrings.StartOverLabel;
                    break;
                case ImportUtilityPage.Four:
                    CanNext = false;
                    CanNext = CanNext || (WizardData.ExistingMapSelected && WizardData.SelectedDrawing != null);
                    CanNext = CanNext || (WizardData.NewMapSelected && !string.IsNullOrWhiteSpace(WizardData.NewMapName));
                    NextContent = DrareDorStrings.SaveToVxSystemLabel;
                    StartOverContent = DrareDorStrings.StartOverLabel;
                    break;
                case ImportUtilityPage.Five:
                    CanBack = false;
                    StartOverContent = DrareDorStrings.ConvertAnotherMapLabel;
                    break;
                default:
                    break;
            }
        }

        private bool CanNextPageOne()
        {
            return WizardData.CadFiles.Count > 0;
        }

        /// <summary>
        /// The selection is restored by ID so it points at the freshly loaded object. If that ID is
        /// gone, the selection becomes null; with no previous selection it is left as it was.
        /// </summary>
        private async Task RefreshDrawings()
        {
            var selectedId = WizardData.SelectedDrawing?.ID;
            WizardData.AllDrawings.Clear();
            var drawings = await _serClient.GetAllDrawings();
            drawings.ToList().ForEach(d => WizardData.AllDrawings.Add(d));
            if (!string.IsNullOrWhiteSpace(selectedId))
            {
                WizardData.SelectedDrawing = WizardData.AllDrawings.FirstOrDefault(d => d.ID == selectedId);
            }
        }

        /// <summary>
        /// Any failure in the steps below is logged, shows a dialog where one is built, and
        /// produces an empty path instead of an exception. Drawing versions other than 2013 are
        /// only logged. The converted file is opened once to prove it loads before its path is
        /// returned.
        /// </summary>
        private async Task<string> CreateRuntimeGeodatabase()
        {
            string dbPath = string.Empty;
            try
            {
                Action<string, string> showDialog = (string errTitle, string errMsg) =>
                {
                    var dialog = new ConfirmationDialogViewModel(errTitle, errMsg, new DialogButtonDefault());
                    _windowMgr.ShowConfirmationDialog(dialog);
                };

                var invalidFiles = new List<PathItem>();
                var parser = new DwgParser();
                foreach (var cad in WizardData.CadFiles)
                {
                    var ver = await parser.GetVersion(cad.Path);
                    if (ver != DwgVersion.V2013)
                    {
                        Log.Warn($"Attempting to load an AutoCAD Drawing which is not supported. Version: {ver}");
                        //Can't find autocad drawing version number from drawing in some cases. just log it.
                    }
                }

                if (invalidFiles.Any())
                {
                    string names = string.Join(Environment.NewLine, invalidFiles.Select(i => i.FileName));
                    showDialog(DrareDorStrings.AutoCadInvalidFormatDescription, names);
                    throw new Exception($"{invalidFiles.Count} / {WizardData.CadFiles.Count} CAD files are not in 2013 format");
                }

                var result = await _arcPy.CreateRuntimeGdb(WizardData.CadFiles.Select(c => c.Path));
                if (!result.IsSuccessful)
                {
                    showDialog(DrareDorStrings.ErrorDialogTitle, result.GetErrorMsg());
                    throw new Exception("Failed to CreateRuntimeGdb");
                }

                try
                {
                    await Geodatabase.OpenAsync(result.Value);
                }
                catch (Exception e)
                {
                    Log.WarnException("Conversion was successful but there was an error loading the geodatabase.", e);
                    throw;
                }
                

                dbPath = result.Value;
            }
            catch (Exception e)
            {
                Log.WarnException("Threw while creating the runtime geodatabase", e);
            }
            return dbPath;
        }

        /// <summary>
        /// Each chosen path is appended; paths already in the list are not filtered out.
        /// </summary>
        private void OnSelectCad()
        {
            var paths = _windowMgr.ShowOpenFilesDialog(DrareDorStrings.SelectAnAutoCadFileLabel, ".dwg", "AutoCAD 2013 Files|*.dwg");
            foreach (var file in paths)
            {
                WizardData.CadFiles.Add(new PathItem(file));
            }

            UpdateWizardUi();
        }

        private void OnRemoveCad(PathItem item)
        {
            WizardData.CadFiles.Remove(item);
            UpdateWizardUi();
        }

        /// <summary>
        /// Pushes the header checkbox value to every layer.
        /// </summary>
        private void OnIncludedLayersSelected()
        {
            _isSelectingIncludedLayers = true;
            foreach (var l in WizardData.IncludedLayers)
            {
                l.IsSelected = IncludedLayersChecked;
            }

            _isSelectingIncludedLayers = false;
        }

        /// <summary>
        /// The header box is checked only when every layer is selected; with an empty list `All`
        /// returns true, so it becomes checked.
        /// </summary>
        private void OnIncludedLayerSelected(SelectionItem<string> item)
        {
            if (!_isSelectingIncludedLayers)
            {
                IncludedLayersChecked = WizardData.IncludedLayers.All(l => l.IsSelected);
            }
            UpdateWizardUi();
        }

        /// <summary>
        /// Same bulk pattern as for included layers, applied to camera layers.
        /// </summary>
        private void OnCameraLayersSelected()
        {
            _isSelectingCameraLayers = true;
            foreach (var l in WizardData.CameraLayers)
            {
                l.IsSelected = CameraLayersChecked;
            }

            _isSelectingCameraLayers = false;
        }

        /// <summary>
        /// Keeps the camera header checkbox in step with the items unless a bulk update is running.
        /// </summary>
        private void OnCameraLayerSelected(SelectionItem<string> item)
        {
            if (!_isSelectingCameraLayers)
            {
                CameraLayersChecked = WizardData.CameraLayers.All(l => l.IsSelected);
            }
            UpdateWizardUi();
        }

        /// <summary>
        /// Values follow the wizard's item order: page N is item N-1, and `Unknown` (0) means the
        /// view has not loaded yet.
        /// </summary>
        private enum ImportUtilityPage
        {
            Unknown = 0,
            One,
            Two,
            Three,
            Four,
            Five
        }
    }
}
