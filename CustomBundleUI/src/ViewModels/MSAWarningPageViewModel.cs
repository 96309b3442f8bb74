/*
 * Backs a wizard warning page shown before installing or upgrading. Each time the page is shown,
 * it rebuilds its text from resources and the model's version and install mode. Its three commands
 * open the exit dialog, return to the previous page, or move on to the progress page. One shared
 * instance serves every visit, and each rebuild resets IsWarningAccepted to false, so the user
 * must accept again after going back and returning.
 */
using System.ComponentModel.Composition;
using System.Windows.Input;
using CustomBundleUI.Controls;
using CustomBundleUI.Core;
using Prism.Commands;
using CustomBundleUI.Properties;

namespace CustomBundleUI.ViewModels {

    /// <summary>
    /// Shared creation policy means a single instance is reused across visits, so fields keep their
    /// values between navigations.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class MSAWarningPageViewModel : WizardPageViewModel {

        private readonly BundleModel _model;
        private string _warningHeading;
        private string _msaWarningText;
        private string _btnCancelText;
        private string _btnInstallText;
        private bool _isWarningAccepted;
        private string _warningAcceptText;
        private string _msaUpgradeWarningText;

        [ImportingConstructor]
        public MSAWarningPageViewModel(IUIInteractionService uiService, ViewNavigator nav, BundleModel model) : base(uiService, nav, model) {

            _model = model;

            CancelInstallerCommand = new DelegateCommand(Cancel);
            BackCommand = new DelegateCommand(Back);
            InstallCommand = new DelegateCommand(Install);
        }

        public ICommand CancelInstallerCommand { get; }

        public ICommand BackCommand { get; }

        public ICommand InstallCommand { get; }

        /// <summary>
        /// Rebuilding on every visit keeps the version text and the button caption in step with
        /// model changes made on earlier pages.
        /// </summary>
        public override void OnNavigateTo() {
            BuildStrings();
        }

        public string WarningHeading {
            get { return _warningHeading; }
            set { SetProperty(ref _warningHeading, value); }
        }

        public string MSAWarningText {
            get { return _msaWarningText; }
            set { SetProperty(ref _msaWarningText, value); }
        }

        public string MSAUpgradeWarningText {
            get { return _msaUpgradeWarningText; }
            set { SetProperty(ref _msaUpgradeWarningText, value); }
        }

        public bool IsWarningAccepted {
            get { return _isWarningAccepted; }
            set { SetProperty(ref _isWarningAccepted, value); }
        }

        public string WarningAcceptText {
            get { return _warningAcceptText; }
            set { SetProperty(ref _warningAcceptText, value); }
        }

        public string BtnCancelText {
            get { return _btnCancelText; }
            set { SetProperty(ref _btnCancelText, value); }
        }

        public string BtnInstallText {
            get { return _btnInstallText; }
            set { SetProperty(ref _btnInstallText, value); }
        }

        private void BuildStrings() {

            WarningHeading = Resources.strWarningText + ": ";
            // System.Version needs at least a major and a minor part and throws on a null or
            // malformed string; for example "2.3.1" is shown as "2.3".
            var opscenterVer = new System.Version(_model.OpsCenterVersion);
            MSAWarningText = string.Format(Resources.strMSAWarningText, $"{opscenterVer.Major}.{opscenterVer.Minor}");
            MSAUpgradeWarningText = Resources.strMSAUpgradeWarningText;
            WarningAcceptText = Resources.strWarningAcceptText;
            BtnCancelText = Resources.srcCancelButtonText;
            // Upgrade mode gets the upgrade caption; every other mode gets the install caption.
            BtnInstallText = Model.InstallMode == InstallationMode.Upgrade ? Resources.strUpgradeButtonText : Resources.strInstallButtonText;
            // Cleared on each visit so an earlier acceptance does not carry over.
            IsWarningAccepted = false;
        }

        private void Cancel() {
            UIService.ShowExitDialog();
        }

        private void Back() {
            ViewNavigator.ShowPreviousPage();
        }

        /// <summary>
        /// Moves straight to the progress page and writes nothing to the model itself.
        /// </summary>
        private void Install() {
            ViewNavigator.ShowProgressPage();
        }

    }
}
