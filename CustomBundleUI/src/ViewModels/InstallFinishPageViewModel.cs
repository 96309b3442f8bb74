using System.ComponentModel.Composition;
using System.IO;
using System.Windows.Input;
using CustomBundleUI.Core;
using CustomBundleUI.Properties;
using Prism.Commands;

namespace CustomBundleUI.ViewModels
{
    /// <summary>
    /// The last page of an install or an uninstall: open the log, close, and after an install that
    /// holds the toolbox, start it to configure the system.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class InstallFinishPageViewModel : WizardPageViewModel
    {
        private const string TOOLBOX_EXE = "VxToolbox.exe";

        [ImportingConstructor]
        public InstallFinishPageViewModel(IUIInteractionService uiService, ViewNavigator nav, BundleModel model)
            : base(uiService, nav, model)
        {
            CloseCommand = new DelegateCommand(UIService.CloseUIAndExit);
            ConfigureCommand = new DelegateCommand(Configure);
            OpenLogCommand = new DelegateCommand(() => Model.OpenFile(Model.Engine.StringVariables["WixBundleLog"]));
        }

        public bool CanConfigure { get { return Model.ShouldInstallToolbox || Model.IsToolboxInstalled; } }

        public ICommand CloseCommand { get; private set; }
        public ICommand ConfigureCommand { get; private set; }
        public ICommand OpenLogCommand { get; private set; }

        public override void OnNavigateTo()
        {
            OnPropertyChanged(nameof(CanConfigure));
        }

        private void Configure()
        {
            var toolbox = Path.Combine(Model.ToolboxInstallFolder, TOOLBOX_EXE);
            if (!File.Exists(toolbox))
            {
                UIService.ShowErrorDialog(Resources.strCannotLocateToolboxErrorMsg);
                return;
            }

            Model.OpenFile(toolbox);
            UIService.CloseUIAndExit();
        }
    }
}
