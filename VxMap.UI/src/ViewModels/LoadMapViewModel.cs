/*
 * Base for map-picking dialogs: holds the available maps, a set of typed setting options with one
 * selected option, and a visibility flag. The load command asks the map manager to select the
 * chosen map and then hides the dialog through the cancel path. Subclasses override load to save
 * settings first. SettingsOptions is registered for cross-thread collection synchronization, and
 * Logger comes from property injection on the base class.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using Common.Command;
using Dranetia.Phoenix.Common.Commands;
using VxMap.UI.Models;
using VxMap.UI.Services;
using VxMap.UI.Resources;
using VxMap.VxAPI.Models;

namespace VxMap.UI.ViewModels
{
    public abstract class LoadMapViewModel<T> : BaseViewModel, ILoadMapViewModel
    {
        private readonly SettingsModel _settingsModel;
        private readonly MapManager _mapManager;
        private SettingsSelectionModel<T> _selectedItem;
        private bool _isVisible;

        private readonly object _settingsLock = new object();

        public LoadMapViewModel(SettingsModel settingsModel, MapManager mapManager, List<MapInfo> maps)
        {
            _settingsModel = settingsModel ?? throw new ArgumentNullException(nameof(settingsModel));
            _mapManager    = mapManager    ?? throw new ArgumentNullException(nameof(mapManager));

            Maps            = maps;
            // Defaults to the first map, or to null for an empty list.
            SelectedMap     = Maps.FirstOrDefault();
            SettingsOptions = new ObservableCollection<SettingsSelectionModel<T>>();

            LoadMapCommand = new SimpleCommand(ExecuteLoadMapCommand);
            CancelCommand  = new SimpleCommand(ExecuteCancelCommand);

            // Lets bindings and other threads share SettingsOptions under this lock.
            BindingOperations.EnableCollectionSynchronization(SettingsOptions, _settingsLock);

            IsVisible = true;
        }

        public MapInfo SelectedMap { get; set; }
        public List<MapInfo> Maps { get; }
        public abstract String Subtitle { get; }
        public ObservableCollection<SettingsSelectionModel<T>> SettingsOptions { get; }
        ObservableCollection<object> ILoadMapViewModel.SettingsOptions => SettingsOptions as ObservableCollection<object>;

        /// <summary>
        /// Keeps IsSelected true on the current option only. The old option is cleared before the
        /// new one is marked, so reassigning the same item still leaves it selected.
        /// </summary>
        public SettingsSelectionModel<T> SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                if (_selectedItem != null)
                {
                    _selectedItem.IsSelected = false;
                }

                Set(ref _selectedItem, value);

                if (_selectedItem != null)
                {
                    _selectedItem.IsSelected = true;
                }
            }
        }

        object ILoadMapViewModel.SelectedItem
        {
            get { return SelectedItem; }
            // A value that is not a SettingsSelectionModel of T becomes null and clears the
            // selection.
            set { SelectedItem = value as SettingsSelectionModel<T>; }
        }

        public bool IsVisible
        {
            get { return _isVisible; }
            internal set { Set(ref _isVisible, value); }
        }

        public ICommand LoadMapCommand { get; }
        public ICommand CancelCommand { get; }

        public abstract Boolean IsInitialLoadMap { get; }

        protected SettingsModel Settings => _settingsModel;
        protected MapManager MapManager => _mapManager;

        /// <summary>
        /// Hides the dialog only after the selection succeeds. On failure the error is logged and
        /// the dialog stays open.
        /// </summary>
        protected virtual void ExecuteLoadMapCommand()
        {
            try
            {
                MapManager.SelectMap(SelectedMap);
                ExecuteCancelCommand();
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
            }
        }

        protected virtual void ExecuteCancelCommand()
        {
            IsVisible = false;
        }
    }
}
