/*
 * Backs the restart-required wizard page: both commands close the UI through the interaction
 * service, and the restart command first sets the shared model's RestartState so IsRestartRequired
 * reports true.
 */
using System.ComponentModel.Composition;
using System.Windows.Input;
using CustomBundleUI.Core;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Prism.Commands;

namespace CustomBundleUI.ViewModels
{
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class RestartRequiredPageViewModel : WizardPageViewModel
    {
        [ImportingConstructor]
        public RestartRequiredPageViewModel(
            IUIInteractionService uiService,
            ViewNavigator nav,
            BundleModel model) : base(uiService, nav, model)
        {
            ExitCommand = new DelegateCommand(Exit);
            RestartCommand = new DelegateCommand(RequestRestart);
        }
        public ICommand ExitCommand { get; private set; }
        public ICommand RestartCommand { get; private set; }

        private void Exit()
        {
            UIService.CloseUIAndExit();
        }
        private void RequestRestart()
        {
            // Set before closing so the shared model already holds the restart request when
            // CloseUIAndExit runs.
            Model.RestartState = ApplyRestart.RestartRequired;
            Exit();
        }
    }
}
