/*
 * Captures the current frame of a video cell and writes it to disk as PNG or JPEG. The command
 * checks the cell's state first, then either saves straight into the preferred snapshot folder or,
 * when auto-save is off, opens a save dialog through the cell's dispatcher. Both paths build a
 * file name from the data source name and the playback position, wait a bounded time for the
 * frame, and end in SaveSnapshot. Initialize must run before the command can act. A failed
 * auto-save raises a dialog whose buttons lead to the file dialog or the preferences window, and a
 * logoff closes that dialog.
 */
using System;
using Dranetia.Phoenix.Interfaces.Overlays;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Playback.Managers;
using Dranetia.Phoenix.UI.Prime.User;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Phoenix.UI.Messages;
using Dranetia.Serenity.Interfaces;
using Dranetia.Phoenix.Common.Windows;
using System.Text.RegularExpressions;
using System.IO;
using Dranetia.Phoenix.Common.Logging;
using System.Windows.Forms;
using Path = System.IO.Path;
using Dranetia.Serenity.Interfaces.Custom;

namespace Dranetia.Phoenix.UI.Cell
{
    public class SnapshotViewModel : SeViewModelBase
    {
        /// <summary>
        /// Upper bound on how long either save path waits for a frame.
        /// </summary>
        private static readonly TimeSpan MAX_SNAPSHOT_WAIT = TimeSpan.FromSeconds(3);

        const string SNAPSHOT_PNG_EXTENSION = ".png";
        const string SNAPSHOT_JPG_EXTENSION = ".jpg";
        private readonly IGlobalWindowManager _globalWindowManager; 
        private Snapshotter _snapshotter;

        private IWorkspaceManager _workspaceManager;
        protected IPlaybackManager _playbackManager;
        protected ISerDataSource _dataSource;
        private VideoCellViewModelBase _videoCellViewModelBase;
        /// <summary>
        /// Kept so that OnUserLoggedOff can close the invalid-path dialog if it is still open.
        /// </summary>
        private ConfirmationDialogViewModel _configDialogViewModel;

        private IDispatcher _dispatcher;

        public SnapshotViewModel(IGlobalWindowManager globalWindowManager)
        {
            SnapshotCommand = new RelayCommand(ExecuteSnapshotCommand, CanExecuteSnapshotCommand);
            _globalWindowManager = globalWindowManager;
            Messenger.Default.Register<UserLogoffMessage>(this, OnUserLoggedOff);
        }

        public RelayCommand SnapshotCommand { get; private set; }

        public void Initialize(IPlaybackManager playbackManager, ISerDataSource dataSource, Snapshotter snapshotter, IWorkspaceManager workspaceManager, VideoCellViewModelBase videoCellViewModelBase)
        {
            _playbackManager = playbackManager;
            _dataSource = dataSource;
            _snapshotter = snapshotter;
            _workspaceManager = workspaceManager;
            _videoCellViewModelBase = videoCellViewModelBase;
            _dispatcher = _videoCellViewModelBase.Dispatcher;
        }

        public async void SaveSnapShotCommand()
        {
            try
            {
                // Before Initialize the cell is null and this check is false, so nothing happens;
                // it is also false while the cell reports that snapshots must be disabled for a
                // stream error.
                if (!CanExecuteSnapshotCommand()) return;
                _videoCellViewModelBase.IsSnapshotSaved = false;

                // With auto-save off, the file dialog path takes over completely and this method
                // ends here.
                if (!_workspaceManager.UserPreferences.AutoSaveSnapshots)
                {
                    _dispatcher.Dispatch(() => { SaveSnapshotWithFileDlg(); });                    
                    return;
                }

                string target = String.Empty;
                BitmapSource snapshot = null;
                DateTime position;
                // A cell in a sync group takes its time from the shared sync manager, otherwise
                // from its own playback manager.
                if (_videoCellViewModelBase.IsInSyncGroup)
                    position = _videoCellViewModelBase.SyncPlaybackManager.Position;
                else
                    position = _playbackManager.Position;
                string name = _dataSource.Name + "_" + position.ToLocalTime();
                string fileExtension = _workspaceManager.UserPreferences.SnapshotFileFormat == SnapshotFileFormat.JPEG ? SNAPSHOT_JPG_EXTENSION : SNAPSHOT_PNG_EXTENSION;
                // Each of \ / : * ? " < > | becomes a dot, so a name such as Lobby:East with the
                // PNG format gives Lobby.East.png.
                string snapshotFileName = Regex.Replace(name, @"[\\\/:\*\?""<>|]", ".") + fileExtension;            

                 var cancelTokSrc = new System.Threading.CancellationTokenSource();
                 try
                 {
                     // If the awaited call ends in TaskCanceledException, the token is cancelled
                     // and snapshot stays null, which leads to the failure dialog below.
                     snapshot = await _snapshotter.TakeSnapshotAsync(true, cancelTokSrc.Token).WithTimeout(MAX_SNAPSHOT_WAIT);
                 }
                 catch (System.Threading.Tasks.TaskCanceledException)
                 {
                     Log.Debug("Timeout fetching snapshot");
                     cancelTokSrc.Cancel();
                 }

                 // A missing frame and a missing folder both show the same invalid-path dialog,
                 // and target then stays empty so nothing is written.
                 if (snapshot != null && Directory.Exists(_workspaceManager.UserPreferences.SnapshotFolderPath))
                 {
                     string filePath = Path.Combine(_workspaceManager.UserPreferences.SnapshotFolderPath, snapshotFileName);
                     target = filePath;
                 }
                 else
                 {
                     SaveSnapshotFailedDlg();
                 }

                if (String.IsNullOrEmpty(target))
                     return;

                 SaveSnapshot(snapshot, target);
            }
            catch (Exception ex)
            {
                // In this path an exception shows an error dialog as well as being logged, while
                // the file dialog path only logs.
                var viewModel = new ErrorDialogViewModel(PhoenixStrings.ErrorLabel, null, PhoenixStrings.SaveSnapshotFailedErrorMsg,300);
                _globalWindowManager.ShowErrorDialog(viewModel);
                Log.DebugException("Failed to save snapshot.", ex);
            }
        }

        public void SaveSnapshotFailedDlg()
        {


            // Browse restarts the save through the file dialog, OK opens user preferences so the
            // folder can be set, and Cancel only closes.
            var buttons = new DialogButtonModel[]
                {
                    new DialogButtonModel(PhoenixStrings.BrowseButton, new RelayCommand(BrowseForSnapshotFile)),
                    new DialogButtonModel(PhoenixStrings.OkButton, new RelayCommand(OpenUserPreferences)),
                    new DialogButtonCancel(PhoenixStrings.CancelButton, null)
                };

            _configDialogViewModel = new ConfirmationDialogViewModel(PhoenixStrings.SaveSnapshotFailedTitle, PhoenixStrings.InvalidSnapshotPathText, buttons);
            _globalWindowManager.ShowConfirmationDialog(_configDialogViewModel);
        }

        private void OnUserLoggedOff(UserLogoffMessage msg)
        {
            if (_configDialogViewModel != null)
                _configDialogViewModel.CloseDialog();
        }

        public async void SaveSnapshotWithFileDlg()
        {
            try
            {
                string target = String.Empty;
                SaveFileDialog dialog = new SaveFileDialog();

                DateTime position;
                if (_videoCellViewModelBase.IsInSyncGroup)
                    position = _videoCellViewModelBase.SyncPlaybackManager.Position;
                else
                    position = _playbackManager.Position;

                string name = _dataSource.Name + "_" + position.ToLocalTime();
                dialog.FileName = Regex.Replace(name, @"[\\\/:\*\?""<>|]", ".");
               
                BitmapSource snapshot = null;
                var cancelTokSrc = new System.Threading.CancellationTokenSource();
                
                try
                {
                    snapshot = await _snapshotter.TakeSnapshotAsync(true, cancelTokSrc.Token).WithTimeout(MAX_SNAPSHOT_WAIT);
                }
                catch (System.Threading.Tasks.TaskCanceledException)
                {
                    Log.Debug("Timeout fetching snapshot");
                    cancelTokSrc.Cancel();
                    // Unlike the auto-save path, a timeout here returns without any dialog.
                    return;
                }

                dialog.Filter = "png files (*.png)|*.png|jpeg files (*.jpg)|*.jpg|All files (*.*)|*.*";
                // FilterIndex is one-based, so 2 selects the jpeg entry of the filter above and 1
                // the png entry.
                dialog.FilterIndex = _workspaceManager.UserPreferences.SnapshotFileFormat == SnapshotFileFormat.JPEG ? 2 : 1;
                dialog.RestoreDirectory = true;

                // The true and false DialogEnterMessage pair brackets the modal dialog, which is
                // shown through the dispatcher so its result comes back here.
                Messenger.Default.Send(new DialogEnterMessage(true));
                if (_dispatcher.Dispatch<DialogResult>(() => { return dialog.ShowDialog(); }) == DialogResult.OK)
                {
                    target = dialog.FileName;
                }
                Messenger.Default.Send(new DialogEnterMessage(false));

                // Cancelling the dialog leaves target empty, so nothing is saved.
                if (String.IsNullOrEmpty(target))
                    return;

                SaveSnapshot(snapshot, target);
            }
            catch (Exception ex)
            {
                Log.DebugException("Failed to save snapshot.", ex);
            }
        }

        /// <summary>
        /// Writes JPEG data for a .jpg path and PNG data otherwise, and File.Create overwrites an
        /// existing file.
        /// </summary>
        public void SaveSnapshot(BitmapSource snapshot, string savePath)
        {
            // The extension check ignores case, so photo.JPG gets JPEG data, while photo.jpeg or a
            // path with no extension gets PNG data.
            BitmapEncoder pngBitmapEncoder = string.Equals(Path.GetExtension(savePath), SNAPSHOT_JPG_EXTENSION, StringComparison.OrdinalIgnoreCase) ? (BitmapEncoder)new JpegBitmapEncoder() : new PngBitmapEncoder();
            BitmapFrame frame = BitmapFrame.Create(snapshot);
            pngBitmapEncoder.Frames.Add(frame);

            using (var stream = File.Create(savePath))
            {
                pngBitmapEncoder.Save(stream);
                // IsSnapshotSaved becomes true only after Save returns without throwing, and is
                // reset right after.
                _videoCellViewModelBase.IsSnapshotSaved = true;
                _videoCellViewModelBase.IsSnapshotSaved = false;
            }
        }

        private void ExecuteSnapshotCommand()
        {            
            SaveSnapShotCommand();
        }

        private bool CanExecuteSnapshotCommand()
        {
            var viewModel = _videoCellViewModelBase;
            return (viewModel != null && !viewModel.ShouldDisableBookmarkAndSnapshotOnStreamError);
        }

        private void BrowseForSnapshotFile()
        {
            SaveSnapshotWithFileDlg();
        }

        private void OpenUserPreferences()
        { 
            // The preferences view model comes from the locator and is given the current user
            // before the window opens.
            var vm = ViewModelLocator.LocateViewModel<UserPreferencesWindowViewModel>();
            vm.User = _workspaceManager.CurrentUser;
            _globalWindowManager.ShowUserPreferencesWindow(vm);
        }
    }
}
