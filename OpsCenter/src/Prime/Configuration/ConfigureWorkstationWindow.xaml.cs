/*
 * Guards switching between the two tabs of the workstation configuration window. A selection
 * change on the tab control goes to a handler for the tab just selected, which checks the view
 * model of the tab being left. Invalid or unsaved data opens a confirmation dialog: its Save
 * button saves the data, and its Cancel or OK button moves the selection back after a short delay.
 * That delayed switch sets a flag so the selection handler ignores the change it causes, and going
 * back does not run the checks again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.ViewModel;
using Unity;
using Dranetia.Phoenix.Common.Resources;

namespace Dranetia.Phoenix.UI.Prime.Configuration
{
    /// <summary>
    /// Interaction logic for ConfigureWorkstationWindow.xaml
    /// </summary>
    public partial class ConfigureWorkstationWindow
    {
        /// <summary>
        /// Defers the switch-back actions by 250 ms instead of running them inside the dialog
        /// button command.
        /// </summary>
        private readonly IActionDelayer _switchTabDelayer = new ActionDelayer(TimeSpan.FromMilliseconds(250), false, true);
        
        /// <summary>
        /// Set only while DelaySwitchTab assigns SelectedIndex, so the SelectionChanged raised by
        /// that assignment is ignored.
        /// </summary>
        private bool _suppressTabSelectionChangedEvent;
        
        public ConfigureWorkstationWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Null when DataContext is of another type; the tab handlers expect it to be set.
        /// </summary>
        private ConfigureWorkstationWindowViewModel ConfigureWorkstationWindowViewModel
        {
            get { return DataContext as ConfigureWorkstationWindowViewModel; }
        }
        
        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_suppressTabSelectionChangedEvent)
            {
                return;
            }
            
            // SelectionChanged is a routed event, so changes in nested selectors such as combo
            // boxes or lists inside a tab bubble up here; only the tab control's own changes pass
            // this check.
            if (e.Source is TabControl)
            {
                var tabItem = configurationTabControl.SelectedItem as TabItem;

                // Selecting a tab checks the tab being left: the system tab checks workstation
                // data, and the workstation tab checks system connection data.
                if (tabItem == configureSystemServerConnectionsTabItem)
                {
                    SystemTabSelected();
                }
                else if (tabItem == configureWorkstationTabItem)
                {
                    WorkstationTabSelected();
                }
            }
        }

        private void WorkstationTabSelected()
        {
            // Only unsaved system connection changes prompt; with none, the switch goes ahead with
            // nothing else done. Save keeps the new selection, and Cancel discards nothing and
            // selects index 1.
            if (ConfigureWorkstationWindowViewModel.SystemConnectionsViewModel.IsDirty)
            {
                ViewModelLocator.Container.Resolve<IGlobalWindowManager>()?.ShowConfirmationDialog(new ConfirmationDialogViewModel(PhoenixStrings.SaveSystemSettingsTitle,
                PhoenixStrings.SaveSystemSettingsTitle, new DialogButtonModel(PhoenixStrings.SaveButton, new RelayCommand(() =>
                    {
                        DispatchHelper.DispatchIfNeeded(Application.Current, () =>
                        {
                            ConfigureWorkstationWindowViewModel.SystemConnectionsViewModel.SaveCurrentConfiguration();
                        });
                    })),
                    new DialogButtonModel(PhoenixStrings.CancelButton, new RelayCommand(() =>
                    {
                        DelaySwitchTab(1);
                    }))));
            }
        }

        /// <summary>
        /// The flag is set inside the delayed action around the assignment only. The
        /// SelectionChanged that the assignment raises synchronously sees the flag, and finally
        /// clears it even if the assignment throws.
        /// </summary>
        private void DelaySwitchTab(int tabIndex)
        {
            _switchTabDelayer.Execute(() =>
            {
                _suppressTabSelectionChangedEvent = true;
                try
                {
                    configurationTabControl.SelectedIndex = tabIndex;
                }
                finally
                {
                    _suppressTabSelectionChangedEvent = false;
                }
            });
        }

        private void SystemTabSelected()
        {
            // Invalid workstation data blocks the switch, and the dialog offers only OK, which
            // selects index 0. Validity is checked before dirtiness, so invalid edits are never
            // offered a save.
            if (!ConfigureWorkstationWindowViewModel.EditConfigurationViewModel.IsValid)
            {
                ViewModelLocator.Container.Resolve<IGlobalWindowManager>()?.ShowConfirmationDialog(new ConfirmationDialogViewModel(PhoenixStrings.InvalidDataTitle,
                PhoenixStrings.InvalidWorkstationConfigurationModel, new DialogButtonModel(PhoenixStrings.OkButton, new RelayCommand(() =>
                    {
                        DelaySwitchTab(0);
                    })))); 
            }
            else if (ConfigureWorkstationWindowViewModel.EditConfigurationViewModel.IsDirty)
            {
                ViewModelLocator.Container.Resolve<IGlobalWindowManager>()?.ShowConfirmationDialog(new ConfirmationDialogViewModel(PhoenixStrings.SaveWorkstationSettingsTitle,
                    PhoenixStrings.SaveWorkstationSettingsTitle, new DialogButtonModel(PhoenixStrings.SaveButton, new RelayCommand(() =>
                    {
                        DispatchHelper.DispatchIfNeeded(Application.Current, () =>
                        {
                            // Saves with the edit view's password boxes as the command parameter,
                            // then reloads the system connections model, as the branch with no
                            // changes does.
                            ConfigureWorkstationWindowViewModel.SaveConfigurationCommand.Execute(editConfigurationView.GetPasswordControls());
                            ConfigureWorkstationWindowViewModel.SystemConnectionsViewModel.LoadConfigurationModel();
                        });
                    })),
                    new DialogButtonModel(PhoenixStrings.CancelButton, new RelayCommand(() =>
                    {
                        DelaySwitchTab(0);
                    }))));
            }
            else
            {
                // No pending workstation changes, so system connection settings are loaded at
                // once.
                ConfigureWorkstationWindowViewModel.SystemConnectionsViewModel.LoadConfigurationModel();
            }
        }
    }
}
