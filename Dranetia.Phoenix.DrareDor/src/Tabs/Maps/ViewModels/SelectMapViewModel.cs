/*
 * Lists drawings from the client service sorted by name, filters them by typed text and keeps one
 * selected drawing. Deleting a drawing removes it and moves the selection to its neighbour. Each
 * add command opens a dialog and then starts a reload, which re-finds the old selection by ID.
 * Drawings is bound with a lock so it can also be changed off the UI thread.
 */
using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Tabs.ImportUtility.Services.Sqlite;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.Services.ArcPy;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.Types;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Input;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Properties;

namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.ViewModels
{
    public class SelectMapViewModel : CommonViewModelBase
    {
        private readonly IGlobalWindowManager _windowManager;
        private readonly IArcPy _arcPy;
        private readonly ISqlite _sqlite;
        private readonly ISerenityClientService _client;
        private readonly IFileIO _fileIo;

        private DrareDorDrawingModel _selectedDrawing;
        private bool _isLoading;
        /// <summary>
        /// Used by WPF to sync reads of Drawings with changes made off the UI thread, such as after
        /// an awaited fetch or inside ReloadDrawings' continuation.
        /// </summary>
        private readonly object _mapsLock = new object();

        private string _filterText;

        public event EventHandler SelectedDrawingChanged;

        public SelectMapViewModel(IGlobalWindowManager windowManager, ISerenityClientService serClient, IArcPy arcPy,
            ISqlite sqlite, IFileIO fileIo, ICommand editMapCommand)
        {
            _fileIo = fileIo;
            _windowManager = windowManager;
            _client = serClient;
            _arcPy = arcPy;
            _sqlite = sqlite;

            Drawings = new ObservableCollection<DrareDorDrawingModel>();
            BindingOperations.EnableCollectionSynchronization(Drawings, _mapsLock);

            DeleteDrawingCommand = new AsyncDelegateCommand<DrareDorDrawingModel>(DeleteDrawing, CanDeleteDrawing);
            EditMapCommand = editMapCommand;

            AddGeodatabaseCommand = new RelayCommand(AddGeodatabase);
            AddWorldMapCommand = new RelayCommand(AddWorldMap);
            AddRasterMapCommand = new RelayCommand(AddRasterMap);

            // Filtering works on the default view, so Drawings itself always holds the full list;
            // FilterText re-runs FilterDrawings through Refresh.
            DrawingsView = CollectionViewSource.GetDefaultView(Drawings);
            DrawingsView.Filter = FilterDrawings;
        }

        public RelayCommand AddWorldMapCommand { get; }
        public RelayCommand AddRasterMapCommand { get; }
        public AsyncDelegateCommand<DrareDorDrawingModel> DeleteDrawingCommand { get; }
        public RelayCommand AddGeodatabaseCommand { get; set; }
        public ObservableCollection<DrareDorDrawingModel> Drawings { get; }
        public ICollectionView DrawingsView { get; set; }
        public ICommand EditMapCommand { get; set; }

        public DrareDorDrawingModel SelectedDrawing
        {
            get { return _selectedDrawing; }
            set
            {
                // The notification and the SelectedDrawingChanged event fire only when Set reports
                // that the value actually changed.
                if (Set(ref _selectedDrawing, value))
                {
                    OnSelectedDrawingChanged();
                }
            }
        }

        public string FilterText
        {
            get { return _filterText; }
            set
            {
                if (Set(ref _filterText, value))
                {
                    DrawingsView.Refresh();
                }
            }
        }

        public async Task LoadDrawings()
        {
            // A call made while a load is running returns at once without waiting for it, so that
            // caller still sees the current list.
            if (_isLoading)
            {
                return;
            }

            try
            {
                _isLoading = true;

                Drawings.Clear();
                foreach (var map in (await _client.GetAllDrawings(null)).OrderBy(d => d.Name))
                {
                    Drawings.Add(map);
                }

                // An existing selection is kept even if it is not in the new list, because
                // ReloadDrawings re-resolves it by ID afterwards.
                if (SelectedDrawing == null && Drawings.Any())
                {
                    SelectedDrawing = Drawings.FirstOrDefault();
                }
            }
            finally
            {
                _isLoading = false;
            }
        }

        private async Task DeleteDrawing(DrareDorDrawingModel map)
        {
            if (map == null)
            {
                return;
            }

            // If the delete fails, the list and the selection are left unchanged.
            var success = await map.Delete();

            if (!success)
            {
                _windowManager.ShowErrorDialog("Error", "Error deleting map.");
                return;
            }

            // Capturing the index before removal lets the next item slide into the same slot:
            // deleting index 2 of 5 selects the former index 3, while deleting index 4 of 5 leaves
            // a count of 4, so nothing is selected.
            var index = Drawings.IndexOf(map);
            Drawings.Remove(map);
            SelectedDrawing = index < Drawings.Count ? Drawings[index] : null;
        }

        private bool CanDeleteDrawing(DrareDorDrawingModel obj)
        {
            // Enablement depends on the current selection, not on the command parameter.
            return SelectedDrawing != null;
        }

        public Task ReloadDrawings()
        {
            return LoadDrawings().ContinueWith(t =>
            {
                // The reload creates new objects, so the old selection is matched by ID; if the
                // drawing is gone, FirstOrDefault returns null and the selection clears.
                var selected = Drawings.FirstOrDefault(d => d.ID == SelectedDrawing.ID);

                SelectedDrawing = selected;
            });
        }

        private void OnSelectedDrawingChanged()
        {
            // The edit command comes from outside, so it must be told to re-check its enabled
            // state whenever the selection changes.
            EditMapCommand.RaiseCanExecuteChanged();

            SelectedDrawingChanged?.Invoke(this, EventArgs.Empty);
        }

        private bool FilterDrawings(object sourceObj)
        {
            // A blank or whitespace-only filter shows every drawing.
            if (string.IsNullOrWhiteSpace(_filterText))
            {
                return true;
            }

            if (sourceObj == null)
            {
                return false;
            }

            var drawing = (DrareDorDrawingModel)sourceObj;
            // This is a case-insensitive substring match on the trimmed text, so a filter of "
            // north " matches "Northwind".
            return drawing.Name.IndexOf(_filterText.Trim(), StringComparison.CurrentCultureIgnoreCase) != -1;
        }

        private void AddGeodatabase()
        {
            var vm = new ImportUtilityViewModel(_windowManager, _client, _arcPy, _sqlite, _fileIo);
            _windowManager.ShowAddMapDialog(vm);

            // The reload is started without being awaited, so the list refreshes in the background
            // after the dialog call returns.
            ReloadDrawings();
        }

        private void AddWorldMap()
        {
            _windowManager.ShowAddMapDialog(MapTypeSelectionOption.EsriWorldMap);
            ReloadDrawings();
        }

        private void AddRasterMap()
        {
            _windowManager.ShowAddMapDialog(MapTypeSelectionOption.Raster);
            ReloadDrawings();
        }
    }
}
