/*
 * Backs the system-connections settings screen. It holds a working ConfigurationModel filled from
 * the login manager, plus commands that add, edit, delete, import and export site entries through
 * windows shown by the window manager. Deletes are saved at once; after the dialogs,
 * RefreshConfigurationModel reloads the stored sites but keeps the user's current UseMultipleSites
 * choice. Two baselines of that flag, its value at construction and its last saved value, drive
 * MustLogout and IsDirty. Selection changes in the list decide whether edit and delete can run.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Unity;
using Unity.Resolution;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.UI.Core;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Serenity.Interfaces;
using Dranetia.Phoenix.UI.Util.WindowManager;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.UI.Util;

namespace Dranetia.Phoenix.UI.Prime.Configuration
{
    public class SystemConnectionsViewModel : SeViewModelBase, ISystemConnectionsViewModel, INotifyPropertyChanged
    {
        #region Members

        private readonly IGlobalWindowManager _globalWindowManager;
        private readonly ILoginManager _loginManager;
        private readonly IUserSession _userSessionComponent;
        private readonly ISerRepository _repository;
        private bool _editCommandEnabled;
        private bool _deleteCommandEnabled;
        /// <summary>
        /// Set when a delete or an edit touches the connected site while single-site mode is on;
        /// nothing here resets it, so it lasts for the view model's lifetime.
        /// </summary>
        private bool _connectedSiteHasChangedRequiringLogout;
        private ConfigurationModel _configurationModel;
        private bool _isInitialConfiguration;
        /// <summary>
        /// UseMultipleSites as loaded at construction; any difference from it makes MustLogout true
        /// outside shared display mode.
        /// </summary>
        private bool useMultipleSitesOriginalValue;
        /// <summary>
        /// UseMultipleSites as of the last successful save; IsDirty compares the current value
        /// against it.
        /// </summary>
        private bool useMultipleSitesLastSavedValue;
        #endregion
        #region Commands
        public RelayCommand AddSystemCommand { get; private set; }
        public RelayCommand<IList> EditSystemCommand { get; private set; }
        public RelayCommand<IList> DeleteSystemCommand { get; private set; }
        public RelayCommand<System.Windows.Controls.SelectionChangedEventArgs> SelectionChangedCommand { get; private set; }
        public RelayCommand ExportSystemsCommand { get; private set; }
        public RelayCommand ImportSystemsCommand { get; private set; }
        #endregion

        //ConfigurationModel NOT ViewModel
        public ConfigurationModel ConfigurationModel
        {
            get => _configurationModel;
            private set => Set(ref _configurationModel, value);
        }

        public SystemConnectionsViewModel(IGlobalWindowManager globalWindowManager, ILoginManager loginManager, IUserSession userSessionComponent, ISerRepository repository)
        {
            _globalWindowManager = globalWindowManager;
            _loginManager = loginManager;
            _userSessionComponent = userSessionComponent;
            _repository = repository;
            // The model must be loaded before the two baselines below read UseMultipleSites from
            // it.
            LoadConfigurationModel();
            AddSystemCommand = new RelayCommand(ExecuteAddSystemCommand);
            EditSystemCommand = new RelayCommand<IList>(ExecuteEditSystemCommand, o => _editCommandEnabled);
            DeleteSystemCommand = new RelayCommand<IList>(ExecuteDeleteSystemCommand, o => _deleteCommandEnabled);
            SelectionChangedCommand = new RelayCommand<System.Windows.Controls.SelectionChangedEventArgs>(ExecuteSelectionChangedCommand);
            ExportSystemsCommand = new RelayCommand(ExecuteExportSystemsCommand);
            ImportSystemsCommand = new RelayCommand(ExecuteImportSystemsCommand);
            useMultipleSitesOriginalValue = ConfigurationModel.UseMultipleSites;
            useMultipleSitesLastSavedValue = ConfigurationModel.UseMultipleSites;
        }

        private void ConfigurationModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Warns only when the flag is switched on; switching it off shows nothing.
            if (e.PropertyName.Equals("UseMultipleSites") && ConfigurationModel.UseMultipleSites)
            {
                _globalWindowManager?.ShowConfirmationDialog(new ConfirmationDialogViewModel(PhoenixStrings.MultiServerAccessLoginWarningTitle,
                    PhoenixStrings.MultiServerAccessLoginWarningText,
                    new DialogButtonModel(PhoenixStrings.OkButton, null, null)));
            }
        }

        public void LoadConfigurationModel()
        {
            //unsubscribe event handler to avoid memory leak
            if (ConfigurationModel != null)
            {
                ConfigurationModel.PropertyChanged -= ConfigurationModel_PropertyChanged;
            }

            // A new instance filled via CopyFrom gives the screen an object of its own to bind to;
            // if the login manager has no model, defaults are used.
            ConfigurationModel = new ConfigurationModel();
            ConfigurationModel.CopyFrom(LoginManager.ConfigurationModel ?? new ConfigurationModel());
            ConfigurationModel.PropertyChanged += ConfigurationModel_PropertyChanged;

            NotifyPropertyChanged("ConfigurationModel");

        }

        public ILoginManager LoginManager { get { return _loginManager; } }

        #region Command Actions

        private void ExecuteDeleteSystemCommand(IList selectedItemsList)
        {
            // The delete runs only if OK is pressed; the prompt text depends on whether more than
            // one item is selected.
            _globalWindowManager.ShowConfirmationDialog(new ConfirmationDialogViewModel(
                PhoenixStrings.DeleteSiteTitle
                , selectedItemsList.Count > 1 ? PhoenixStrings.MultipleSiteDeletePromptMessage : PhoenixStrings.SingleSiteDeletePromptMessage
                , new DialogButtonCancel(PhoenixStrings.CancelButton)
                , new DialogButtonDefault(PhoenixStrings.OkButton, new StrongActionRelayCommand(() => DeleteSystem(selectedItemsList)))));
        }

        private void DeleteSystem(IList selectedItemsList)
        {
            foreach (var item in selectedItemsList)
            {
                var systemConfiguration = item as SystemConfigurationModel;
                if (!ConfigurationModel.UseMultipleSites && systemConfiguration != null && _repository.IsSystemConnected(systemConfiguration))
                {
                    _connectedSiteHasChangedRequiringLogout = true;
                }
            }

            // Sites are matched by ServerAddress, so every entry sharing an address with a
            // selected item is removed, not only the selected objects.
            ConfigurationModel.Sites.RemoveAll(s => selectedItemsList.Cast<SystemConfigurationModel>().Any(d => s.ServerAddress.Equals(d.ServerAddress)));
            // Saved first so that the reload in RefreshConfigurationModel reads a configuration
            // that already lacks the deleted sites.
            SaveCurrentConfiguration();
            RefreshConfigurationModel();
        }

        private void ExecuteEditSystemCommand(IList selectedItemsList)
        {
            bool connectedSiteHasChangedRequiringLogout = false;
            // Only the first selected item is edited; the edit command is enabled only when
            // exactly one item is selected.
            var systemConfigurationModelToEdit = selectedItemsList[0] as SystemConfigurationModel;
            // Checked before the dialog opens. The logout flag is later set only if this held, the
            // dialog returned true and the edit view model reports HasChangedRequiringLogout.
            if (!ConfigurationModel.UseMultipleSites && _repository.IsSystemConnected(systemConfigurationModelToEdit))
            {
                connectedSiteHasChangedRequiringLogout = true;
            }
            // Unity matches a ParameterOverride by constructor parameter name, so these strings
            // must equal the parameter names of the located view model.
            var systemConfigurationModelToEditParameter = new ParameterOverride("systemConfigurationModelToEdit", systemConfigurationModelToEdit);
            var useMultipleSystemsParameter = new ParameterOverride("useMultipleSystems", ConfigurationModel.UseMultipleSites);
            var viewModel = ViewModelLocator.LocateViewModel<EditSystemConnectionViewModel>(systemConfigurationModelToEditParameter, useMultipleSystemsParameter);
            bool? dialogClosedResult = _globalWindowManager.ShowConfigureSystemConnectionWindow(viewModel);

            if (dialogClosedResult == true)
            {
                if (connectedSiteHasChangedRequiringLogout)
                {
                    if (viewModel.HasChangedRequiringLogout)
                    {
                        _connectedSiteHasChangedRequiringLogout = true;
                    }
                }
                RefreshConfigurationModel();
            }
        }

        private void ExecuteAddSystemCommand()
        {
            var useMultipleSystemsParameter = new ParameterOverride("useMultipleSystems", ConfigurationModel.UseMultipleSites);
            var viewModel = ViewModelLocator.LocateViewModel<AddSystemConnectionViewModel>(useMultipleSystemsParameter);
            bool? dialogClosedResult = _globalWindowManager.ShowConfigureSystemConnectionWindow(viewModel);

            // The model is refreshed only when the dialog returns true; cancelling leaves the
            // working model unchanged.
            if (dialogClosedResult == true)
            {
                RefreshConfigurationModel();
            }
        }

        private void ExecuteExportSystemsCommand()
        {
            var viewModel = ViewModelLocator.LocateViewModel<ExportSystemListWindowViewModel>();
            _globalWindowManager.ShowExportSiteListWindow(viewModel);
        }

        private void ExecuteImportSystemsCommand()
        {
            var viewModel = ViewModelLocator.LocateViewModel<ImportSystemListWindowViewModel>();
            _globalWindowManager.ShowImportSiteListWindow(viewModel);
            // The refresh runs whatever the outcome of the import window.
            RefreshConfigurationModel();
        }

        private bool ShutdownApplicationIfSharedDisplayMode()
        {
            // Returns true once the exit prompt has been shown; the shutdown itself happens only
            // when its OK button is pressed.
            if (_globalWindowManager.IsSharedDisplayMode)
            {
                _globalWindowManager.ShowConfirmationDialog(new ConfirmationDialogViewModel(
                    PhoenixStrings.ExitRequiredTitle
                    ,PhoenixStrings.ExitRequiredText
                    , new DialogButtonModel(PhoenixStrings.OkButton, new RelayCommand(() => _globalWindowManager.ShutdownApplication()))));
                return true;
            }
            return false;
        }
 
        #endregion

        #region Properties

        /// <summary>
        /// Example: loaded in single-site mode, the user turns multiple sites on, so false differs
        /// from true and a logout is needed. Deleting the connected site in single-site mode also
        /// needs one. Shared display mode always gives false.
        /// </summary>
        public bool MustLogout => ((!ConfigurationModel.UseMultipleSites && _connectedSiteHasChangedRequiringLogout) || useMultipleSitesOriginalValue != ConfigurationModel.UseMultipleSites)
            && !_globalWindowManager.IsSharedDisplayMode;

        /// <summary>
        /// False right after a successful save, or when the flag has been set back to its saved
        /// value; site changes do not affect it.
        /// </summary>
        public bool IsDirty => !(useMultipleSitesLastSavedValue == ConfigurationModel.UseMultipleSites);

        public bool IsInitialConfiguration
        {
	        get { return _isInitialConfiguration; }
	        set { _isInitialConfiguration = value;}
        }

        #endregion

        #region Misc Actions

        public bool SaveCurrentConfiguration()
        {
            bool saved = false;

            try
            {
                // Only UnauthorizedAccessException is caught and counted as a failed save; any
                // other exception reaches the caller.
                saved = LoginManager.SaveConfiguration(ConfigurationModel);
            }
            catch(UnauthorizedAccessException ex)
            {
                Log.DebugException(ex);
            }

            if (saved)
            {
                // Moving the saved baseline clears IsDirty, but MustLogout still compares against
                // the value from construction.
                useMultipleSitesLastSavedValue = ConfigurationModel.UseMultipleSites;
            }
            else
            {
                _globalWindowManager.ShowConfirmationDialog(new ConfirmationDialogViewModel(
                PhoenixStrings.SaveFailedDialogTitle,
                PhoenixStrings.ConfigurationFileSaveFailedMessage,
                new DialogButtonCancel(PhoenixStrings.OkButton)));
            }

            return saved;
        }

        private void RefreshConfigurationModel()
        {
            // Remembers the unsaved UseMultipleSites choice so that the reload from the login
            // manager cannot replace it with the stored value.
            var useMultipleSites = ConfigurationModel.UseMultipleSites;

            LoginManager.LoadConfiguration();
            ConfigurationModel.CopyFrom(LoginManager.ConfigurationModel ?? new ConfigurationModel());
            NotifyPropertyChanged("ConfigurationModel");

            // The handler is detached while the flag is restored, so putting back an "on" value
            // does not show the multi-site warning a second time.
            ConfigurationModel.PropertyChanged -= ConfigurationModel_PropertyChanged;
            ConfigurationModel.UseMultipleSites = useMultipleSites;
            ConfigurationModel.PropertyChanged += ConfigurationModel_PropertyChanged;
        }

        private void ExecuteSelectionChangedCommand(System.Windows.Controls.SelectionChangedEventArgs e)
        {
            var listViewSender = e.Source as System.Windows.Controls.ListView;
            if (listViewSender == null)
            {
                // Sources other than a ListView leave both enable flags as they were.
                return;
            }

            // More than one item selected allows delete only, exactly one allows edit and delete,
            // and none allows neither.
            if (listViewSender.SelectedItems.Count > 1)
            {
                _editCommandEnabled = false;
                _deleteCommandEnabled = true;
            }
            else if (listViewSender.SelectedItems.Count == 1)
            {
                _editCommandEnabled = true;
                _deleteCommandEnabled = true;
            }
            else if (listViewSender.SelectedItems.Count == 0)
            {
                _editCommandEnabled = false;
                _deleteCommandEnabled = false;
            }

            // Needed because the CanExecute lambdas read plain fields that raise no change event
            // (MvvmLight 5's RelayCommand does not listen to the CommandManager, so each command is told).
            CommandManager.InvalidateRequerySuggested();
            EditSystemCommand.RaiseCanExecuteChanged();
            DeleteSystemCommand.RaiseCanExecuteChanged();
        }
        #endregion
    }
}
