using System.ComponentModel;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Serenity.Interfaces;
using System.Collections;

namespace Dranetia.Phoenix.UI.Prime.Configuration
{
    /// <summary>
    /// View model for the list of connected systems.
    /// </summary>
    public interface ISystemConnectionsViewModel : INotifyPropertyChanged
    {
        RelayCommand AddSystemCommand { get; }

        ConfigurationModel ConfigurationModel { get; }

        /// <summary>
        /// Delete and edit take the list of selected items.
        /// </summary>
        RelayCommand<IList> DeleteSystemCommand { get; }

        RelayCommand<IList> EditSystemCommand { get; }

        RelayCommand ExportSystemsCommand { get; }

        RelayCommand ImportSystemsCommand { get; }

        ILoginManager LoginManager { get; }

        RelayCommand<SelectionChangedEventArgs> SelectionChangedCommand { get; }

        bool IsDirty { get; }

        /// <summary>
        /// True when a saved change requires logging out.
        /// </summary>
        bool MustLogout { get; }

        /// <summary>
        ///     Saves the current configuration
        /// </summary>
        /// <returns>false if cancelled and didn't save</returns>
        bool SaveCurrentConfiguration();
        /// <summary>
        ///     This method is called when an applied configuration needs to be reloaded
        /// </summary>
        void LoadConfigurationModel();

        /// <summary>
        /// True during the first configuration run.
        /// </summary>
        bool IsInitialConfiguration { get; set; }
    }
}
