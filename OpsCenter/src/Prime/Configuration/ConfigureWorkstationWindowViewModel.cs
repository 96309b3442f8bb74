using System;
using System.Collections.Generic;
using System.Windows.Input;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.UI.ViewModel;

namespace Dranetia.Phoenix.UI.Prime.Configuration
{
    /// <summary>
    /// The view model of the "configure workstation" window: the workstation configuration tab and the system
    /// connections tab, and the save of the configuration (with the password boxes as the command's parameter).
    /// </summary>
    public class ConfigureWorkstationWindowViewModel : SeViewModelBase
    {
        private int _selectedTabIndex;

        public ConfigureWorkstationWindowViewModel(IEditConfigurationViewModel editConfigurationViewModel, ISystemConnectionsViewModel systemConnectionsViewModel)
        {
            EditConfigurationViewModel = editConfigurationViewModel;
            SystemConnectionsViewModel = systemConnectionsViewModel;
            SaveConfigurationCommand = new AsyncDelegateCommand<object>(p => EditConfigurationViewModel.SaveConfigurationAsync(p),
                EditConfigurationViewModel.CanExecuteSaveConfigurationCommand);
        }

        public IEditConfigurationViewModel EditConfigurationViewModel { get; }

        public ISystemConnectionsViewModel SystemConnectionsViewModel { get; }

        public ICommand SaveConfigurationCommand { get; }

        /// <summary>The tab shown: 0 the workstation configuration, 1 the system connections.</summary>
        public int SelectedTabIndex
        {
            get { return _selectedTabIndex; }
            set { Set(ref _selectedTabIndex, value); }
        }

        /// <summary>The first-run mode (no admin credentials yet), handed on to both tabs.</summary>
        public bool IsInitialConfiguration
        {
            get { return EditConfigurationViewModel.IsInitialConfiguration; }
            set
            {
                EditConfigurationViewModel.IsInitialConfiguration = value;
                SystemConnectionsViewModel.IsInitialConfiguration = value;
            }
        }
    }
}
