/*
 * Load-map popup used for alarms. It offers two alarm map-load options, preselects the one saved
 * in settings, and writes the selection back to settings when the popup is cancelled.
 */
using System.Collections.Generic;
using System.Linq;
using VxMap.UI.Models;
using VxMap.UI.Resources;
using VxMap.UI.Services;
using VxMap.VxAPI.Models;

namespace VxMap.UI.ViewModels
{
    public sealed class AlarmedLoadMapViewModel : LoadMapViewModel<AlarmMapLoadOptions>
    {
        public AlarmedLoadMapViewModel(SettingsModel settingsModel, MapManager mapManager,
            List<MapInfo> maps) : base(settingsModel, mapManager, maps)
        {
            SettingsOptions.Add(new SettingsSelectionModel<AlarmMapLoadOptions>(
                AlarmMapLoadOptions.AskWhichMapToLoad, Strings.AutoSwitchAskWhichMapToLoad));
            SettingsOptions.Add(new SettingsSelectionModel<AlarmMapLoadOptions>(
                AlarmMapLoadOptions.SwitchToFirstMap, Strings.AutoSwitchMapForAlarm));
			
            // FirstOrDefault gives null if the saved AlarmMapLoadOptions matches neither option
            // added above.
            SelectedItem = SettingsOptions.Where(vm => vm.Setting == settingsModel.AlarmMapLoadOptions)
                .FirstOrDefault();
        }

        public override string Subtitle => Strings.VxMapsAlarmTitle;
        public override bool IsInitialLoadMap => false;

        protected override void ExecuteCancelCommand()
        {
            // The choice is written to settings before the base cancel handling runs, so the
            // chosen option is saved even though the popup is cancelled.
            Settings.AlarmMapLoadOptions = SelectedItem.Setting;
            base.ExecuteCancelCommand();
        }
    }
}
