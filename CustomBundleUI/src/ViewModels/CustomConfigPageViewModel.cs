using System.ComponentModel.Composition;
using System.IO;
using System.Windows.Input;
using CustomBundleUI.Core;
using CustomBundleUI.Properties;
using Prism.Commands;

namespace CustomBundleUI.ViewModels
{
    /// <summary>
    /// Custom installation: the install folders of the components being newly installed and the
    /// ProServer database folder, written to the engine variables through the model.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class CustomConfigPageViewModel : WizardPageViewModel
    {
        private readonly ApplicationProcessControlViewModel _appsControl;

        [ImportingConstructor]
        public CustomConfigPageViewModel(IUIInteractionService uiService, ViewNavigator nav,
            ApplicationProcessControlViewModel controlVm, BundleModel model)
            : base(uiService, nav, model)
        {
            _appsControl = controlVm;
            BrowseProServerFolderCommand = new DelegateCommand(() => Browse(Resources.strSelectProServerInstallFolder, ProServerInstallFolder, p => ProServerInstallFolder = p));
            BrowseOpsCenterFolderCommand = new DelegateCommand(() => Browse(Resources.strSelectOpsCenterInstallFolder, OpsCenterInstallFolder, p => OpsCenterInstallFolder = p));
            BrowseToolboxFolderCommand = new DelegateCommand(() => Browse(Resources.strSelectToolboxInstallFolder, ToolboxInstallFolder, p => ToolboxInstallFolder = p));
            BrowseDatabaseFolderCommand = new DelegateCommand(() => Browse(Resources.strSelectDatabaseFolder, DatabaseFolder, p => DatabaseFolder = p));
            NextCommand = new DelegateCommand(Next);
            BackCommand = new DelegateCommand(ViewNavigator.ShowPreviousPage);
            CancelCommand = new DelegateCommand(UIService.ShowExitDialog);
        }

        public bool IsProServerEditable { get { return Model.ShouldInstallProServer && !Model.IsProServerInstalled; } }
        public bool IsOpsCenterEditable { get { return Model.ShouldInstallOpsCenter && !Model.IsOpsCenterInstalled; } }
        public bool IsToolboxEditable { get { return Model.ShouldInstallToolbox && !Model.IsToolboxInstalled; } }

        public string ProServerInstallFolder
        {
            get { return Model.ProServerInstallFolder; }
            set { Model.ProServerInstallFolder = value; OnPropertyChanged(); }
        }

        public string OpsCenterInstallFolder
        {
            get { return Model.OpsCenterInstallFolder; }
            set { Model.OpsCenterInstallFolder = value; OnPropertyChanged(); }
        }

        public string ToolboxInstallFolder
        {
            get { return Model.ToolboxInstallFolder; }
            set { Model.ToolboxInstallFolder = value; OnPropertyChanged(); }
        }

        public string DatabaseFolder
        {
            get { return Model.DatabaseFolder; }
            set { Model.DatabaseFolder = value; OnPropertyChanged(); }
        }

        public ICommand BrowseProServerFolderCommand { get; private set; }
        public ICommand BrowseOpsCenterFolderCommand { get; private set; }
        public ICommand BrowseToolboxFolderCommand { get; private set; }
        public ICommand BrowseDatabaseFolderCommand { get; private set; }
        public ICommand NextCommand { get; private set; }
        public ICommand BackCommand { get; private set; }
        public ICommand CancelCommand { get; private set; }

        public override void OnNavigateTo()
        {
            foreach (var name in new[] { nameof(IsProServerEditable), nameof(IsOpsCenterEditable), nameof(IsToolboxEditable),
                nameof(ProServerInstallFolder), nameof(OpsCenterInstallFolder), nameof(ToolboxInstallFolder), nameof(DatabaseFolder) })
            {
                OnPropertyChanged(name);
            }
        }

        private void Browse(string description, string current, System.Action<string> set)
        {
            UIService.RunOnUIThreadAsync(() => set(UIService.OpenFileBrowseDialog(description, current)));
        }

        /// <summary>
        /// The same order as the component selection page: a new ProServer needs its storage
        /// locations, then running applications, then the MSA warning, then the install.
        /// </summary>
        private void Next()
        {
            if (IsProServerEditable && !PathValidator.IsFiveGBHDSpaceAvailable(ProServerInstallFolder, Model))
            {
                UIService.ShowErrorDialog(string.Format(Resources.strFiveGBHDSpaceNotAvailable,
                    Path.GetPathRoot(ProServerInstallFolder), PathValidator.GetAvailableFreeSpace(ProServerInstallFolder, Model)));
                return;
            }

            _appsControl.Refresh();
            if (IsProServerEditable)
            {
                ViewNavigator.ShowStorageLocationsPage();
            }
            else if (_appsControl.AreAnyApplicationsRunning)
            {
                ViewNavigator.ShowComponentUpgradePage();
            }
            else if (Model.ShowMSAWarningView(false))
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
