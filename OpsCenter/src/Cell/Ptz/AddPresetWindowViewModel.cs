using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.UI.Cell.CellContextMenu;
using Dranetia.Phoenix.UI.Util;
using GalaSoft.MvvmLight;

namespace Dranetia.Phoenix.UI.Cell.Ptz
{
    /// <summary>
    /// The add-preset window of a cell's context menu: saves the camera's current position as a preset, under a
    /// preset number (cameras that number their presets) or a name (digital presets), then refreshes the menu.
    /// </summary>
    public class AddPresetWindowViewModel : ViewModelBase
    {
        private readonly IPtzController _ptzController;
        private readonly IGlobalWindowManager _globalWindowManager;
        private readonly CellContextMenuViewModel _contextMenu;
        private string _presetName;
        private int _presetIndex = 1;
        private string _errorMessage;

        public AddPresetWindowViewModel(IPtzController ptzController, IGlobalWindowManager globalWindowManager,
            CellContextMenuViewModel contextMenu, bool addViaIndex)
        {
            _ptzController = ptzController;
            _globalWindowManager = globalWindowManager;
            _contextMenu = contextMenu;
            AddViaIndex = addViaIndex;
            SaveCommand = new AsyncDelegateCommand<ICloseable>(async window =>
            {
                await Save();
                if (IsSaved)
                {
                    window?.Close();
                }
            });
        }

        /// <summary>True to save under a preset number, false to save a named digital preset.</summary>
        public bool AddViaIndex { get; }

        public string PresetName
        {
            get => _presetName;
            set => Set(ref _presetName, value);
        }

        public int PresetIndex
        {
            get => _presetIndex;
            set => Set(ref _presetIndex, value);
        }

        /// <summary>Why the last save failed; null after a save that worked.</summary>
        public string ErrorMessage
        {
            get => _errorMessage;
            private set => Set(ref _errorMessage, value);
        }

        public bool IsSaved { get; private set; }

        /// <summary>Saves the preset and closes the window it is given once the preset is saved.</summary>
        public AsyncDelegateCommand<ICloseable> SaveCommand { get; }

        public async Task Save()
        {
            bool saved;
            var presets = _ptzController.PresetsAndPatterns;
            if (AddViaIndex)
            {
                saved = await presets.AddPreset(PresetIndex);
            }
            else
            {
                var position = (await _ptzController.GetPtzStateAsync())?.ImmersiveCoordinate;
                saved = await presets.AddDigitalPreset(PresetName, position?.X ?? 0, position?.Y ?? 0, position?.Z ?? 0, null);
            }

            IsSaved = saved;
            ErrorMessage = saved ? null : "The preset could not be saved.";
            Log.Info(saved ? "Preset saved." : "Preset could not be saved.");
            if (saved && _contextMenu != null)
            {
                await _contextMenu.UpdatePtzContextMenu();
            }
        }
    }
}
