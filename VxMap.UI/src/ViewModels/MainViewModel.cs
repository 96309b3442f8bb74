/*
 * Drives startup and map choice for the main window. Initialize loads settings and then the map
 * list; on failure it shows the no-maps dialog, and on success it either opens the map chooser or
 * restores the stored map, depending on the load option. SelectedMap and MapManager.SelectedMap
 * are kept in step in both directions. MapChangedCommand pushes the local choice into MapManager
 * and records its id, and the PropertyChanged handler copies MapManager's choice back. Other
 * commands toggle the layers panel and the settings panel, or exit.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Commands;
using VxMap.UI.Models;
using VxMap.UI.Services;
using VxMap.UI.Views;
using VxMap.VxAPI.Models;
using VxMap.VxAPI.Services;
using VxMap.UI.Infrastructure;
using VxMap.UI.Infrastructure.Results;

namespace VxMap.UI.ViewModels
{
    public class MainViewModel : BaseViewModel
    {
        private readonly SettingsManager _settingsManager;
        private readonly Common.Logging.ILogger _logger;
        private readonly ShowPopupService _popupService;
        
        private readonly IMapModelFactory _mapModelFactory;

        /// <summary>
        /// The repository is used here only to build FilterViewModel. The PropertyChanged
        /// subscription lets selections made elsewhere, such as by double-tapping a map link, show
        /// up in SelectedMap.
        /// </summary>
        public MainViewModel(MapManager mapManager, SettingsManager settingsManager, Common.Logging.ILogger logger
            , VxAPI.Services.VxRepository repository, ShowPopupService popupService, INavigationService navigationService, IApplicationModel applicationModel, IMapModelFactory mapModelFactory)
        {
            _mapModelFactory = mapModelFactory;
            _navigationService = navigationService;
            MapManager = mapManager;
            _settingsManager = settingsManager;
            _logger = logger;
            _popupService = popupService;

            MapChangedCommand = new DelegateCommand(ExecuteMapChangedCommand);

            ToggleLayersCommand = new DelegateCommand(() =>
            {
                // Inverts the shared flag, so invoking the command twice restores the original
                // state.
                AppModel.ShowLayersPanel = !AppModel.ShowLayersPanel;
            });

            ToggleSettingsCommand = new DelegateCommand(ToggleSettings);

            ExitCommand = new DelegateCommand(() =>
            {
                AppModel.Exit();
            });

            this.FilterViewModel = new FilterViewModel(repository);

            MapManager.PropertyChanged += MapManager_PropertyChanged;
        }

        public FilterViewModel FilterViewModel { get; }

        private MapInfo _selectedMap;
        /// <summary>
        /// Setting this only changes the local selection. MapManager is updated when
        /// MapChangedCommand executes.
        /// </summary>
        public MapInfo SelectedMap
        {
            get { return _selectedMap; }
            set { Set(ref _selectedMap, value); }
        }

        public MapManager MapManager { get; }

        public ICommand MapChangedCommand { get; }

        public ICommand ToggleLayersCommand { get; }

        public ICommand ToggleSettingsCommand { get; }

        public ICommand ExitCommand { get; }

        /// <summary>
        /// Settings are initialized before maps load because OnMapsLoaded reads MapLoadOption and
        /// SelectedMapId from them.
        /// </summary>
        public async Task Initialize()
        {
            await _settingsManager.Initialize();

            LoadMapsResult result = await MapManager.LoadMaps();
            
            switch (result)
            {
                // Failed and Locked are handled exactly like NoPermission, each showing the
                // no-maps dialog. Any other result value does nothing.
                case LoadMapsResult.Failed:
                case LoadMapsResult.Locked:
                case LoadMapsResult.NoPermission:
                    OnMapsNoPermission();
                    break;
                case LoadMapsResult.Success:
                    OnMapsLoaded();
                    break;
            }
        }

        private void OnMapsLoaded()
        {
            // AlwaysAskWhichMap opens the chooser with a list copied from Maps. The other two
            // options both restore the stored id, and any remaining option leaves no map selected.
            switch (_settingsManager.Settings.MapLoadOption)
            {
                case MapLoadOptions.AlwaysAskWhichMap:
                    _popupService.ShowInitialMapsView(_settingsManager.Settings, MapManager, MapManager.Maps.ToList());
                    break;
                case MapLoadOptions.AlwaysLoadDefault:
                case MapLoadOptions.AlwaysLoadSameMap:
                    LoadLastSelectedMap();
                    break;
            }
        }

        private void OnMapsNoPermission()
        {
            _popupService.ShowNoMapsDialog();
        }

        /// <summary>
        /// A blank stored id, or one that matches no loaded map, leaves SelectedMap unchanged. For
        /// example, a stored id "A" with maps "B" and "C" selects nothing.
        /// </summary>
        private void LoadLastSelectedMap()
        {
            string lastLoadedMapID = _settingsManager.Settings.SelectedMapId;

            if (!string.IsNullOrWhiteSpace(lastLoadedMapID))
            {
                MapInfo map = MapManager.Maps.FirstOrDefault(p => p.ID.Equals(lastLoadedMapID));

                if (map != null)
                {
                    SelectedMap = map;
                }
            }
        }

        /// <summary>
        /// A null selection clears both MapManager's selection and the stored id, so picking the
        /// same map again counts as a change. A map matching the current id returns early without
        /// reselecting it.
        /// </summary>
        private void ExecuteMapChangedCommand()
        {
            if (SelectedMap == null)
            {
                // Reset selection to allow for selected map to be reselected.
                MapManager.SelectedMap = null;
                _settingsManager.Settings.SelectedMapId = null;
                return;
            }

            if (SelectedMap.ID == MapManager.SelectedMap?.ID)
            {
                return;
            }

            MapManager.SelectMap(SelectedMap);

            // Under AlwaysLoadSameMap the stored id is kept as it is. For example, with "A"
            // stored, choosing "B" selects B now, but "A" stays stored.
            if (_settingsManager.Settings.MapLoadOption != MapLoadOptions.AlwaysLoadSameMap)
            {
                _settingsManager.Settings.SelectedMapId = SelectedMap.ID;
            }
        }

        private void ToggleSettings()
        {
            // Acts as a toggle: if the settings view is active, the details view is closed;
            // otherwise the settings panel opens.
            if (_navigationService.IsViewActive(typeof(SettingsView)))
            {
                _navigationService.CloseDetailsView();
            }
            else
            {
                _navigationService.GoToSettingsPanel();
            }
        }

        private readonly INavigationService _navigationService;

        /// <summary>
        /// Other property changes and a cleared selection are ignored, so clearing MapManager
        /// leaves SelectedMap as it was. Matching by ID picks the instance held in Maps; if none
        /// matches, SelectedMap becomes null.
        /// </summary>
        private void MapManager_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(MapManager.SelectedMap)
                || MapManager.SelectedMap == null)
            {
                return;
            }

            SelectedMap = MapManager.Maps.FirstOrDefault(m => m.ID == MapManager.SelectedMap.ID);
        }
    }
}
