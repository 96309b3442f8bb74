/*
 * Backs the settings panel by presenting stored scale settings as 0–100 percentages and the chosen
 * map as a drop-down. Setting IconScale or CenterOnAlarmScale writes the converted value into
 * Settings. When Settings reports one of those properties changed, the matching Translate method
 * sets the percentage again. Settings.SelectedMapId drives the drop-down. The map load option
 * decides what gets stored: the drop-down choice, or the map manager's current map.
 */
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Prism.Commands;
using VxMap.UI.Models;
using VxMap.UI.Services;
using VxMap.UI.Utilities;

namespace VxMap.UI.ViewModels
{
    using VxMap.UI.Infrastructure;
    using VxMap.VxAPI.Models;

    public class SettingsViewModel : BaseViewModel
    {
        private readonly SettingsManager _settingsManager;
        private readonly IApplicationModel _appModel;
        private double _iconScale;
        private double _centerOnAlarmScale;
        private MapInfo _selectedMap;
        private bool _showGisSettings;

        public SettingsViewModel(SettingsManager settingsManager, MapManager mapManager, IApplicationModel appModel)
        {
            _settingsManager = settingsManager;
            MapManager = mapManager;
            MapManager.PropertyChanged += MapManager_PropertyChanged;
            // This handler is a one-shot: once SelectedMap or Maps changes, it syncs the drop-down
            // and unsubscribes itself.
            MapManager.PropertyChanged += EnsureSelectedMapIsSet;
            _appModel = appModel;
            _settingsManager.Settings.PropertyChanged += Settings_PropertyChanged;

            // Initial percentages and the drop-down selection are derived from the settings
            // already loaded.
            TranslateCenterAlarmOnScale();
            TranslateIconScale();
            SetSelectedMapInSettingsMapDropDown();

            MapManager.PropertyChanged += MapManager_PropertyChanged;
            MapChangedCommand = new DelegateCommand(ExecuteMapChangedCommand);
        }

        private void MapManager_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(MapManager.SelectedMap))
            {
                // GIS settings are shown only when the selected map is in Arc or TPlus mode.
                ShowGisSettings = MapManager.SelectedMap.Mode == Interfaces.Enums.MapModes.Arc ||
                                  MapManager.SelectedMap.Mode == Interfaces.Enums.MapModes.TPlus;
            }
        }

        private void EnsureSelectedMapIsSet(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (!e.PropertyName.Equals(nameof(MapManager.SelectedMap)) &&
                !e.PropertyName.Equals(nameof(MapManager.Maps)))
            {
                return;
            }

            SetSelectedMapInSettingsMapDropDown();
            MapManager.PropertyChanged -= EnsureSelectedMapIsSet;
        }

        public MapManager MapManager { get; }
        public ICommand MapChangedCommand { get; }

        public SettingsModel Settings => _settingsManager.Settings;

        public MapInfo SelectedMap
        {
            get => _selectedMap;
            set => Set(ref _selectedMap, value);
        }

        public double IconScale
        {
            get => _iconScale;
            set
            {
                Set(ref _iconScale, value);
                // Percentage to stored value: for example, 50 stores half of MaxIconScale and 100
                // stores MaxIconScale.
                Settings.IconScale = Const.MaxIconScale * value / 100;
            }
        }

        public double CenterOnAlarmScale
        {
            get => _centerOnAlarmScale;
            set
            {
                Set(ref _centerOnAlarmScale, value);
                // The mapping is inverted, so a higher percentage stores a smaller scale: 0 stores
                // MaxCenterOnAlarmScale and 50 stores half of it.
                var scale = Const.MaxCenterOnAlarmScale - (value * Const.MaxCenterOnAlarmScale) / 100;
                // At 100 the formula gives 0, which is replaced by 1, so the stored scale never
                // becomes zero.
                scale = (scale != 0) ? scale : 1;
                Settings.CenterOnAlarmScale = scale;
            }
        }

        public bool ShowGisSettings
        {
            get => _showGisSettings;
            set => Set(ref _showGisSettings, value);
        }

        private void Settings_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(Settings.CenterOnAlarmScale)))
            {
                TranslateCenterAlarmOnScale();
                return;
            }

            if (e.PropertyName.Equals(nameof(Settings.IconScale)))
            {
                TranslateIconScale();
                return;
            }

            if (e.PropertyName.Equals(nameof(Settings.SelectedMapId)))
            {
                SetSelectedMapInSettingsMapDropDown();
                return;
            }

            // Changing the load option may record the map manager's current map straight away,
            // through SetSelectedMapId.
            if (e.PropertyName.Equals(nameof(Settings.MapLoadOption)))
            {
                SetSelectedMapId();
            }
        }

        private void ExecuteMapChangedCommand()
        {
            // Only the AlwaysLoadSameMap option stores the drop-down choice, and clearing the
            // drop-down clears the stored id.
            if (Settings.MapLoadOption != MapLoadOptions.AlwaysLoadSameMap)
            {
                return;
            }

            if (SelectedMap == null)
            {
                Settings.SelectedMapId = null;
                return;
            }

            Settings.SelectedMapId = SelectedMap.ID;
        }

        private void SetSelectedMapId()
        {
            // Only the LastSelectedMap option records the map manager's current map, which may be
            // null.
            if (Settings.MapLoadOption != MapLoadOptions.LastSelectedMap)
            {
                return;
            }

            Settings.SelectedMapId = MapManager.SelectedMap?.ID;
        }

        private void SetSelectedMapInSettingsMapDropDown()
        {
            // If no map's ID equals the stored id, the drop-down is cleared to null.
            SelectedMap = MapManager.Maps.FirstOrDefault(p => p.ID.Equals(Settings.SelectedMapId));
        }

        private void TranslateIconScale()
        {
            // Inverse of the IconScale setter: a stored value equal to MaxIconScale reads back as
            // 100.
            IconScale = Settings.IconScale / Const.MaxIconScale * 100;
        }

        private void TranslateCenterAlarmOnScale()
        {
            // Inverse of the CenterOnAlarmScale setter, except that a stored floor of 1 reads back
            // as slightly under 100.
            CenterOnAlarmScale = 100 - ((Settings.CenterOnAlarmScale / Const.MaxCenterOnAlarmScale) * 100);
        }
    }
}
