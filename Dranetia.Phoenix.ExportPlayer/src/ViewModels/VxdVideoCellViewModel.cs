/*
 * Backs a video cell for export playback by exposing the loaded clip, shared state and zoom map.
 * It drives digital pan-tilt-zoom by moving the zoom map's crop rectangle and zoom level. Digital
 * PTZ is allowed only for clips whose export type is Default. Entering or leaving the mode
 * switches the picture-in-picture and its snapshot timer and broadcasts a
 * DigitalPtzModeChangedMessage. Pan and zoom commands do nothing unless the mode is on and a zoom
 * map is set. The immersive cell layout commands go through a PtzOptera built fresh from the
 * shared state on each call, and the resulting layout is cached locally.
 */
using System;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.ExportPlayer.DataTypes;
using Dranetia.Phoenix.ExportPlayer.Messages;
using Dranetia.Phoenix.ExportPlayer.Services.PlaybackManager;
using Dranetia.Phoenix.ExportPlayer.Services.VxdPlayer.Ptz;
using Dranetia.Phoenix.ExportPlayer.Services.VxdPlayer.States;
using Dranetia.Phoenix.UI.Tucson.Controls;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema;
using Dranetia.Phoenix.UI.ViewModel;
using GalaSoft.MvvmLight.Messaging;

namespace Dranetia.Phoenix.ExportPlayer.ViewModels
{
    /// <summary>
    /// VxdVideoCellViewModel
    /// </summary>
    public class VxdVideoCellViewModel : CommonViewModelBase, IHaveTucsonController
    {
        /// <summary>
        /// Null means no file is loaded. This value drives IsFileLoaded, IsDigitalPtzAllowed and
        /// CameraType.
        /// </summary>
        private ExportClipFileInfo _currentClip;

        private SharedState _sharedState;

        private ZoomMapViewModel _zoomMapViewModel;

        private bool _isDigitalPtzMode;

        public IExportPlaybackManager _playbackManager;


        /// <summary>
        /// Toggles digital Ptz Mode
        /// </summary>
        public RelayCommand ToggleDigitalPtzModeCommand { get; }

        /// <summary>
        /// Digital Ptz Zoom In Command
        /// </summary>
        public RelayCommand DigitalPtzZoomInCommand { get; }

        /// <summary>
        /// Digital Ptz Zoom Out Command
        /// </summary>
        public RelayCommand DigitalPtzZoomOutCommand { get; }

        /// <summary>
        /// Digital Ptz Pan Up Command
        /// </summary>
        public RelayCommand DigitalPtzUpCommand { get; }

        /// <summary>
        /// Digital Ptz Pan Down Command
        /// </summary>
        public RelayCommand DigitalPtzDownCommand { get; }

        /// <summary>
        /// Digital Ptz Pan Left Command
        /// </summary>
        public RelayCommand DigitalPtzLeftCommand { get; }

        /// <summary>
        /// Digital Ptz Pan Right Command
        /// </summary>
        public RelayCommand DigitalPtzRightCommand { get; }

        /// <summary>
        /// Gets the SetImmersiveCellLayoutCommand
        /// </summary>
        public IAsyncCommand SetImmersiveCellLayoutCommand { get; private set; }

        /// <summary>
        /// Gets the CellLayout Command
        /// </summary>
        public RelayCommand GetImmersiveCellLayoutCommand { get; private set; }

        /// <summary>
        /// Cached layout, starting at Single. The set command compares against it to skip repeated
        /// requests.
        /// </summary>
        private CellLayout _cellLayout = CellLayout.Single;

        /// <summary>
        /// Constructor
        /// </summary>
        public VxdVideoCellViewModel()
        {
            _isDigitalPtzMode = false;
            _currentClip = null;
            _sharedState = null;
            _zoomMapViewModel = null;
            ToggleDigitalPtzModeCommand = new RelayCommand(ExecuteToggleDigitalPtzMode);
            DigitalPtzZoomInCommand = new RelayCommand(ExecuteDigitalPtzZoomInCommand);
            DigitalPtzZoomOutCommand = new RelayCommand(ExecuteDigitalPtzZoomOutCommand);
            DigitalPtzUpCommand = new RelayCommand(ExecuteDigitalPtzUpCommand);
            DigitalPtzDownCommand = new RelayCommand(ExecuteDigitalPtzDownCommand);
            DigitalPtzLeftCommand = new RelayCommand(ExecuteDigitalPtzLeftCommand);
            DigitalPtzRightCommand = new RelayCommand(ExecuteDigitalPtzRightCommand);
            SetImmersiveCellLayoutCommand = new AsyncDelegateCommand<CellLayout>(ExecuteSetImmersiveCellLayoutCommand);
            // The get command is async, but RelayCommand takes a synchronous action, so the task
            // is started through RunAsync and not awaited.
            GetImmersiveCellLayoutCommand = new RelayCommand(() => ExecuteGetImmersiveCellLayoutCommand().RunAsync());
        }

             /// <summary>
        /// ZoomMapViewModel property
        /// </summary>
        public ZoomMapViewModel ZoomMapViewModel
        {
            get { return _zoomMapViewModel; }
            set
            {
                _zoomMapViewModel = value;
                NotifyPropertyChanged(nameof(ZoomMapViewModel));
            }
        }

        /// <summary>
        /// Property exposes the instance of the <see cref="IExportPlaybackManager"/> instance
        /// that is in control of this player.
        /// </summary>
        public IExportPlaybackManager PlaybackManager
        {
            get => _playbackManager;
            set
            {
                // Null is ignored, so once a manager has been set this property cannot clear it.
                if (value != null)
                {
                    _playbackManager = value;
                    NotifyPropertyChanged(nameof(PlaybackManager));
                }
            }
        }

 
        public IElement VxdOverlayPanel { get; set; }

        /// <summary>
        /// Gets or sets the current clip (and what's loaded in the player)
        /// </summary>
        public ExportClipFileInfo CurrentClip
        {
            get => _currentClip; set
            {
                // Set raises the change for CurrentClip itself. The extra notifications refresh
                // the derived properties that are computed from the clip.
                Set(ref _currentClip, value);
                NotifyPropertyChanged(nameof(IsFileLoaded));
                NotifyPropertyChanged(nameof(IsDigitalPtzAllowed));
                NotifyPropertyChanged(nameof(CameraType));
            }
        }

        /// <summary>
        /// Gets or sets the shared state
        /// </summary>
        public SharedState SharedState
        {
            get => _sharedState;
            set
            {
                Set(ref _sharedState, value);
            }
        }

        /// <summary>
        /// Camera type
        /// </summary>
        public ExportType CameraType => CurrentClip?.Metadata.GetExportType() ?? ExportType.None;

        /// <summary>
        /// Whether a file is loaded
        /// </summary>
        public bool IsFileLoaded => CurrentClip != null;

        /// <summary>
        /// Gets or sets whether the Digital Ptz Mode is On
        /// </summary>
        public bool IsDigitalPtzMode
        {
            get => _isDigitalPtzMode;
            set
            {
                Set(ref _isDigitalPtzMode, value);
            }
        }

        /// <summary>
        ///  Gets whether Digital Ptz is allowed
        /// </summary>
        public bool IsDigitalPtzAllowed => IsFileLoaded && CurrentClip?.Metadata.GetExportType() == ExportType.Default;

        /// <summary>
        /// Any exception is discarded, so the calling command always returns normally.
        /// </summary>
        private void UpdateCropBounds(System.Windows.Point center)
        {
            try
            {
                ZoomMapViewModel?.UpdateCropBounds(center);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The requested level first passes through PtzDigital.AdjustZoomLevel. It is applied only
        /// if the adjusted value differs from the current zoom, and the crop is then recomputed
        /// around the existing crop centre. If the adjusted value equals the current zoom, nothing
        /// changes.
        /// </summary>
        private void UpdateZoomLevel(double level)
        {
            try
            {
                double ZL = PtzDigital.AdjustZoomLevel(level);
                if ((ZoomMapViewModel != null) && (ZoomMapViewModel.ZoomLevel != ZL))
                {
                    ZoomMapViewModel.ZoomLevel = ZL;
                    UpdateCropBounds(ZoomMapViewModel.CropBounds.GetCenter());
                }
            }
            catch (Exception)
            {
            }
        }

        private void ExecuteDigitalPtzZoomInCommand()
        {
            if (IsDigitalPtzMode)
            {
                if (ZoomMapViewModel != null)
                {
                    // Each press asks for 0.15 more zoom. For example, 1.0 becomes a request for
                    // 1.15, which still goes through the adjustment.
                    double ZL = ZoomMapViewModel.ZoomLevel + 0.15;
                    UpdateZoomLevel(ZL); 
                }
            }
        }

        private void ExecuteDigitalPtzZoomOutCommand()
        {
            if (IsDigitalPtzMode)
            {
                if (ZoomMapViewModel != null)
                {
                    double ZL = ZoomMapViewModel.ZoomLevel - 0.15;
                    UpdateZoomLevel(ZL);
                }
            }
        }

        private void ExecuteDigitalPtzUpCommand()
        {
            if (IsDigitalPtzMode)
            {
                if (ZoomMapViewModel != null)
                {
                    // Crop coordinates are fractions of the frame, with (0,0,1,1) being the whole
                    // image, so 0.03 is 3% of the height. Y grows downward, so subtracting moves
                    // the view up. For example, a centre of (0.5, 0.5) becomes (0.5, 0.47).
                    var center = ZoomMapViewModel.CropBounds.GetCenter();
                    var y = (double)(center.Y - 0.03);
                    var newCenter = new System.Windows.Point(center.X, y);
                    UpdateCropBounds(newCenter);
                }
            }
        }

        private void ExecuteDigitalPtzDownCommand()
        {
            if (IsDigitalPtzMode)
            {
                if (ZoomMapViewModel != null)
                {
                    var center = ZoomMapViewModel.CropBounds.GetCenter();
                    var y = (double)(center.Y + 0.03);
                    var newCenter = new System.Windows.Point(center.X, y);
                    UpdateCropBounds(newCenter);
                }
            }
        }

        private void ExecuteDigitalPtzLeftCommand()
        {
            if (IsDigitalPtzMode)
            {
                if (ZoomMapViewModel != null)
                {
                    var center = ZoomMapViewModel.CropBounds.GetCenter();
                    // Shifts the centre left by 3% of the frame width. For example, an x of 0.5
                    // becomes 0.47.
                    var x = (double)(center.X - 0.03);
                    var newCenter = new System.Windows.Point(x, center.Y);
                    UpdateCropBounds(newCenter);
                }
            }
        }

        private void ExecuteDigitalPtzRightCommand()
        {
            if (IsDigitalPtzMode)
            {
                if (ZoomMapViewModel != null)
                {
                    var center = ZoomMapViewModel.CropBounds.GetCenter();
                    var x = (double)(center.X + 0.03);
                    var newCenter = new System.Windows.Point(x, center.Y);
                    UpdateCropBounds(newCenter);
                }
            }
        }

        /// <summary>
        /// Without a clip or zoom map, the mode is forced off, and the change is announced only if
        /// the mode had been on. Otherwise the mode takes the value of IsDigitalPtzAllowed. A
        /// non-Default clip therefore leaves it off, but the message is still sent.
        /// </summary>
        private void EnterDigitalPtzMode()
        {
            if (CurrentClip == null || ZoomMapViewModel == null)
            {
                if (IsDigitalPtzMode)
                {
                    IsDigitalPtzMode = false;
                    Messenger.Default.Send(new DigitalPtzModeChangedMessage(IsDigitalPtzMode));
                }
                return;
            }
            IsDigitalPtzMode = IsDigitalPtzAllowed;

            if (IsDigitalPtzMode == true)
            {
                ZoomMapViewModel.ShowPictureInPicture = true;
                ZoomMapViewModel.StartSnapShotTimer();
            }

            Messenger.Default.Send(new DigitalPtzModeChangedMessage(IsDigitalPtzMode));
        }

        /// <summary>
        /// Exit Digital PZT Mode
        /// </summary>
        public void ExitDigitalPtzMode()
        {
            // Without a clip, the mode is only switched off, and the change is announced only if
            // it had been on.
            if (CurrentClip == null)
            {
                if (IsDigitalPtzMode)
                {
                    IsDigitalPtzMode = false;
                    Messenger.Default.Send(new DigitalPtzModeChangedMessage(IsDigitalPtzMode));
                }
                return;
            }
            
            IsDigitalPtzMode = false;

            // Resets the overlay to the full frame so it no longer draws against the zoomed crop.
            if (VxdOverlayPanel is OverlayPanel overlayPanel)
            {
                overlayPanel.CropBounds = new System.Windows.Rect(0, 0, 1, 1);
            }

            if (ZoomMapViewModel != null)
            {
                // The zoom map returns to the full frame at zoom 1, which puts the crop centre at
                // (0.5, 0.5). The snapshot timer and picture-in-picture are stopped after that.
                // The message is sent even when there is no zoom map.
                ZoomMapViewModel.CropBounds = new System.Windows.Rect(0, 0, 1, 1);
                ZoomMapViewModel.ZoomLevel = 1;
                UpdateCropBounds(ZoomMapViewModel.CropBounds.GetCenter());
                
                ZoomMapViewModel.StopSnapShotTimer();
                ZoomMapViewModel.ShowPictureInPicture = false;

            }
            Messenger.Default.Send(new DigitalPtzModeChangedMessage(IsDigitalPtzMode));
        }

        /// <summary>
        /// Does nothing until a clip is loaded. Which way the toggle goes depends on the current
        /// mode flag.
        /// </summary>
        private void ExecuteToggleDigitalPtzMode()
        {
            if (CurrentClip == null)
            {
                return;
            }

            if (IsDigitalPtzMode == true)
            {
                ExitDigitalPtzMode();
            }
            else
            {
                EnterDigitalPtzMode();
            }
        }

        /// <summary>
        /// Gets or sets the Cell Layout
        /// </summary>
        public CellLayout CellLayout
        {
            get => _cellLayout;
            set => Set(ref _cellLayout, value);
        }

        /// <summary>
        /// Gets the <see cref="TucsonController"/>
        /// </summary>
        public ITucsonController TucsonController => SharedState?.TucsonController;

        /// <summary>
        /// Skipped when the requested layout matches the cached one. A failure is logged as a
        /// warning and leaves the cached layout unchanged.
        /// </summary>
        private async Task ExecuteSetImmersiveCellLayoutCommand(CellLayout cellLayout)
        {
            if (_cellLayout == cellLayout)
            {
                Log.Debug($"Cell Layout already set to {cellLayout}");
                return;
            }

            Log.Debug($"Setting Cell Layout to {cellLayout}...");

            try
            {
                var optera = new PtzOptera(SharedState);
                // The cached value is updated as soon as the layout is requested.
                optera.SetImmersiveCellLayout(cellLayout);
                CellLayout = cellLayout;
            }
            catch (Exception e)
            {
                Log.WarnException("Exception while setting the cell layout", e);
            }
        }

        /// <summary>
        /// The cached layout is overwritten only when the camera returns a value. An empty result
        /// or an exception keeps the previous layout.
        /// </summary>
        private async Task ExecuteGetImmersiveCellLayoutCommand()
        {
            Log.Debug("Getting Cell Layout...");

            try
            {
                var optera = new PtzOptera(SharedState);
                var result = await optera.GetImmersiveCellLayout();

                // Update local values
                if (result.HasValue)
                {
                    CellLayout = result.Value;

                    Log.Debug($"Got Cell Layout {CellLayout}");
                }
            }
            catch (Exception e)
            {
                Log.WarnException("Exception while getting the cell layout", e);
            }
        }
    }
}
