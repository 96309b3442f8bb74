/*
 * Backs map loading: a list of MapInfo entries with a settable selected map, load and cancel
 * commands, and a settings option list with its own selected item.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using VxModel = VxMap.VxAPI.Models;

namespace VxMap.UI.ViewModels
{
    public interface ILoadMapViewModel : INotifyPropertyChanged
    {
        ICommand CancelCommand { get; }
        ICommand LoadMapCommand { get; }
        List<VxModel.MapInfo> Maps { get; }
        VxModel.MapInfo SelectedMap { get; set; }
        ObservableCollection<object> SettingsOptions { get; }
        object SelectedItem { get; set; }
    }
}
