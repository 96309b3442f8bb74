/*
 * Backs the storage page of the install wizard, where the user picks one exports folder and up to
 * 24 recording folders. Each recording folder is a VolumeModel row that resolves its drive,
 * validates its path through PathValidator via IDataErrorInfo, and calls back to the page to
 * revalidate or remove itself. On each visit the page rebuilds the rows from the install drive and
 * the other fixed drives and picks the Next button text. On Next it asks about warnings, copies
 * the paths into the shared BundleModel and routes to the port, running-apps, MSA-warning or
 * progress page.
 */
using CustomBundleUI.Controls;
using CustomBundleUI.Core;
using CustomBundleUI.Properties;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.IO;

namespace CustomBundleUI.ViewModels
{
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class StorageLocationsPageViewModel : WizardPageViewModel, IDataErrorInfo
    {
        string _nextButtonText;
        /// <summary>
        /// Shared instance whose Refresh and AreAnyApplicationsRunning decide whether the
        /// running-applications page comes next.
        /// </summary>
        ApplicationProcessControlViewModel _appsControViewModel = null;

        /// <summary>
        /// Page copy of the exports path, written to the model only on Next.
        /// </summary>
        String _exportsPath;

        /// <summary>
        /// Page-side rows, copied into Model.Volumes only on Next.
        /// </summary>
        ObservableCollection<VolumeModel> _volumes;
        bool _isDsMigrationWarningVisible;

        /// <summary>
        /// Row cap, enforced by IsAddVolumeEnabled and by the automatic drive scan in OnNavigateTo.
        /// </summary>
        static int MAX_VOLUMES = 24;
        private readonly List<string> _listOfErrStrings;
        
        [ImportingConstructor]
        public StorageLocationsPageViewModel(
            IUIInteractionService uiService,
            ViewNavigator nav,
            ApplicationProcessControlViewModel controlVm,
            BundleModel model) : base(uiService, nav, model)
        {
            _nextButtonText = Resources.strInstallButtonText;
            _appsControViewModel = controlVm;

            _volumes = new ObservableCollection<VolumeModel>();

            _exportsPath = model.ExportsFolder;

            // Order matters: volume rows compare against only the first five, so the
            // network-mapped-drive message blocks the exports path but not a recording folder.
            _listOfErrStrings = new List<string>
            {
                Resources.strInvalidPath,
                Resources.strInvalidCharsInPath,
                Resources.strInvalidRootInPath,
                Resources.strDriveCannotBeFound,
                Resources.strPathCannotContainAnyNonEnglishCharacters,
                Resources.strInvalidNetworkMappedDriveInPath
            };

            CancelCommand = new DelegateCommand(Cancel);
            BackCommand = new DelegateCommand(Back);
            NextCommand = new DelegateCommand(Next);
            BrowseExportsFolderCommand = new DelegateCommand(SelectExportsFolder);
            AddVolumeCommand = new DelegateCommand(AddBlankVolume);
        }

        /**
         * Implementations
         */

        public String ExportsPath
        {
            get { return _exportsPath; }
            set {
                // Raised after every change, including a browse dialog result, so the error flag
                // binding updates.
                SetProperty(ref _exportsPath, value);
                RevalidateErrors();
            }
        }

        public ObservableCollection<VolumeModel> Volumes { get { return _volumes; } }

        public String NextButtonText
        {
            get { return _nextButtonText; }
            set
            {
                if (_nextButtonText != value)
                    SetProperty(ref _nextButtonText, value);
            }
        }

        // Flag to display the warning message for DigitalSentry migration
        public bool IsDSMigrationWarningVisible
        {
            get { return _isDsMigrationWarningVisible; }
            set { SetProperty(ref _isDsMigrationWarningVisible, value); }
        }

        /**
        * Commands
        */
        public ICommand CancelCommand { get; private set; }
        public ICommand BackCommand { get; private set; }
        public ICommand NextCommand { get; private set; }
        public ICommand BrowseExportsFolderCommand { get; private set; }
        public ICommand AddVolumeCommand { get; private set; }

        /**
         * Command Handlers
         */
        private void Cancel()
        {
            UIService.ShowExitDialog();
        }

        private void Back()
        {
            ViewNavigator.ShowPreviousPage();
            // Going back also clears Model.DefaultInstallationSelected.
            Model.DefaultInstallationSelected = false;
        }

        /// <summary>
        /// Any validation message, not only an error, triggers the confirmation; declining returns
        /// before anything is written to the model.
        /// </summary>
        private async void Next()
        {
            if (AreStorageLocationWarningsPresent)
            {
                var title = Resources.strRemovableDriveConfirmTitle;
                var message = Resources.strRemovableDriveConfirmMessage;
                var confirmed = await UIService.ShowConfirmationDialog(title, message);
                if (!confirmed)
                {
                    return;
                }
            }

            Model.ExportsFolder = ExportsPath;

            // Row order is kept; a row whose path was never set adds a null entry.
            Model.Volumes = Volumes.ToList().Select(v => v.Path).ToList();

            // Force-refresh app scan
            _appsControViewModel.Refresh();

            // Checked in priority order: port conflicts first, then running applications, then the
            // MSA warning, and only when none applies does the progress page open. The Refresh
            // just above makes the running-apps check use current data.
            if (DoPortsConflict())
            {
                ViewNavigator.ShowPortConfigurationPage();
                Model.LogStandard("Requested to show PortConfigurationPage");
            }
            else if (_appsControViewModel.AreAnyApplicationsRunning)
            {
                ViewNavigator.ShowComponentUpgradePage();
            }
            else if (Model.ShowMSAWarningView())
            {
                ViewNavigator.ShowMSAWarningPage();
            }
            else
            {
                ViewNavigator.ShowProgressPage();
            }
        }

        private void SelectExportsFolder()
        {
            UIService.RunOnUIThreadAsync(() =>
            {
                // The dialog result replaces ExportsPath, whose setter revalidates.
                ExportsPath = UIService.OpenFileBrowseDialog(Resources.strSelectExportsFolder, ExportsPath);
            });
        }

        private void AddBlankVolume()
        {
            // A null path gives a row with no drive and an empty drive label.
            AddVolumeByPath(null);
        }

        private void AddVolumeByPath(String path)
        {
            // The VolumeModel constructor sets Path, which already calls RevalidateErrors before
            // the row is in the collection; the call below repeats it once the row is counted.
            var vm = new VolumeModel(UIService, Model, this, path);
            _volumes.Add(vm);
            // Raised on every add and remove so the add button's enabled state follows the row
            // cap.
            OnPropertyChanged("IsAddVolumeEnabled");
            RevalidateErrors();
        }

        public bool IsAddVolumeEnabled
        {
            // With 23 rows this is true, with 24 false.
            get { return _volumes.Count < MAX_VOLUMES; }
        }

        public void RemoveVolume(VolumeModel volume)
        {
            _volumes.Remove(volume);
            OnPropertyChanged("IsAddVolumeEnabled");
            RevalidateErrors();
        }

        public override void OnNavigateTo()
        {
            // Runs on the UI thread because it rewrites bound collections and properties; rows are
            // cleared and rebuilt on every visit, so row edits not saved by Next are dropped.
            UIService.RunOnUIThreadAsync(() =>
            {
                Volumes.Clear();

                var installDrive = DriveUtils.FindInstallDriveCandidate();

                // On the system drive the model's saved folders are reused; otherwise both go
                // under ProServer on the install drive, e.g. D:\ gives D:\ProServer\Exports and
                // D:\ProServer\Recordings.
                if (DriveUtils.IsSystemDrive(installDrive))
                {
                    ExportsPath = Model.ExportsFolder;
                    Model.Volumes.ForEach(AddVolumeByPath);
                }
                else
                {
                    ExportsPath = Path.Combine(installDrive.Name, @"ProServer\Exports");
                    AddVolumeByPath(Path.Combine(installDrive.Name, @"ProServer\Recordings"));
                }

                // Drives already used by a row, so each extra drive gets at most one automatic
                // recording folder.
                var drivesAdded = _volumes.Where(v => v.Drive != null).Select(v => v.Drive.Name).ToList();
                foreach (var drive in DriveUtils.GetValidDrives())
                {
                    // Adds a ProServer\Recordings folder, e.g. E:\ProServer\Recordings, for each
                    // remaining valid drive that is neither removable nor the system drive,
                    // stopping at MAX_VOLUMES.
                    if (Volumes.Count < MAX_VOLUMES && !drivesAdded.Contains(drive.Name) &&
                        !DriveUtils.IsRemovableDrive(drive) && !DriveUtils.IsSystemDrive(drive))
                    {
                        AddVolumeByPath(Path.Combine(drive.RootDirectory.Name, @"ProServer\Recordings"));
                        // Records the new row's drive so the same drive is not added twice.
                        drivesAdded.Add(_volumes.Last().Drive.Name);
                    }
                }

                // Set the Next button to Next when we need to warn of conflicting ports or running apps; else Next button should be Install or Upgrade, as appropriate
                bool doPortsConflict = DoPortsConflict();
                // ShowMSAWarningView gets no argument here, so it relies on the model's current
                // ShouldInstallOpsCenter.
                if (doPortsConflict || _appsControViewModel.AreAnyApplicationsRunning || Model.ShowMSAWarningView())
                {
                    NextButtonText = Resources.strNextButtonText;
                }
                else
                {
                    NextButtonText = Model.InstallMode == Core.InstallationMode.Upgrade
                        ? Resources.strUpgradeButtonText
                        : Resources.strInstallButtonText;
                }

                // Set last, from a registry lookup rather than from the rows.
                IsDSMigrationWarningVisible = DoesDigitalSentryRegistryKeyExists();
            });
        }

        /// <summary>
        /// Looks for the same SQL Server TCP key under the 32-bit and then the 64-bit registry view
        /// and returns true on the first hit; only the key's existence is checked, no values are
        /// read.
        /// </summary>
        private Boolean DoesDigitalSentryRegistryKeyExists()
        {
            using (var localMachine32Key = Microsoft.Win32.RegistryKey
                .OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry32))
            {
                using (var ds32Key = localMachine32Key.OpenSubKey(
                    @"Software\Microsoft\Microsoft SQL Server\DS_MSSQLSERVER\MSSQLServer\SuperSocketNetLib\Tcp"))
                {
                    if (ds32Key != null)
                    {
                        return true;
                    }
                }
            }

            using (var localMachine64Key = Microsoft.Win32.RegistryKey
                .OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64))
            {
                using (var ds64Key = localMachine64Key.OpenSubKey(
                    @"Software\Microsoft\Microsoft SQL Server\DS_MSSQLSERVER\MSSQLServer\SuperSocketNetLib\Tcp"))
                {
                    if (ds64Key != null)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private bool DoPortsConflict()
        {
            // Only the HTTPS and RTSP ports are tested, not HttpPort; either one in use counts as
            // a conflict, e.g. 443 taken gives true.
            return !NetworkUtils.IsTcpPortAvailable(Model.HttpsPort) || !NetworkUtils.IsTcpPortAvailable(Model.RtspPort);
        }

        public string Error
        {
            // No object-level error; every message comes from the per-property indexer.
            get { return null; }
        }

        public void RevalidateErrors()
        {
            // Only raises the change notification; bindings then re-read
            // AreStorageLocationErrorsPresent, which runs every validator again.
            OnPropertyChanged("AreStorageLocationErrorsPresent");
        }

        public bool AreStorageLocationErrorsPresent
        {
            get
            {

                // Any of the six messages blocks the exports path.
                if (_listOfErrStrings.Contains(this["ExportsPath"]))
                    return true;

                foreach (VolumeModel volume in _volumes)
                {
                    if (_listOfErrStrings.Take(5).Contains(volume["Path"]))
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Unlike the error check, any non-empty message counts here, error messages included, and
        /// Next then asks for confirmation.
        /// </summary>
        public bool AreStorageLocationWarningsPresent
        {
            get
            {
                if (!string.IsNullOrEmpty(this["ExportsPath"]))
                {
                    return true;
                }

                foreach (VolumeModel volume in _volumes)
                {
                    if (!string.IsNullOrEmpty(volume["Path"]))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public string this[string columnName]
        {
            get
            {
                String result = null;

                if (columnName == "ExportsPath")
                {
                    // Passes false where volume rows pass true; any other column name gets no
                    // message.
                    result = PathValidator.ValidatePathNonRemovable(ExportsPath, Model, false);
                }

                return result;
            }
        }
    }
    
    /// <summary>
    /// One recording folder row; keeps the page so it can report path changes and its own removal
    /// back to it.
    /// </summary>
    public class VolumeModel : BindableBase, IDataErrorInfo
    {
        /// <summary>
        /// Labels longer than 12 characters are cut to 12 plus an ellipsis, e.g. "RecordingsDisk01"
        /// becomes "RecordingsDi…".
        /// </summary>
        static int MAX_VOLUME_LABEL_LENGTH = 12;
        static char ELLIPSIS_CHAR = '…';

        private IUIInteractionService _uiService;
        private BundleModel _bundleModel;
        private StorageLocationsPageViewModel _storageLocationsPageViewModel;

        private String _path;
        private DriveInfo _driveInfo;

        public VolumeModel(IUIInteractionService uiService, BundleModel bundleModel, StorageLocationsPageViewModel storageLocationsPageViewModel, String path)
        {
            _uiService = uiService;
            _bundleModel = bundleModel;
            _storageLocationsPageViewModel = storageLocationsPageViewModel;

            // Goes through the setter, so the drive lookup and page revalidation already run here;
            // the page field must be assigned first.
            Path = path;

            BrowseCommand = new DelegateCommand(SelectFolder);
            RemoveVolumeCommand = new DelegateCommand(RemoveVolume);
        }

        public String Path
        {
            get { return _path; }
            set
            {
                SetProperty(ref _path, value);
                try
                {
                    // Any exception from the drive lookup leaves the row without a drive and with
                    // an empty label.
                    _driveInfo = DriveUtils.GetDriveInfoFromPath(value);
                }
                catch (Exception)
                {
                    _driveInfo = null;
                }

                // Drive and DriveLabel are computed, so their changes are raised by hand.
                OnPropertyChanged("Drive");
                OnPropertyChanged("DriveLabel");

                _storageLocationsPageViewModel.RevalidateErrors();
            }
        }

        public DriveInfo Drive
        {
            get { return _driveInfo; }
        }

        public String DriveLabel
        {
            get
            {
                // VolumeLabel throws on a drive that is not ready, such as an empty optical drive,
                // so such drives get an empty label.
                if (_driveInfo != null && _driveInfo.IsReady)
                {
                    String label = _driveInfo.VolumeLabel.Length > MAX_VOLUME_LABEL_LENGTH
                        ? _driveInfo.VolumeLabel.Substring(0, MAX_VOLUME_LABEL_LENGTH) + ELLIPSIS_CHAR
                        : _driveInfo.VolumeLabel;

                    // E.g. "Data (E:\)".
                    return string.Format("{0} ({1})", label, _driveInfo.Name);
                }
                else
                {
                    return "";
                }
            }
        }

        public ICommand BrowseCommand { get; private set; }

        public void SelectFolder()
        {
            _uiService.RunOnUIThreadAsync(() =>
            {
                // Assigning through Path re-runs the drive lookup and page revalidation.
                Path = _uiService.OpenFileBrowseDialog("Add directory", Path);
            });
        }

        public ICommand RemoveVolumeCommand { get; private set; }

        private void RemoveVolume()
        {
            // The page removes the row, then updates the add button and the error flag.
            _storageLocationsPageViewModel.RemoveVolume(this);
        }

        /**
         * Error Handling
         */
        public string Error
        {
            get { return null; }
        }

        public string this[string columnName]
        {
            get
            {
                string result = null;

                switch (columnName)
                {
                    case "Path":
                        // Volume rows pass true to the validator, where the exports path passes
                        // false.
                        result = PathValidator.ValidatePathNonRemovable(Path, _bundleModel, true);
                        break;
                    default:
                        result = null;
                        break;
                }

                return result;
            }
        }
    }
}
