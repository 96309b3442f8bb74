using System.ComponentModel.Composition;
using System.Windows.Input;
using CustomBundleUI.Core;
using CustomBundleUI.Properties;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Prism.Commands;

namespace CustomBundleUI.ViewModels
{
    /// <summary>
    /// Plans the chosen action when shown and follows the engine's progress; a confirmed Cancel is
    /// handed to the engine at its next progress callback. The bootstrapper application applies
    /// the plan and shows the page that follows.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class ProgressPageViewModel : WizardPageViewModel
    {
        private int _progress;
        private string _header;
        private string _message;
        private volatile bool _cancelRequested;

        [ImportingConstructor]
        public ProgressPageViewModel(IUIInteractionService uiService, ViewNavigator nav, BundleModel model)
            : base(uiService, nav, model)
        {
            CancelCommand = new DelegateCommand(Cancel);
            model.App.CacheAcquireProgress += (s, e) => e.Result = Report(e.OverallPercentage / 2);
            model.App.ExecuteProgress += (s, e) => e.Result = Report(50 + e.OverallPercentage / 2);
            model.App.ExecutePackageBegin += (s, e) =>
                UIService.RunOnUIThreadAsync(() => Message = e.ShouldExecute ? Resources.strProcessingText : Resources.strRollingbackText);
        }

        public int Progress
        {
            get { return _progress; }
            set { SetProperty(ref _progress, value); }
        }

        public string Header
        {
            get { return _header; }
            set { SetProperty(ref _header, value); }
        }

        public string Message
        {
            get { return _message; }
            set { SetProperty(ref _message, value); }
        }

        public ICommand CancelCommand { get; private set; }

        public override void OnNavigateTo()
        {
            _cancelRequested = false;
            Progress = 0;
            Header = Model.InstallMode == InstallationMode.Uninstall
                ? Resources.strProgressScreenHeadUnistallText
                : Resources.strProgressScreenHeadText;
            Message = Resources.strInitializingText;

            if (Model.InstallMode != InstallationMode.Uninstall)
            {
                Model.SaveInstallerConfigJson();
            }
            Model.PlanInstallAction();
        }

        private Result Report(int percentage)
        {
            UIService.RunOnUIThreadAsync(() => Progress = percentage);
            return _cancelRequested ? Result.Cancel : Result.Ok;
        }

        private async void Cancel()
        {
            _cancelRequested = await UIService.ShowConfirmationDialog(Resources.strMessageDialogExitTitleText, Resources.strMessageDialogExitText);
        }
    }
}
