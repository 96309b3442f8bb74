/*
 * Runs the wizard page where the recording and exports folders are chosen, storing both directly
 * on the shared BundleModel. On the first navigation it proposes folders on the drive with the
 * most free space, unless that is the system drive. It also probes the HTTPS and RTSP ports; a
 * busy port marks a conflict and relabels the Next button. Each folder change starts a background
 * check for a removable drive. Next asks for confirmation when either folder is removable, then
 * goes to the port page if there is a conflict and to the progress page if not.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;
using CustomBundleUI.Core;
using CustomBundleUI.Controls;
using CustomBundleUI.Properties;
using Microsoft.Practices.Prism.Commands;

namespace CustomBundleUI.ViewModels
{
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class ProServerConfigurationPageViewModel : WizardPageViewModel
    {
        /// <summary>
        /// Guards OnNavigateTo so the default folders and the port probe happen only on the first
        /// visit; later visits keep the user's choices.
        /// </summary>
        private bool _isInitialized;
        private string _nextButtonText;
        /// <summary>
        /// Set only in OnNavigateTo; Next reads it to choose the port page over the progress page.
        /// </summary>
        private bool _detectedPortConflicts;
        private bool _isExportsDriveRemoveable;
        private bool _isRecordingDriveRemovable;

        [ImportingConstructor]
        public ProServerConfigurationPageViewModel(
            IUIInteractionService uiService,
            ViewNavigator nav,
            BundleModel model)
            : base(uiService, nav, model)
        {
            _isInitialized = false;
            _detectedPortConflicts = false;
            _isExportsDriveRemoveable = false;
            _isRecordingDriveRemovable = false;
            // The install text fits the no-conflict case, where Next leads straight to progress; a
            // detected conflict swaps in the plain next text.
            _nextButtonText = Resources.strInstallButtonText;
            CancelCommand = new DelegateCommand(Cancel);
            BackCommand = new DelegateCommand(Back);
            NextCommand = new DelegateCommand(Next);
            BrowseExportsFolderCommand = new DelegateCommand(SelectExportsFolder);
            BrowseRecordingFolderCommand = new DelegateCommand(SelectRecordingRootFolder);
        }

        public string RecordingDirectory
        {
            get => Model.RecordingFolder;
            set
            {
                Model.RecordingFolder = value;
                OnPropertyChanged(nameof(RecordingDirectory));
                // Null or empty paths skip the drive check, so the removable flag keeps its last
                // value.
                if (!string.IsNullOrEmpty(value))
                {
                    // The check runs on the thread pool and is not awaited, so the flag updates
                    // after the setter returns.
                    SetIsRecordingDriveRemovableAsync(value);
                }
            }
        }

        public bool IsRecordingDriveRemovable
        {
            get => _isRecordingDriveRemovable;
            private set => SetProperty(ref _isRecordingDriveRemovable, value);
        }

        public string ExportsDirectory
        {
            get => Model.ExportsFolder;
            set
            {
                Model.ExportsFolder = value;
                OnPropertyChanged(nameof(ExportsDirectory));
                if (!string.IsNullOrEmpty(value))
                {
                    SetIsExportsDriveRemoveableAsync(value);
                }
            }
        }

        public bool IsExportsDriveRemoveable
        {
            get => _isExportsDriveRemoveable;
            private set => SetProperty(ref _isExportsDriveRemoveable, value);
        }

        public string NextButtonText
        {
            get => _nextButtonText;
            set
            {
                if (_nextButtonText != value)
                {
                    SetProperty(ref _nextButtonText, value);
                }
            }
        }

        public ICommand CancelCommand { get; private set; }

        public ICommand BackCommand { get; private set; }

        public ICommand NextCommand { get; private set; }

        public ICommand BrowseRecordingFolderCommand { get; private set; }

        public ICommand BrowseExportsFolderCommand { get; private set; }

        private void Cancel()
        {
            UIService.ShowExitDialog();
        }

        private void Back()
        {
            ViewNavigator.ShowPreviousPage();
        }

        private async void Next()
        {
            var title = Resources.strContinueQuestion;
            var message = Resources.strExternalDriveConfirmationMsg;
            // Because && binds before ||, the dialog is skipped when neither folder is removable;
            // otherwise the dialog's answer decides. For example, exports on a removable drive
            // shows the dialog, and declining leaves the user on this page.
            var continueInstallation = !IsExportsDriveRemoveable && !IsRecordingDriveRemovable ||
                                       await UIService.ShowConfirmationDialog(title, message);
            if (continueInstallation)
            {
                if (_detectedPortConflicts)
                {
                    ViewNavigator.ShowPortConfigurationPage();
                    Model.LogStandard("Requested to show PortConfigurationPage");
                    // Returning here keeps the progress page from also being shown.
                    return;
                }

                ViewNavigator.ShowProgressPage();
            }       
        }

        private void SelectRecordingRootFolder()
        {
            UIService.RunOnUIThreadAsync(() =>
            {
                // The current folder is passed to the dialog, and assigning through the property
                // updates the model and restarts the removable check.
                RecordingDirectory = UIService.OpenFileBrowseDialog(
                    Resources.strSelectRecordingFolder, RecordingDirectory);
            });
        }

        private void SelectExportsFolder()
        {
            UIService.RunOnUIThreadAsync(() =>
            {
                ExportsDirectory = UIService.OpenFileBrowseDialog(Resources.strSelectExportsFolder, ExportsDirectory);
            });
        }

        public override void OnNavigateTo()
        {
            UIService.RunOnUIThreadAsync(() =>
            {
                if (!_isInitialized)
                {
                    var mostFreeSpaceDrive = DriveUtils.GetDriveWithMostAvailableSpace();
                    if (DriveUtils.IsSystemDrive(mostFreeSpaceDrive))
                    {
                        // Reassigning the model's own values runs the setters, so change
                        // notifications fire and removable checks start for the defaults.
                        RecordingDirectory = Model.RecordingFolder;
                        ExportsDirectory = Model.ExportsFolder;
                    }
                    else
                    {
                        // For example, a drive named D:\ gives D:\ProServer\Recordings, since
                        // Path.Combine joins the drive root and the relative subpath.
                        RecordingDirectory = Path.Combine(mostFreeSpaceDrive.Name, "ProServer\\Recordings");
                        ExportsDirectory = Path.Combine(mostFreeSpaceDrive.Name, "ProServer\\Exports");
                    }
                    if (DoPortsConflict())
                    {
                        _detectedPortConflicts = true;
                        NextButtonText = Resources.strNextButtonText;
                        Model.LogStandard("Detected ProServer port conflict, enabling PortConfigurationPage");
                    }
                    _isInitialized = true;
                }
            });
        }

        /// <summary>
        /// Either port being unavailable counts as a conflict; the RTSP port is only probed when
        /// the HTTPS port is free.
        /// </summary>
        private bool DoPortsConflict() => !NetworkUtils.IsTcpPortAvailable(Model.HttpsPort)
                                          || !NetworkUtils.IsTcpPortAvailable(Model.RtspPort);

        private void SetIsExportsDriveRemoveableAsync(string path)
        {
            // Runs the drive query off the calling thread; the private setter raises the change
            // notification when it finishes.
            Task.Run(() => IsExportsDriveRemoveable = DriveUtils.IsPathOnRemoveableDrive(path));
        }

        private void SetIsRecordingDriveRemovableAsync(string path)
        {
            Task.Run(() => IsRecordingDriveRemovable = DriveUtils.IsPathOnRemoveableDrive(path));
        }
    }
}
