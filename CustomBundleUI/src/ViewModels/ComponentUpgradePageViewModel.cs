using System.ComponentModel.Composition;
using System.Windows.Input;
using CustomBundleUI.Core;
using CustomBundleUI.Properties;
using Prism.Commands;

namespace CustomBundleUI.ViewModels
{
    /// <summary>
    /// Shown when client applications are still running: lists them, closes them on request, and
    /// goes on once none is left.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class ComponentUpgradePageViewModel : WizardPageViewModel
    {
        private string _title;

        [ImportingConstructor]
        public ComponentUpgradePageViewModel(IUIInteractionService uiService, ViewNavigator nav,
            ApplicationProcessControlViewModel controlVm, BundleModel model)
            : base(uiService, nav, model)
        {
            Applications = controlVm;
            ProceedCommand = new DelegateCommand(Proceed);
            BackCommand = new DelegateCommand(ViewNavigator.ShowPreviousPage);
            CancelCommand = new DelegateCommand(UIService.ShowExitDialog);
        }

        public ApplicationProcessControlViewModel Applications { get; private set; }

        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        public ICommand ProceedCommand { get; private set; }
        public ICommand BackCommand { get; private set; }
        public ICommand CancelCommand { get; private set; }

        public override void OnNavigateTo()
        {
            switch (Model.InstallMode)
            {
                case InstallationMode.Uninstall:
                    Title = Resources.srcUninstallRunningProcessesTitle;
                    break;
                case InstallationMode.Modify:
                    Title = Resources.srcModifyRunningProcessesTitle;
                    break;
                default:
                    Title = Resources.srcUpgradeRunningProcessesTitle;
                    break;
            }
            Applications.Refresh();
        }

        private void Proceed()
        {
            Applications.Refresh();
            if (Applications.AreAnyApplicationsRunning)
            {
                UIService.ShowErrorDialog(Resources.srcProcessAlreadyRunning);
            }
            else if (Model.InstallMode != InstallationMode.Uninstall && Model.ShowMSAWarningView())
            {
                ViewNavigator.ShowMSAWarningPage();
            }
            else
            {
                ViewNavigator.ShowProgressPage();
            }
        }
    }
}
