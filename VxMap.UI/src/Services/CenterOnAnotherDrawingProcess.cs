using System;
using Common.Logging;
using System.Linq;
using System.Threading.Tasks;
using VxMap.UI.ViewModels;
using VxMap.UI.Models;
using VxMap.VxAPI.Models;

namespace VxMap.UI.Services
{
    /// <summary>
    /// Moves the view to another drawing that holds the alarmed resource, either by selecting it
    /// directly or by offering the candidate drawings in a popup.
    /// </summary>
    internal class CenterOnAnotherDrawingProcess
    {
        private readonly SettingsModel _settings;
        private readonly MapManager _mapManager;
        private readonly ShowPopupService _showPopupService;
        private readonly ILogger _logger;
        private readonly string _dataSourceId;

        internal CenterOnAnotherDrawingProcess(SettingsModel settings, MapManager mapManager, ShowPopupService showPopupService, ILogger logger, string dataSourceId)
        {
            _settings = settings ?? throw new ArgumentNullException(nameof(settings));
            _mapManager = mapManager ?? throw new ArgumentNullException(nameof(mapManager));
            _showPopupService = showPopupService ?? throw new ArgumentNullException(nameof(showPopupService));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _dataSourceId = dataSourceId;
        }

        /// <summary>
        /// Returns without doing anything when auto switching is off, when there is no data source
        /// id, or when no drawing holds the resource.
        /// </summary>
        internal async Task Run()
        {
            if (!_settings.AutoSwitchMapForAlarm)
            {
                _logger.Log("Auto switching maps on alarm is not enabled.");
                return;
            }

            if (string.IsNullOrWhiteSpace(_dataSourceId))
            {
                _logger.Log("Event does not have DataSource ID Property.");
                return;
            }

            var drawings = await _mapManager.GetMapsWithResource(_dataSourceId);
            if (!drawings.Any()) return;

            switch (_settings.AlarmMapLoadOptions)
            {
                case AlarmMapLoadOptions.AskWhichMapToLoad:
                    {
                        // The scale is set on each candidate before the popup opens, so whichever
                        // map the user picks opens at the alarm scale.
                        var maps = drawings.ToList();
                        foreach (var m in maps)
                        {
                            m.InitialMapViewpointModel.Scale = _settings.CenterOnAlarmScale;
                        }

                        _showPopupService.ShowAlarmMapsView(_settings, _mapManager, maps);
                        break;
                    }
                default:
                    {
                        // Only the first matching drawing is used here; the rest are ignored.
                        var selectedMap = drawings.First();
                        // The drawing returned by the lookup must be matched by ID against the
                        // maps already loaded, since only a loaded map can be selected.
                        var mapOnMapManager = _mapManager.Maps.Where(m => m.ID == selectedMap?.ID).FirstOrDefault();
                        if (mapOnMapManager == null)
                        {
                            _logger.Log($"{selectedMap.Name} was not found in the collection of loaded maps.");
                            return;
                        }

                        // The scale is set before SelectMap so the map opens at the alarm scale.
                        mapOnMapManager.InitialMapViewpointModel.Scale = _settings.CenterOnAlarmScale;

                        _mapManager.SelectMap(mapOnMapManager);

                        break;
                    }
            }
        }
    }
}
