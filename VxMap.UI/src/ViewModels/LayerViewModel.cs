/*
 * Wraps a layer model for a layer list and exposes load, visibility and label toggles. The load
 * and visibility toggles are async one-at-a-time commands. An unloaded layer reports itself as not
 * visible, and toggling visibility on an unloaded layer loads it instead. Property notifications
 * are raised by hand after each toggle, because this class does not listen to the model.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Common.Command;
using Dranetia.Phoenix.Common.Commands;
using Common.ViewModel;
using Dranetia.Phoenix.Common;
using Interfaces.Models;

namespace VxMap.UI.ViewModels
{
    public class LayerViewModel : NotifyPropertyChangedBase
    {
        private readonly ILayerModel _layerModel;

        public LayerViewModel(ILayerModel layerModel)
        {
            _layerModel = layerModel;
            ToggleLoadCommand = new AsyncOneAtATimeCommand(ExecuteToggleLoadCommand);
            ToggleVisibilityCommand = new AsyncOneAtATimeCommand(ExecuteToggleVisibilityCommand);
            // Can-execute reads IsLoaded, and the method repeats the check so that direct calls on
            // an unloaded layer also do nothing.
            ToggleLabelsCommand = new SimpleCommand(ExecuteToggleLabelsCommand, () => IsLoaded);
        }

        public String Name => _layerModel.Name;

        public Boolean IsVisible
        {
            // An unloaded layer always reports hidden, whatever the model's own flag says.
            get=> IsLoaded ? _layerModel?.IsVisible ?? false : false;
        }

        public Boolean IsLoaded => _layerModel.IsLoaded;

        public Boolean IsBaseLayer => _layerModel.IsBaseLayer;

        public IAsyncCommand ToggleLoadCommand { get; }

        public IAsyncCommand ToggleVisibilityCommand { get; }

        public ICommand ToggleLabelsCommand { get; }

        public ILayerModel LayerModel => _layerModel;

        private async Task ExecuteToggleLoadCommand()
        {
            if (IsLoaded)
            {
                await _layerModel.Unload();
            }
            else
            {
                await _layerModel.Load();
            }

            // Both notifications are needed: IsVisible depends on IsLoaded, so loading or
            // unloading can change it without a visibility toggle.
            NotifyPropertyChanged(nameof(IsLoaded));
            NotifyPropertyChanged(nameof(IsVisible));
        }

        private async Task ExecuteToggleVisibilityCommand()
        {
            if(IsLoaded)
            {
                _layerModel.IsVisible = !_layerModel.IsVisible;
                NotifyPropertyChanged(nameof(IsVisible));
            }
            else
            {
                // Loading here leaves the model's visibility flag as it was, so the layer shows
                // only if that flag was already true.
                await ExecuteToggleLoadCommand();
            }
        }

        private void ExecuteToggleLabelsCommand()
        {
            if(!IsLoaded)
            {
                return;
            }

            _layerModel.IsLabelVisibilityEnabled = !_layerModel.IsLabelVisibilityEnabled;
        }
    }
}
