using System;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.Maps.Models;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;

namespace Dranetia.Phoenix.Maps.ViewModels
{
    /// <summary>
    /// Shows one drawing (map) and its markers: loading the selected map reads its markers from the server and hands
    /// them to the map's controller. Derived view models add editing.
    /// </summary>
    public class VxMapViewModel : CommonViewModelBase
    {
        private MapDrawingModel _selectedMap;
        private ISerMapSettings _mapSettings;
        private bool _isLoadingMap;
        private CancellationTokenSource _loadCancellation;

        public VxMapViewModel(ISerRepository serRepository, IMessenger messenger, IMapControllerFactory mapControllerFactory = null)
            : base(messenger)
        {
            SerRepository = serRepository;
            MapController = (mapControllerFactory ?? new MapControllerFactory()).Create();
            DropCommand = new RelayCommand<DragEventArgs>(args => ExecuteDropCommand(args));
        }

        protected ISerRepository SerRepository { get; }

        public IMapController MapController { get; }

        public ObservableCollection<MapMarkerModel> Markers { get; } = new ObservableCollection<MapMarkerModel>();

        public ICommand DropCommand { get; }

        public MapDrawingModel SelectedMap
        {
            get => _selectedMap;
            set => Set(ref _selectedMap, value);
        }

        /// <summary>The selected map's default settings (marker label colour and the like).</summary>
        public ISerMapSettings MapSettings
        {
            get => _mapSettings;
            set => Set(ref _mapSettings, value);
        }

        public bool IsLoadingMap
        {
            get => _isLoadingMap;
            private set => Set(ref _isLoadingMap, value);
        }

        /// <summary>
        /// Reads the selected map's markers and shows them; a load that is still running when the next one starts is
        /// cancelled, so only the last selection's markers stay.
        /// </summary>
        public async Task LoadSelectedMap()
        {
            _loadCancellation?.Cancel();
            var cancellation = _loadCancellation = new CancellationTokenSource();
            var token = cancellation.Token;

            ClosePopups();
            OnBeforeLoadSelectedMap(token);
            foreach (var marker in Markers)
            {
                await MapController.RemoveMarker(marker.Id);
            }
            Markers.Clear();

            var map = SelectedMap;
            if (map?.DrawingActions == null)
            {
                return;
            }

            IsLoadingMap = true;
            try
            {
                var markers = await map.DrawingActions.GetMarkers();
                if (token.IsCancellationRequested)
                {
                    return;
                }
                foreach (var marker in markers)
                {
                    Markers.Add(marker);
                    await MapController.AddMarker(marker);
                }
            }
            catch (Exception e)
            {
                Log.Error("Failed to load the markers of map " + map.Name, e);
            }
            finally
            {
                if (ReferenceEquals(cancellation, _loadCancellation))
                {
                    IsLoadingMap = false;
                }
            }
        }

        /// <summary>Runs before a map loads, with the load's cancellation.</summary>
        protected virtual void OnBeforeLoadSelectedMap(CancellationToken cancellationToken)
        {
        }

        /// <summary>Closes the callouts and tooltips open on the map.</summary>
        protected virtual void ClosePopups()
        {
        }

        /// <summary>Something was dropped on the map; the plain map takes nothing.</summary>
        protected virtual Task ExecuteDropCommand(DragEventArgs args) => Task.CompletedTask;
    }
}
