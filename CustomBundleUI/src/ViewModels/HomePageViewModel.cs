using System.ComponentModel.Composition;
using System.Windows.Input;
using CustomBundleUI.Core;
using CustomBundleUI.Properties;
using Prism.Commands;

namespace CustomBundleUI.ViewModels
{
    /// <summary>
    /// First page: the welcome text and the licence agreement, which must be accepted before the
    /// component selection page follows.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class HomePageViewModel : WizardPageViewModel
    {
        private bool _isEulaAccepted;
        private string _beginButtonText;

        [ImportingConstructor]
        public HomePageViewModel(IUIInteractionService uiService, ViewNavigator nav, BundleModel model)
            : base(uiService, nav, model)
        {
            ShowEulaCommand = new DelegateCommand(UIService.ShowEulaDialog);
            BeginCommand = new DelegateCommand(Begin);
            ExitCommand = new DelegateCommand(UIService.ShowExitDialog);
        }

        public bool IsEulaAccepted
        {
            get { return _isEulaAccepted; }
            set { SetProperty(ref _isEulaAccepted, value); }
        }

        public string BeginButtonText
        {
            get { return _beginButtonText; }
            set { SetProperty(ref _beginButtonText, value); }
        }

        public ICommand ShowEulaCommand { get; private set; }
        public ICommand BeginCommand { get; private set; }
        public ICommand ExitCommand { get; private set; }

        public override void OnNavigateTo()
        {
            BeginButtonText = Model.InstallMode == InstallationMode.Upgrade
                ? Resources.srcHomeScreenBeginUpgradeButtonText
                : Resources.srcHomeScreenBeginInstallButtonText;
        }

        private void Begin()
        {
            if (IsEulaAccepted)
            {
                ViewNavigator.ShowComponentSelectionPage();
            }
        }
    }
}
