/*
 * Backs the wizard page where the user chooses which of the three bundle components (ProServer,
 * OpsCenter, Toolbox) to install or upgrade, and whether to use default or custom install
 * locations. Each time the page is shown, OnNavigateTo compares the versions reported by
 * Model.InstallInfo with the bundle's own version strings. From that it sets each component's
 * selection, enabled state, status strings and InstallationMode. The component selection setters
 * are the hub: every real change recomputes the Next button label, whether custom installation is
 * offered, and whether Next is enabled, and it may force default installation, which writes
 * default folders into the shared BundleModel. Next copies the choices into the model and picks
 * the following wizard page in a fixed priority order.
 */
using Microsoft.Practices.Prism.Commands;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Windows.Input;
using CustomBundleUI.Controls;
using CustomBundleUI.Core;
using CustomBundleUI.Properties;

namespace CustomBundleUI.ViewModels
{
    /// <summary>
    /// This class holds all the properties specific to bundle version and installed versions properties.
    /// 1. It Is used to hold all the bundle,installed version and other related properties in one class.
    /// 2. It is used to compare to set the appropriate installation mode.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class ComponentSelectionPageViewModel : WizardPageViewModel
    {
        #region FIELD_DECLARATIONS

        public string _nextButtonText;
        /// <summary>
        /// Component selection flags, changed only through their properties so that the dependent
        /// label, custom-mode and Next-enabled state is recomputed.
        /// </summary>
        private bool _toolboxSelected;
        private bool _completeSelected;
        private bool _opsCenterSelected;
        private bool _proServerSelected;
        /// <summary>
        /// Default and custom flags are stored separately; if both are true, FindNextButtonText
        /// follows the default branch because it tests DefaultInstallation first.
        /// </summary>
        private bool _customInstallation;
        private bool _defaultInstallation;

        private string selectionScreenHeaderText;
        private string selectionInstallHeaderText;
        private string vxProServerStatus;
        private string vxOpsCenterStatus;
        private string vxToolboxStatus;
        private string selectVxProServer;
        private string selectVxOpsCenter;
        private string selectVxToolbox;
        private string selectionScreenUpgradeLocText;
        private bool selectionScreenHeaderVisibility;
        private bool selectionScreenUpgradeLocTextVisibility;
        /// <summary>
        /// Created lazily by InstalledComponents. It gets one entry per component found installed
        /// with a readable version, so after OnNavigateTo its Count is 0 to 3 and drives the header
        /// texts and FindNextButtonText.
        /// </summary>
        private ObservableCollection<string> components;
        private string sameProServerInstallErrorText;
        private string sameOpsCenteInstallErrorText;
        private string sameToolboxInstallErrorText;
        private bool sameProServerInstallErrorImgVisibility;
        private bool sameOpsCenterInstallErrorImgVisibility;
        private bool sameToolboxInstallErrorImgVisibility;
        private bool vxProServerEnabled;
        private bool vxOpsCenterEnabled;
        private bool vxToolboxEnabled;
        private bool isCustomInstallationEnabled;
        /// <summary>
        /// Assigned in the constructor only after the selection properties have first been set, so
        /// it is still null during those first setter calls; the null check in SetNextButtonText
        /// covers that window.
        /// </summary>
        private ApplicationProcessControlViewModel _appsControl;

        bool _defaultInstallationErrorVisibility;
        string _defaultInstallationErrorText;
        /// <summary>
        /// Starts false; EnableNextButton requires it, so Next stays disabled until a passing
        /// free-space check or a switch to custom installation sets it true.
        /// </summary>
        bool _defaultInstallationPathIsValid;

        /// <summary>
        /// Written within this class only by EnableNextButton.
        /// </summary>
        bool _nextButtonEnabled;

        #endregion FIELD_DECLARATIONS

        #region CONSTRUCTOR

        /// <summary>
        /// MEF builds the shared page instance through this constructor, passing the UI service,
        /// navigator, application-control view model and bundle model to it and the base class.
        /// </summary>
        [ImportingConstructor]
        public ComponentSelectionPageViewModel(IUIInteractionService uiService,
            ViewNavigator nav,
            ApplicationProcessControlViewModel controlVm, 
            BundleModel model)
            : base(uiService, nav, model)
        {
            // Order matters. CompleteSelected = true cascades into all three component setters.
            // DefaultInstallation = false does not itself run the free-space check.
            // CustomInstallation = true then marks the default path valid, so Next ends up enabled
            // with every component selected.
            CompleteSelected = true;
            DefaultInstallation = false;
            CustomInstallation = true;
            _appsControl = controlVm;
            BackCommand = new DelegateCommand(Back);
            NextCommand = new DelegateCommand(Next);
            CancelCommand = new DelegateCommand(Cancel);
        }

        #endregion CONSTRUCTOR

        #region PROPERTIES

        #region TWO_WAY_BINDING_PROPERTIES_FOR_COMPONENTS_TO_BE_INSTALLED

        public string NextButtonText
        {
            get
            {
                return _nextButtonText;
            }
            set
            {
                if (_nextButtonText != value)
                {
                    SetProperty(ref _nextButtonText, value);
                }
            }
        }

        public bool CompleteSelected
        {
            get { return _completeSelected; }

            set
            {
                // The equality guard means the cascade below runs only on a real change, so
                // assigning the same value twice does not re-run the three component setters.
                if (_completeSelected != value)
                {
                    SetProperty(ref _completeSelected, value);

                    // Pushes the same value to every component, and each of those setters
                    // recomputes its dependent state. Changing a single component later does not
                    // write back to this flag.
                    OpsCenterSelected = value;
                    ProServerSelected = value;
                    ToolboxSelected = value;
                }
            }
        }

        public bool OpsCenterSelected
        {
            get { return _opsCenterSelected; }

            set
            {
                if (_opsCenterSelected != value)
                {
                    SetProperty(ref _opsCenterSelected, value);

                    // Recompute in three steps: first the label, then custom availability, which
                    // may force DefaultInstallation true and so rerun the free-space check and the
                    // label, then the Next enabled state.
                    SetNextButtonText();
                    SetCustomInstallationProperty();
                    EnableNextButton();
                }
            }
        }

        public bool ProServerSelected
        {
            get { return _proServerSelected; }

            set
            {
                if (_proServerSelected != value)
                {
                    SetProperty(ref _proServerSelected, value);

                    // Same three-step recompute as OpsCenterSelected.
                    SetNextButtonText();
                    SetCustomInstallationProperty();
                    EnableNextButton();
                }
            }
        }

        public bool ToolboxSelected
        {
            get { return _toolboxSelected; }
            set
            {
                if (_toolboxSelected != value)
                {
                    SetProperty(ref _toolboxSelected, value);

                    // Same three-step recompute as OpsCenterSelected.
                    SetNextButtonText();
                    SetCustomInstallationProperty();
                    EnableNextButton();
                }
            }
        }

        public bool DefaultInstallation
        {
            get { return _defaultInstallation; }

            set
            {
                // There is no equality guard. Every assignment writes the model flag and refreshes
                // the label, and every true assignment, including repeats from
                // SetCustomInstallationProperty and OnNavigateTo, reruns SetDefaultDirectories and
                // its free-space check.
                if (value)
                {
                    SetDefaultDirectories();
                }
                Model.DefaultInstallationSelected = value;
                SetProperty(ref _defaultInstallation, value);

                SetNextButtonText();
            }
        }

        public bool CustomInstallation
        {
            get { return _customInstallation; }

            set
            {
                if (_customInstallation != value)
                {
                    // Choosing custom clears the model's default flag, hides the default-location
                    // error and marks the path valid. Through DefaultInstallationPathIsValid this
                    // re-enables Next if a component is selected. Setting false leaves those
                    // values and _defaultInstallation as they were.
                    if (value)
                    {
                        Model.DefaultInstallationSelected = false;
                        DefaultInstallationErrorVisibility = false;
                        DefaultInstallationPathIsValid = true;
                    }
                    SetProperty(ref _customInstallation, value);
                    
                    SetNextButtonText();
                }
            }
        }

        /// <summary>
        /// Set by OnNavigateTo to Upgrade when the component was found installed with a version,
        /// otherwise NewInstall. Read by SetCustomInstallationProperty and FindNextButtonText.
        /// These mode properties raise no change notification.
        /// </summary>
        public InstallationMode OpsCenterInstallationMode
        {
            get;
            set;
        }

        public InstallationMode ToolBoxInstallationMode
        {
            get;
            set;
        }

        public InstallationMode ProServerInstallationMode
        {
            get;
            set;
        }

        #endregion TWO_WAY_BINDING_PROPERTIES_FOR_COMPONENTS_TO_BE_INSTALLED

        /// <summary>
        /// Made false only when the installed version equals or is newer than the bundle version.
        /// The not-installed and upgrade cases set it true.
        /// </summary>
        public bool VxProServerEnabled
        {
            get { return this.vxProServerEnabled; }
            set
            {
                if (this.vxProServerEnabled != value)
                {
                    SetProperty(ref vxProServerEnabled, value);
                }
            }
        }

        /// <summary>
        /// Assigned directly by OnNavigateTo and also by SetCustomInstallationProperty; whichever
        /// runs last decides the shown value.
        /// </summary>
        public bool IsCustomInstallationEnabled
        {
            get { return this.isCustomInstallationEnabled; }
            set
            {
                if (this.isCustomInstallationEnabled != value)
                {
                    SetProperty(ref isCustomInstallationEnabled, value);
                }
            }
        }

        public bool VxOpsCenterEnabled
        {
            get { return this.vxOpsCenterEnabled; }
            set
            {
                if (this.vxOpsCenterEnabled != value)
                {
                    SetProperty(ref vxOpsCenterEnabled, value);
                }
            }
        }

        public bool VxToolboxEnabled
        {
            get { return this.vxToolboxEnabled; }
            set
            {
                if (this.vxToolboxEnabled != value)
                {
                    SetProperty(ref vxToolboxEnabled, value);
                }
            }
        }

        /// <summary>
        /// Holds strSameAppInstalledText or strOlderAppInstalledText. The upgrade case hides the
        /// image but does not clear this text.
        /// </summary>
        public string SameProServerInstallErrorText
        {
            get { return this.sameProServerInstallErrorText; }
            set
            {
                if (sameProServerInstallErrorText != value)
                {
                    SetProperty(ref sameProServerInstallErrorText, value);
                }
            }
        }

        public bool SameProServerInstallErrorImgVisibility
        {
            get { return this.sameProServerInstallErrorImgVisibility; }
            set
            {
                if (this.sameProServerInstallErrorImgVisibility != value)
                {
                    SetProperty(ref sameProServerInstallErrorImgVisibility, value);
                }
            }
        }

        public string SameOpsCenteInstallErrorText
        {
            get { return this.sameOpsCenteInstallErrorText; }
            set
            {
                if (this.sameOpsCenteInstallErrorText != value)
                {
                    SetProperty(ref sameOpsCenteInstallErrorText, value);
                }
            }
        }

        public bool SameOpsCenterInstallErrorImgVisibility
        {
            get { return this.sameOpsCenterInstallErrorImgVisibility; }
            set
            {
                if (this.sameOpsCenterInstallErrorImgVisibility != value)
                {
                    SetProperty(ref sameOpsCenterInstallErrorImgVisibility, value);
                }
            }
        }

        public string SameToolboxInstallErrorText
        {
            get { return this.sameToolboxInstallErrorText; }
            set
            {
                if (this.sameToolboxInstallErrorText != value)
                {
                    SetProperty(ref sameToolboxInstallErrorText, value);
                }
            }
        }

        public bool SameToolboxInstallErrorImgVisibility
        {
            get { return this.sameToolboxInstallErrorImgVisibility; }
            set
            {
                if (this.sameToolboxInstallErrorImgVisibility != value)
                {
                    SetProperty(ref sameToolboxInstallErrorImgVisibility, value);
                }
            }
        }

        /// <summary>
        /// Action label: strUpgradeToText plus the bundle version when the bundle is newer,
        /// otherwise strInstallText plus the bundle version.
        /// </summary>
        public string SelectVxProServer
        {
            get { return this.selectVxProServer; }
            set
            {
                if (this.selectVxProServer != value)
                {
                    SetProperty(ref selectVxProServer, value);
                }
            }
        }

        public string SelectVxOpsCenter
        {
            get { return this.selectVxOpsCenter; }
            set
            {
                if (this.selectVxOpsCenter != value)
                {
                    SetProperty(ref selectVxOpsCenter, value);
                }
            }
        }

        public string SelectVxToolbox
        {
            get { return this.selectVxToolbox; }
            set
            {
                if (this.selectVxToolbox != value)
                {
                    SetProperty(ref selectVxToolbox, value);
                }
            }
        }

        public string SelectionScreenUpgradeLocText
        {
            get { return this.selectionScreenUpgradeLocText; }
            set
            {
                if (this.selectionScreenUpgradeLocText != value)
                {
                    SetProperty(ref selectionScreenUpgradeLocText, value);
                }
            }
        }

        public string SelectionScreenHeaderText
        {
            get { return selectionScreenHeaderText; }
            set
            {
                if (this.selectionScreenHeaderText != value)
                {
                    SetProperty(ref selectionScreenHeaderText, value);
                }
            }
        }

        public string SelectionInstallHeaderText
        {
            get { return this.selectionInstallHeaderText; }
            set
            {
                if (this.selectionInstallHeaderText != value)
                {
                    SetProperty(ref selectionInstallHeaderText, value);
                }
            }
        }

        /// <summary>
        /// True only when at least one component is already installed, as decided at the end of
        /// OnNavigateTo.
        /// </summary>
        public bool SelectionScreenHeaderVisibility
        {
            get { return this.selectionScreenHeaderVisibility; }
            set
            {
                if (this.selectionScreenHeaderVisibility != value)
                {
                    SetProperty(ref selectionScreenHeaderVisibility, value);
                }
            }
        }

        public bool SelectionScreenUpgradeLocTextVisibility
        {
            get { return this.selectionScreenUpgradeLocTextVisibility; }
            set
            {
                if (this.selectionScreenUpgradeLocTextVisibility != value)
                {
                    SetProperty(ref selectionScreenUpgradeLocTextVisibility, value);
                }
            }
        }

        /// <summary>
        /// The installed version followed by strCurrentlyInstalledText, or strNotInstalledText when
        /// the component is absent.
        /// </summary>
        public string VxProServerStatus
        {
            get { return this.vxProServerStatus; }
            set
            {
                if (this.vxProServerStatus != value)
                {
                    SetProperty(ref vxProServerStatus, value);
                }
            }
        }

        public string VxOpsCenterStatus
        {
            get { return this.vxOpsCenterStatus; }
            set
            {
                if (this.vxOpsCenterStatus != value)
                {
                    SetProperty(ref vxOpsCenterStatus, value);
                }
            }
        }

        public string VxToolboxStatus
        {
            get { return this.vxToolboxStatus; }
            set
            {
                if (this.vxToolboxStatus != value)
                {
                    SetProperty(ref vxToolboxStatus, value);
                }
            }
        }

        /// <summary>
        /// The instance is created once and never replaced, so bindings keep the same collection
        /// while OnNavigateTo clears and refills it.
        /// </summary>
        public ObservableCollection<string> InstalledComponents
        {
            get
            {
                if (this.components == null)
                {
                    this.components = new ObservableCollection<string>();
                }
                return components;
            }
        }

        public bool DefaultInstallationErrorVisibility {
            get
            {
                return _defaultInstallationErrorVisibility;
            }
            set
            {
                if (_defaultInstallationErrorVisibility != value)
                {
                    SetProperty(ref _defaultInstallationErrorVisibility, value);
                }
            }
        }

        public string DefaultInstallationErrorText
        {
            get
            {
                return _defaultInstallationErrorText;
            }
            set
            {
                SetProperty(ref _defaultInstallationErrorText, value);
            }
        }

        public bool DefaultInstallationPathIsValid
        {
            get
            {
                return _defaultInstallationPathIsValid;
            }
            set
            {
                // Recalculates NextButtonEnabled on every assignment, even an unchanged one; this
                // is how the result of a free-space check reaches the Next button.
                SetProperty(ref _defaultInstallationPathIsValid, value);
                EnableNextButton();
            }
        }

        public bool NextButtonEnabled
        {
            get
            {
                return _nextButtonEnabled;
            }
            set
            {
                SetProperty(ref _nextButtonEnabled, value);
            }
        }

        #endregion PROPERTIES

        #region COMMANDS

        /// <summary>
        /// Created once in the constructor; the private setters keep the bound commands fixed.
        /// </summary>
        public ICommand BackCommand { get; private set; }
        public ICommand NextCommand { get; private set; }
        public ICommand CancelCommand { get; private set; }

        #endregion COMMANDS

        #region PRIVATE_METHODS

        private void Back()
        {
            // Only navigates; nothing on this page is saved or reset.
            ViewNavigator.ShowPreviousPage();
        }

        private void Next()
        {
            // save the selection off to the global model
            Model.ShouldInstallOpsCenter = OpsCenterSelected;
            Model.ShouldInstallProServer = ProServerSelected;
            Model.ShouldInstallToolbox = ToolboxSelected;
            // The application control is refreshed here, before AreAnyApplicationsRunning is read
            // further down.
            _appsControl.Refresh();

            // Pages are chosen in a fixed priority: custom config, storage locations, component
            // upgrade while applications are running, MSA warning, then progress. The first match
            // returns.
            if (CustomInstallation)
            {
                ViewNavigator.ShowCustomConfigPage();
                return;
            }

            // verify the ProServer can install to the default location
            if (DefaultInstallation && ProServerSelected && !Model.IsProServerInstalled)
            {
                ViewNavigator.ShowStorageLocationsPage();
                return;
            }

            // Reached only when custom installation is off and the storage-locations case did not
            // apply, for example when ProServer is deselected or already installed.
            if (_appsControl.AreAnyApplicationsRunning)
            {
                ViewNavigator.ShowComponentUpgradePage();
                return;
            }

            // Called with false here, whereas FindNextButtonText passes OpsCenterSelected to the
            // same method.
            if (Model.ShowMSAWarningView(false))
            {
                ViewNavigator.ShowMSAWarningPage();
                return;
            }

            ViewNavigator.ShowProgressPage();
        }

        /// <summary>
        /// Fills the model with default Program Files and ProgramData folders. Only the ProServer
        /// install folder depends on the free-space check; the OpsCenter, Toolbox, database,
        /// exports and recordings folders are assigned whether or not it passes.
        /// </summary>
        private void SetDefaultDirectories()
        {
            // Verify there's enough free space.
            var potentialProserverInstallFolder = Model.GetProgramFilesFolder(@"Dranetia\ProServer");
            // When the check fails, Model.ProServerInstallFolder keeps its previous value, and
            // DefaultInstallationPathIsValid = false disables Next.
            if (PathValidator.IsFiveGBHDSpaceAvailable(potentialProserverInstallFolder, Model))
            {
                Model.ProServerInstallFolder = potentialProserverInstallFolder;
                DefaultInstallationErrorVisibility = false;
                DefaultInstallationErrorText = string.Empty;
                DefaultInstallationPathIsValid = true;
            }
            else
            {
                DefaultInstallationErrorVisibility = true;
                // The message is formatted with the drive root of the folder and the free space
                // PathValidator reports; Path.GetPathRoot turns a path on drive D into D:\.
                DefaultInstallationErrorText = string.Format(Resources.strFiveGBHDSpaceNotAvailableDefaultInstallationErrorText,
                    Path.GetPathRoot(potentialProserverInstallFolder), PathValidator.GetAvailableFreeSpace(potentialProserverInstallFolder, Model));
                DefaultInstallationPathIsValid = false;
            }

            Model.OpsCenterInstallFolder = Model.GetProgramFilesFolder(@"Dranetia\VideoXpert\VxOpsCenter");

            Model.ToolboxInstallFolder = Model.GetProgramFilesFolder(@"Dranetia\VxToolbox");

            Model.DatabaseFolder = Model.GetProgramDataFolder(@"Dranetia\ProServer\Database");
            Model.ExportsFolder = Model.GetProgramDataFolder(@"Dranetia\ProServer\Exports");

            // The list is replaced rather than appended to, so afterwards it holds exactly one
            // recordings volume.
            Model.Volumes.Clear();
            Model.Volumes.Add(Model.GetProgramDataFolder(@"Dranetia\ProServer\Recordings"));
        }

        private void Cancel()
        {
            // Delegates to the UI service; no state on this page changes.
            UIService.ShowExitDialog();
        }

        /// <summary>
        /// Three-way comparison of the bundle version against the installed one. Bundle 3.2.0
        /// against installed 3.1.5 gives CompareTo &gt; 0: upgrade offered, preselected and
        /// enabled. 3.2.0 against 3.2.0 gives 0, and 3.2.0 against 3.3.0 gives &lt; 0: both
        /// deselect and disable the component with the matching error text. Version counts missing
        /// parts as lower, so bundle 3.2 against installed 3.2.0 takes the older branch.
        /// </summary>
        void SetProServerUIProperties(Version ProServerBundleVersion,Version installedProServerVersion)
        {
            // Each call appends to InstalledComponents. OnNavigateTo clears the list first, so
            // navigating to this page again does not add duplicate entries.
            InstalledComponents.Add(Resources.strProServerApplicationText);
            this.VxProServerStatus = string.Format("{0} (v.{1} {2})", Resources.strProServerApplicationText, installedProServerVersion, Resources.strCurrentlyInstalledText);
            if (ProServerBundleVersion.CompareTo(installedProServerVersion) > 0)
            {
                this.SelectVxProServer = string.Format("{0} v.{1}", Resources.strUpgradeToText, ProServerBundleVersion);
                this.SameProServerInstallErrorImgVisibility = false;
                // Assigning the selection here fires its label, custom-mode and Next
                // recomputation, using whatever ProServerInstallationMode is set at this moment.
                this.ProServerSelected = true;
                this.VxProServerEnabled = true;
            }
            else if (ProServerBundleVersion.CompareTo(installedProServerVersion) == 0)
            {
                this.SelectVxProServer = string.Format("{0} v.{1}", Resources.strInstallText, ProServerBundleVersion);
                this.SameProServerInstallErrorImgVisibility = true;
                this.SameProServerInstallErrorText = Resources.strSameAppInstalledText;
                this.ProServerSelected = false;
                this.VxProServerEnabled = false;
            }
            else
            {
                this.SelectVxProServer = string.Format("{0} v.{1}", Resources.strInstallText, ProServerBundleVersion);
                this.SameProServerInstallErrorImgVisibility = true;
                this.SameProServerInstallErrorText = Resources.strOlderAppInstalledText;
                this.ProServerSelected = false;
                this.VxProServerEnabled = false;
            }
        }

        /// <summary>
        /// Same three-way rule as SetProServerUIProperties, applied to the OpsCenter fields;
        /// setting OpsCenterSelected fires its recomputation chain.
        /// </summary>
        void SetOpsCenterUIProperties(Version OpsCenterBundleVersion,Version installedOpsCenterVersion)
        {
            InstalledComponents.Add(Resources.strOpsCenterApplicationText);
            this.VxOpsCenterStatus = string.Format("{0} (v.{1} {2})", Resources.strOpsCenterApplicationText, installedOpsCenterVersion, Resources.strCurrentlyInstalledText);
            if (OpsCenterBundleVersion.CompareTo(installedOpsCenterVersion) > 0)
            {
                this.SelectVxOpsCenter = string.Format("{0} v.{1}", Resources.strUpgradeToText, OpsCenterBundleVersion);
                this.SameOpsCenterInstallErrorImgVisibility = false;
                this.OpsCenterSelected = true;
                this.VxOpsCenterEnabled = true;
            }
            else if(OpsCenterBundleVersion.CompareTo(installedOpsCenterVersion)==0)
            {
                this.SelectVxOpsCenter = string.Format("{0} v.{1}", Resources.strInstallText, OpsCenterBundleVersion);
                this.SameOpsCenterInstallErrorImgVisibility = true;
                this.SameOpsCenteInstallErrorText = Resources.strSameAppInstalledText;
                this.OpsCenterSelected = false;
                this.VxOpsCenterEnabled = false;
            }
            else
            {
                this.SelectVxOpsCenter = string.Format("{0} v.{1}", Resources.strInstallText, OpsCenterBundleVersion);
                this.SameOpsCenterInstallErrorImgVisibility = true;
                this.SameOpsCenteInstallErrorText = Resources.strOlderAppInstalledText;
                this.OpsCenterSelected = false;
                this.VxOpsCenterEnabled = false;
            }
        }

        /// <summary>
        /// Same three-way rule as SetProServerUIProperties, applied to the Toolbox fields; setting
        /// ToolboxSelected fires its recomputation chain.
        /// </summary>
        void SetToolboxUIProperties(Version ToolboxBundleVersion, Version installedToolboxVersion)
        {
            InstalledComponents.Add(Resources.strToolboxApplicationText);
            this.VxToolboxStatus = string.Format("{0} (v.{1} {2})", Resources.strToolboxApplicationText, installedToolboxVersion, Resources.strCurrentlyInstalledText);
            if (ToolboxBundleVersion.CompareTo(installedToolboxVersion) > 0)
            {
                this.SelectVxToolbox = string.Format("{0} v.{1}", Resources.strUpgradeToText, ToolboxBundleVersion);
                this.SameToolboxInstallErrorImgVisibility = false;
                this.ToolboxSelected = true;
                this.VxToolboxEnabled = true;
            }
            else if(ToolboxBundleVersion.CompareTo(installedToolboxVersion)==0)
            {
                this.SelectVxToolbox = string.Format("{0} v.{1}", Resources.strInstallText, ToolboxBundleVersion);
                this.SameToolboxInstallErrorImgVisibility = true;
                this.SameToolboxInstallErrorText = Resources.strSameAppInstalledText;
                this.ToolboxSelected = false;
                this.VxToolboxEnabled = false;
            }
            else
            {
                this.SelectVxToolbox = string.Format("{0} v.{1}", Resources.strInstallText, ToolboxBundleVersion);
                this.SameToolboxInstallErrorImgVisibility = true;
                this.SameToolboxInstallErrorText = Resources.strOlderAppInstalledText;
                this.ToolboxSelected = false;
                this.VxToolboxEnabled = false;
            }   
        }

        /// <summary>
        /// Custom locations are offered only when at least one selected component is a new install.
        /// For example, with ProServer selected as an upgrade and OpsCenter a new install but
        /// unselected, nothing matches. DefaultInstallation is then forced true, rerunning
        /// SetDefaultDirectories, and custom is disabled; CustomInstallation itself is not changed.
        /// With nothing selected the same forcing happens.
        /// </summary>
        private void SetCustomInstallationProperty()
        {
            if (((OpsCenterInstallationMode == InstallationMode.NewInstall) && OpsCenterSelected) ||
                (ToolBoxInstallationMode == InstallationMode.NewInstall) && ToolboxSelected ||
                (ProServerInstallationMode == InstallationMode.NewInstall && ProServerSelected))
            {
                IsCustomInstallationEnabled = true;
                return;
            }
            DefaultInstallation = true;
            IsCustomInstallationEnabled = false;
        }

        void EnableNextButton()
        {
            // Needs at least one component selected and a valid default path. For example, only
            // Toolbox selected but the free-space check failed gives false; deselecting all three
            // also gives false.
            NextButtonEnabled = (ProServerSelected||ToolboxSelected||OpsCenterSelected) && DefaultInstallationPathIsValid;
        }
        private void SetNextButtonText()
        {

            // While any application is running, the generic Next label wins, since Next() may then
            // route to the component upgrade page.
            if (_appsControl != null && _appsControl.AreAnyApplicationsRunning)
            {
                NextButtonText = Resources.strNextButtonText;
                return;
            }

            // Model.InstallMode picks the action word passed on. Any other mode, such as Modify,
            // keeps the generic Next label.
            switch (Model.InstallMode)
            {
                case InstallationMode.NewInstall:
                    FindNextButtonText(Resources.strInstallButtonText);
                    break;

                case InstallationMode.Upgrade:
                    FindNextButtonText(Resources.strUpgradeButtonText);
                    break;

                default:
                    NextButtonText = Resources.strNextButtonText;
                    break;
            }
        }

        void FindNextButtonText(string text)
        {
           
            // Picks either the given action word or the generic Next label. If neither install
            // flag is set, or default is set with nothing selected, the label keeps its previous
            // value.
            if (DefaultInstallation)
            {
                if (ProServerSelected)
                {
                    // A selected ProServer shows the action word only when it is being upgraded;
                    // as a new install the label stays Next.
                    NextButtonText = ProServerInstallationMode == InstallationMode.Upgrade 
                        ? text : Resources.strNextButtonText;
                }
                else if (OpsCenterSelected || ToolboxSelected)
                {
                    // This tests OpsCenter's mode even when only Toolbox is selected. With
                    // OpsCenter being upgraded, the label is Next whenever
                    // ShowMSAWarningView(OpsCenterSelected) returns true, otherwise the action
                    // word.
                    if (OpsCenterInstallationMode == InstallationMode.Upgrade)
                    {
                        NextButtonText = Model.ShowMSAWarningView(OpsCenterSelected) ? Resources.strNextButtonText : text;
                    }
                    else
                    {
                        NextButtonText = text;
                    }
                }
            }
            else if (CustomInstallation)
            {
                // Custom installs show the action word only when all three components were found
                // installed. With two installed, Count is 2 and the label stays Next.
                NextButtonText = InstalledComponents.Count != 3 
                    ? Resources.strNextButtonText : text;
            }
        }

        #endregion PRIVATE_METHODS

        #region OVERRIDES

        /// <summary>
        /// Fired when the page is navigated to using the ViewNavigator, allows hiding navigation
        /// buttons during certain operations, or setting the upgrade state.
        /// </summary>
        public override void OnNavigateTo()
        {
            // Everything runs in one try block. new Version throws on a null or malformed bundle
            // version string, and a throw leaves the page partly updated.
            try
            {

                // The page instance is shared and revisited, so clearing first keeps the count
                // between 0 and 3.
                this.InstalledComponents.Clear();
                // These may return null; each is checked below together with the matching
                // installed flag.
                Version installedProServerVersion = Model.InstallInfo.GetVxProServerVersion();
                Version installedOpsCenterVersion = Model.InstallInfo.GetOpsCenterVersion();
                Version installedToolboxVersion = Model.InstallInfo.GetVxToolboxVersion();
                Version ProServerBundleVersion = new Version(Model.ProServerVersion);
                Version OpsCenterBundleVersion = new Version(Model.OpsCenterVersion);
                Version ToolboxBundleVersion = new Version(Model.ToolboxVersion);

                // Set before the per-component blocks, so each visit runs SetDefaultDirectories,
                // with its free-space check, and refreshes the label.
                this.DefaultInstallation = true;
                // A component counts as installed only with both the flag and a version; installed
                // without a version falls into the not-installed branch.
                if (Model.InstallInfo.IsVxProServerInstalled && installedProServerVersion!=null)
                {
                    this.SetProServerUIProperties(ProServerBundleVersion, installedProServerVersion);
                    // The mode is assigned after the helper, so the selection change made inside
                    // the helper runs SetCustomInstallationProperty with the mode left from
                    // before.
                    this.ProServerInstallationMode = InstallationMode.Upgrade;
                }
                else
                {
                    // In Modify or Upgrade runs, a missing component is offered but not
                    // preselected; in any other mode it is preselected.
                    if (Model.InstallMode == InstallationMode.Modify || Model.InstallMode == InstallationMode.Upgrade)
                    {
                        this.VxProServerEnabled = true;
                        this.ProServerSelected = false;
                        // Each block assigns IsCustomInstallationEnabled directly; a later block,
                        // or a later selection change through SetCustomInstallationProperty,
                        // overwrites it.
                        this.IsCustomInstallationEnabled = false;
                        this.ProServerInstallationMode = InstallationMode.NewInstall;
                        this.VxProServerStatus = String.Format("{0} ({1})", Resources.strProServerApplicationText, Resources.strNotInstalledText);
                        this.SelectVxProServer = string.Format("{0} v.{1}", Resources.strInstallText, ProServerBundleVersion);
                    }
                    else
                    {
                        this.VxProServerEnabled = true;
                        this.ProServerSelected = true;
                        this.IsCustomInstallationEnabled = true;
                        this.ProServerInstallationMode = InstallationMode.NewInstall;
                        this.VxProServerStatus = String.Format("{0} ({1})", Resources.strProServerApplicationText, Resources.strNotInstalledText);
                        this.SelectVxProServer = string.Format("{0} v.{1}", Resources.strInstallText, ProServerBundleVersion);
                    }
                }
                
                // Same installed or not-installed decision as for ProServer, applied to OpsCenter.
                if (Model.InstallInfo.IsOpsCenterInstalled && installedOpsCenterVersion != null)
                {
                    this.SetOpsCenterUIProperties(OpsCenterBundleVersion, installedOpsCenterVersion);
                    this.OpsCenterInstallationMode = InstallationMode.Upgrade;
                }
                else
                {
                    if (Model.InstallMode == InstallationMode.Modify || Model.InstallMode == InstallationMode.Upgrade)
                    {
                        this.OpsCenterSelected = false;
                        this.VxOpsCenterEnabled = true;
                        this.IsCustomInstallationEnabled = false;
                        this.OpsCenterInstallationMode = InstallationMode.NewInstall;
                        this.VxOpsCenterStatus = String.Format("{0} ({1})", Resources.strOpsCenterApplicationText, Resources.strNotInstalledText);
                        this.SelectVxOpsCenter = string.Format("{0} v.{1}", Resources.strInstallText,OpsCenterBundleVersion);
                    }
                    else
                    {
                        this.OpsCenterSelected = true;
                        this.VxOpsCenterEnabled = true;
                        this.IsCustomInstallationEnabled = true;
                        this.OpsCenterInstallationMode = InstallationMode.NewInstall;
                        this.VxOpsCenterStatus = String.Format("{0} ({1})", Resources.strOpsCenterApplicationText, Resources.strNotInstalledText);
                        this.SelectVxOpsCenter = string.Format("{0} v.{1}", Resources.strInstallText, OpsCenterBundleVersion);
                    }
                }
                
                // Same installed or not-installed decision as for ProServer, applied to Toolbox.
                if (Model.InstallInfo.IsVxToolboxInstalled && installedToolboxVersion!=null)
                {
                    this.SetToolboxUIProperties(ToolboxBundleVersion, installedToolboxVersion);
                    this.ToolBoxInstallationMode = InstallationMode.Upgrade;
                }
                else
                {
                    if (Model.InstallMode == InstallationMode.Modify || Model.InstallMode == InstallationMode.Upgrade)
                    {
                        this.ToolboxSelected = false;
                        this.VxToolboxEnabled = true;
                        this.IsCustomInstallationEnabled = false;
                        this.ToolBoxInstallationMode = InstallationMode.NewInstall;
                        this.VxToolboxStatus = String.Format("{0} ({1})", Resources.strToolboxApplicationText, Resources.strNotInstalledText);
                        this.SelectVxToolbox = string.Format("{0} v.{1}", Resources.strInstallText, ToolboxBundleVersion);
                    }
                    else
                    {
                        this.ToolboxSelected = true;
                        this.VxToolboxEnabled = true;
                        this.IsCustomInstallationEnabled = true;
                        this.ToolBoxInstallationMode = InstallationMode.NewInstall;
                        this.VxToolboxStatus = String.Format("{0} ({1})", Resources.strToolboxApplicationText, Resources.strNotInstalledText);
                        this.SelectVxToolbox = string.Format("{0} v.{1}", Resources.strInstallText, ToolboxBundleVersion);
                    }
                }

                // Count is above zero only if one of the Set...UIProperties helpers ran, which
                // switches the page to its install-or-upgrade headers.
                if (this.InstalledComponents.Count > 0)
                {
                    this.SelectionScreenUpgradeLocTextVisibility = true;
                    this.SelectionScreenHeaderVisibility = true;
                    this.SelectionScreenHeaderText = Resources.strSelectionScreenHeaderText;
                    this.SelectionInstallHeaderText = Resources.strSelectionInstallUpgradeHeaderText;
                    this.SelectionScreenUpgradeLocText = string.Format("({0})", Resources.strUpgradedComponentsLocText);
                }
                else
                {
                    this.SelectionScreenHeaderVisibility = false;
                    this.SelectionScreenUpgradeLocTextVisibility = false;
                    this.SelectionInstallHeaderText = Resources.strSelectionInstallHeaderText;
                }
                
                // Recomputed last because the label depends on the InstallationMode values
                // assigned above.
                SetNextButtonText();
            }
            catch (Exception error)
            {
                // Only the message is logged and the exception is not rethrown, so navigation
                // completes with whatever state had been set.
                Model.LogStandard("Exception caught: " + error.Message);
            }
        }

        #endregion OVERRIDES
    }
}
