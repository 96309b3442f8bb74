using System.ComponentModel.Composition;
using System.Windows.Input;
using CustomBundleUI.Core;
using CustomBundleUI.Properties;
using Prism.Commands;

namespace CustomBundleUI.ViewModels
{
    /// <summary>
    /// First page of an uninstall: whether the ProServer database goes too (asked once more), then
    /// the running applications page or the progress page.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class UninstallPageViewModel : WizardPageViewModel
    {
        private readonly ApplicationProcessControlViewModel _appsControl;

        [ImportingConstructor]
        public UninstallPageViewModel(IUIInteractionService uiService, ViewNavigator nav,
            ApplicationProcessControlViewModel controlVm, BundleModel model)
            : base(uiService, nav, model)
        {
            _appsControl = controlVm;
            UninstallCommand = new DelegateCommand(Uninstall);
            CancelCommand = new DelegateCommand(UIService.ShowExitDialog);
        }

        public bool IsProServerInstalled { get { return Model.IsProServerInstalled; } }

        public bool DeleteDatabase
        {
            get { return Model.ShouldDeleteDb; }
            set
            {
                Model.ShouldDeleteDb = value;
                OnPropertyChanged();
                if (value)
                {
                    ConfirmDeleteDatabase();
                }
            }
        }

        public ICommand UninstallCommand { get; private set; }
        public ICommand CancelCommand { get; private set; }

        private async void ConfirmDeleteDatabase()
        {
            if (!await UIService.ShowConfirmationDialog(Resources.srcDeleteDatabaseDialogHeader, Resources.srcDeleteDatabaseMessage))
            {
                DeleteDatabase = false;
            }
        }

        /// <summary>
        /// The choice goes to the engine variable of the same name, as the install selections do.
        /// </summary>
        private void Uninstall()
        {
            Model.Engine.NumericVariables["ShouldDeleteDb"] = Model.ShouldDeleteDb ? 1 : 0;
            _appsControl.Refresh();
            if (_appsControl.AreAnyApplicationsRunning)
            {
                ViewNavigator.ShowComponentUpgradePage();
            }
            else
            {
                ViewNavigator.ShowProgressPage();
            }
        }
    }
}
