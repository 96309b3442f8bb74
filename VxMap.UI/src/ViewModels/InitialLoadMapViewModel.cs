/*
 * First-launch map chooser offering three load policies; the constructor preselects the one that
 * matches the stored setting. Loading saves the chosen policy, records the selected map's ID only
 * for the fixed-map policy, and then defers to the base load.
 */
using System.Collections.Generic;
using System.Linq;

using VxMap.UI.Models;
using VxMap.UI.Services;
using VxMap.UI.Resources;
using VxMap.VxAPI.Models;

namespace VxMap.UI.ViewModels
{
    public sealed class InitialLoadMapViewModel : LoadMapViewModel<MapLoadOptions>
    {
        public InitialLoadMapViewModel(SettingsModel settingsModel, MapManager mapManager, List<MapInfo> maps) : base(settingsModel, mapManager, maps)
        {
            SettingsOptions.Add(new SettingsSelectionModel<MapLoadOptions> (MapLoadOptions.AskEveryTime,       Strings.MapLoadOptionAskMe));
            SettingsOptions.Add(new SettingsSelectionModel<MapLoadOptions> (MapLoadOptions.LastSelectedMap,    Strings.MapLoadOptionLoadLastUsed));
            SettingsOptions.Add(new SettingsSelectionModel<MapLoadOptions> (MapLoadOptions.AlwaysLoadSameMap,  Strings.MapLoadOptionSpecific));

            // Preselection compares each option against the persisted load option; if none
            // matches, nothing is selected.
            SelectedItem = SettingsOptions.Where(vm => vm.Setting == settingsModel.MapLoadOption).FirstOrDefault();
        }

        public override string Subtitle
        {
            get { return Strings.VxMapsLoadTitle; }
        }

        public override bool IsInitialLoadMap
        {
            get { return true; }
        }

        protected override void ExecuteLoadMapCommand()
        {
            // Settings are written before the base load, so they are stored even when selecting
            // the map then fails and the failure is only logged.
            Settings.MapLoadOption = SelectedItem.Setting;

            if (SelectedItem.Setting == MapLoadOptions.AlwaysLoadSameMap)
            {
                Settings.SelectedMapId = SelectedMap.ID;
            }

            base.ExecuteLoadMapCommand();
        }
    }
}
