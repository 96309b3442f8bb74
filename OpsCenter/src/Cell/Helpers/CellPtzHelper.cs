/*
 * Chooses and holds the PTZ controller for a video cell and sends the user's PTZ commands to it.
 * LoadPtzController builds a primary controller from the data source's device type:
 * Serenity-backed for optical, immersive for immersive and dewarped, digital for digital. Optical
 * devices also get a digital secondary controller, and the Switch methods move the public
 * PtzController between primary and secondary after stopping the outgoing one. Focus, iris, zoom
 * and home commands go through DoPtz, which does nothing unless the cell reports PTZ status and
 * absorbs HTTP and Serenity exceptions. Two flags shared by the zoom methods defer a stop that
 * arrives while a zoom-begin call is still being awaited. Started and stopped events from the
 * cached optical Serenity controller are raised again by this helper, and Dispose unhooks them and
 * shuts both controllers down.
 */
using System;
using System.Drawing;
using System.Net.Http;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.Interfaces.Devices;
using Dranetia.Phoenix.Interfaces.Ptz;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Cell.Ptz;
using Dranetia.Phoenix.UI.Cell.Ptz.Components;
using Dranetia.Phoenix.UI.Cell.Ptz.Digital;
using Dranetia.Phoenix.UI.Cell.Ptz.Immersive;
using Dranetia.Phoenix.UI.Cell.Ptz.Limited;
using Dranetia.Phoenix.UI.Cell.Ptz.Mouse;
using Dranetia.Phoenix.UI.Cell.Ptz.Serenity;
using Dranetia.Phoenix.UI.Cell.Util;
using Dranetia.Phoenix.UI.Tucson.Controls;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.Tucson.Core.Crop;
using Dranetia.Phoenix.UI.Tucson.Core.Immersive;
using Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema;
using Dranetia.Phoenix.UI.Tucson.Properties;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Serenity.Exceptions;
using Dranetia.Serenity.Interfaces;
using NodaTime;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.UI.Cell.Helpers
{
    public class CellPtzHelper : NotifyPropertyChangedBase, IDisposable
    {
        #region Fields
        private readonly ICanPtz _ptzAble;
        private readonly ICanMousePtz _mousePtzAble;
        private readonly ISecurityManager _securityManager;
        private readonly IWorkspaceManager _workspaceManager;
        private readonly ISchedulerFactory _schedulerFactory;
        private readonly IClock _clock;
        private readonly ImmersivePtzOperationsFactory _opsFactory;
        private readonly IHaveTucsonController _tucsonControllerProvider;
        private readonly IHaveElement _elementProvider;
        private readonly DigitalZoomNotificationManager _digitalZoomNotificationManager;
        private readonly IViewPort _viewPort;

        /// <summary>
        /// Starts as the null-object controller, so Stop and the command methods always have a
        /// non-null target before LoadPtzController runs and after Dispose.
        /// </summary>
        private IPtzController _ptzController = NullPtzController.Instance;
        public IPtzController PtzController
        {
            get => _ptzController;
            private set => Set(ref _ptzController, value);
        }

        /// <summary>
        /// The primary is chosen by device type. The secondary is assigned only in the optical
        /// branch of LoadPtzController and is otherwise left as it was.
        /// </summary>
        private IPtzController _primaryPtzController = NullPtzController.Instance;
        private IPtzController _secondaryPtzController = NullPtzController.Instance;

        /// <summary>
        /// Exposes _linkedSerPtzController, which LoadPtzController fills only for immersive
        /// devices and sets to null for every other device type. It is separate from
        /// _serPtzController, which belongs to the optical path.
        /// </summary>
        public ISerPtzController SerPtzController
        {
            get { return _linkedSerPtzController; }
            private set { Set(ref _linkedSerPtzController, value); }
        }

        /// <summary>
        /// The cached Serenity controller fetched while building an optical controller. Its
        /// PtzStarted and PtzStopped handlers must be removed before this field is replaced, which
        /// is why UnlinkPrimaryPtzEventHandlers reads it.
        /// </summary>
        private ISerPtzController _serPtzController;
        private ISerPtzController _linkedSerPtzController;

        /// <summary>
        /// Left false until a switch happens. SwitchToPrimaryPtzController sets it to true even
        /// when the data source is not PTZ, while SwitchToSecondaryPtzController clears it only
        /// when the data source is PTZ.
        /// </summary>
        public bool IsPrimaryControllerActive { get; private set; }

        public event EventHandler<PtzEventArgs> PtzStarted;
        public event EventHandler<PtzEventArgs> PtzStopped;

        /// <summary>
        /// _isZoomInProgress stays true while DoPtzZoomBegin awaits the zoom command.
        /// _sendStopAfterZoom records a ZoomEnd that arrives during that window so the stop can be
        /// sent afterwards.
        /// </summary>
        private bool _isZoomInProgress = false;
        private bool _sendStopAfterZoom = false;
        #endregion

        #region Lifecycle Methods

        /// <summary>
        /// The cell itself serves as the PTZ target, the mouse PTZ host, the Tucson controller
        /// provider and the element provider. Its ZoomMapViewModel is the viewport, and every other
        /// dependency comes from the environment.
        /// </summary>
        public CellPtzHelper(VideoCellViewModelBase cell, VideoCellEnvironment viewModelEnvironment) : this(cell, cell,
            viewModelEnvironment.SecurityManager, viewModelEnvironment.SchedulerFactory, viewModelEnvironment.Clock,
            viewModelEnvironment.ImmersivePtzOperationsFactory, viewModelEnvironment.DigitalZoomNotificationManager, cell, cell,
            cell.ZoomMapViewModel, viewModelEnvironment.WorkspaceManager)
        { }

        /// <summary>
        /// Only stores dependencies; no controller is built until LoadPtzController is called.
        /// </summary>
        public CellPtzHelper(ICanPtz ptzAble, ICanMousePtz mousePtzAble, ISecurityManager securityManager, ISchedulerFactory schedulerFactory, IClock clock, ImmersivePtzOperationsFactory opsFactory, DigitalZoomNotificationManager digitalZoomNotificationManager,
            IHaveTucsonController tucsonControllerProvider, IHaveElement elementProvider, IViewPort viewPort, IWorkspaceManager workspaceManager)
        {
            _ptzAble = ptzAble;
            _mousePtzAble = mousePtzAble;
            _securityManager = securityManager;
            _schedulerFactory = schedulerFactory;
            _clock = clock;
            _opsFactory = opsFactory;
            _tucsonControllerProvider = tucsonControllerProvider;
            _elementProvider = elementProvider;
            _digitalZoomNotificationManager = digitalZoomNotificationManager;
            _viewPort = viewPort;
            PtzController = NullPtzController.Instance;
            _workspaceManager = workspaceManager;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// For a device type not named in the switch, the primary controller from an earlier load
        /// is kept and published again, and SerPtzController becomes null.
        /// </summary>
        public async Task LoadPtzController(ISerDataSource dataSource, ISerDataInterface dataInterface)
        {
            // Runs first so that the old cached controller stops forwarding events before the
            // optical path overwrites _serPtzController.
            UnlinkPrimaryPtzEventHandlers();

            ISerPtzController serPtzController = null;

            switch (dataSource.DeviceInfo.DeviceType)
            {
                case StreamingDeviceType.Optical:
                    _primaryPtzController = await LoadSerenityPtzController(dataSource, dataInterface).ConfigureAwait(false);
                    _secondaryPtzController = LoadDigitalPtzController(dataSource);
                    break;
                case StreamingDeviceType.Immersive:
                case StreamingDeviceType.ImmersiveDeWarped:
                    _primaryPtzController = await LoadImmersivePtzController(dataSource).ConfigureAwait(false);
                    // The immersive path publishes the cached Serenity controller as
                    // SerPtzController but does not subscribe to its events.
                    serPtzController = await dataSource.GetPtzControllerFromCache().ConfigureAwait(false);
                    break;
                case StreamingDeviceType.Digital:
                    _primaryPtzController = LoadDigitalPtzController(dataSource);
                    break;
            }
            // Every load makes the primary controller active. IsPrimaryControllerActive is not
            // changed here.
            PtzController = _primaryPtzController;
            SerPtzController = serPtzController;
        }

        public async Task SwitchToSecondaryPtzController(ISerDataSource dataSource)
        {
            // During async call with switching streams previous PTZ controller can be init with new data source,
            // that's why we need to perform extra check to prevent showing PTZ arrows
            if (dataSource.IsPTZ)
            {
                // Stopping the outgoing controller before the swap halts any movement it started,
                // because it will no longer receive a stop command.
                await Stop().ConfigureAwait(false);
                PtzController = _secondaryPtzController;
                IsPrimaryControllerActive = false;
            }
        }

        public async Task SwitchToPrimaryPtzController(ISerDataSource dataSource)
        {
            IsPrimaryControllerActive = true;
            // During async call with switching streams previous PTZ controller can be init with new data source,
            // that's why we need to perform extra check to prevent showing PTZ arrows
            if (dataSource.IsPTZ)
            {
                await Stop().ConfigureAwait(false);
                // Resets the controller being left, normally the secondary, before the primary
                // takes over.
                PtzController.Reset();
                PtzController = _primaryPtzController;
            }
        }

        /// <summary>
        /// Always uses the primary controller, whichever controller is currently active.
        /// </summary>
        internal void CenterLinkedPtzCameras(System.Windows.Point point)
        {
            _primaryPtzController.Center(point, CenterOnPointMode.OperateMap, null);
        }

        /// <summary>
        /// Calls the controller directly instead of going through DoPtz, so it is not gated by
        /// IsPtzStatus and its exceptions reach the caller.
        /// </summary>
        public Task Stop()
        {
            return PtzController.Stop();
        }

        /// <summary>
        /// Restarts live playback with the smaller PTZ buffer setting;
        /// SwitchVideoToNormalLatencyMode restores the regular live buffer.
        /// </summary>
        public Task SwitchVideoToLowLatencyMode()
        {
            return ChangePlayParameter(PlayParameter.CreateLivePlayParameter(Phoenix.UI.Properties.Settings.Default.PtzLowLatencyBuffer));
        }

        public Task SwitchVideoToNormalLatencyMode()
        {
            return ChangePlayParameter(PlayParameter.CreateLivePlayParameter(Settings.Default.LiveBuffer));
        }

        public Task GoToPtzHomePreset()
        {
            return DoPtz(() => PtzController.GoToHome());
        }

        public Task IncreaseFocus()
        {
            return DoPtz(() => PtzController.Focus.FocusIn());
        }

        public Task DecreaseFocus()
        {
            return DoPtz(() => PtzController.Focus.FocusOut());
        }

        public Task StopFocus()
        {
            return DoPtz(() => PtzController.Focus.Stop());
        }

        public Task CloseIris()
        {
            return DoPtz(() => PtzController.Iris.Close());
        }

        public Task OpenIris()
        {
            return DoPtz(() => PtzController.Iris.Open());
        }

        public Task StopIris()
        {
            return DoPtz(() => PtzController.Iris.Stop());
        }

        /// <summary>
        /// If the mouse PTZ host declines the action, a completed task is returned and no zoom is
        /// sent.
        /// </summary>
        public Task ZoomInBegin()
        {
            if (!_mousePtzAble.OnPerformingUserPlaybackAction(UserPlaybackAction.PtzZoomingIn))
            {
                return Task.FromResult(false);
            }

            return DoPtzZoomBegin(() => PtzController.Zoom.ZoomIn());
        }

        public Task ZoomOutBegin()
        {
            if (!_mousePtzAble.OnPerformingUserPlaybackAction(UserPlaybackAction.PtzZoomingOut))
            {
                return Task.FromResult(false);
            }

            return DoPtzZoomBegin(() => PtzController.Zoom.ZoomOut());
        }

        public Task ZoomEnd()
        {
            if (!_mousePtzAble.OnPerformingUserPlaybackAction(UserPlaybackAction.PtzZoomEnding))
            {
                return Task.FromResult(false);
            }

            // A zoom-begin command is still being awaited: the stop is only recorded here, and
            // DoPtzZoomBegin sends it once that command finishes.
            if (_isZoomInProgress)
            {
                _sendStopAfterZoom = true;
                return Task.FromResult(false);
            }

            // Ends a zoom by stopping the whole controller, not only the zoom component.
            return DoPtz(() => PtzController.Stop());
        }
        #endregion

        #region Protected/Private Methods
        /// <summary>
        /// Replays the live stream with the given buffer. It does nothing when there is no Tucson
        /// controller, and any failure is logged at debug level and swallowed.
        /// </summary>
        private async Task ChangePlayParameter(PlayParameter playParameter)
        {
            try
            {
                var tuscon = _tucsonControllerProvider.TucsonController;
                if (tuscon != null)
                {
                    await tuscon.PlaybackController.Play(playParameter, false).ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
        }

        /// <summary>
        /// The Serenity protocol gets the limited pan/tilt and joystick components, and other
        /// protocols get the full ones. The controller is then initialized against the cached
        /// Serenity controller, and every failure path returns an ErrorPtzController wrapping the
        /// null controller instead of throwing.
        /// </summary>
        private async Task<IPtzController> LoadSerenityPtzController(ISerDataSource dataSource, ISerDataInterface dataInterface)
        {
            // One adapter provider is shared by all components of this controller.
            var serenityPtzAdapterProvider = new SerenityPtzAdapterProvider(dataSource, _securityManager);
            SerenityPtzController opticalPtzController;
            if (dataInterface.Protocol == StreamProtocol.Serenity)
            {
                opticalPtzController = new SerenityPtzController(_ptzAble.Id, _securityManager, _schedulerFactory,
                    serenityPtzAdapterProvider, new LimitedPanTiltComponent(_ptzAble.Id), new FocusComponent(serenityPtzAdapterProvider, _ptzAble.Id),
                    new IrisComponent(serenityPtzAdapterProvider, _ptzAble.Id),
                    new LockComponent(serenityPtzAdapterProvider, _ptzAble.Id, _schedulerFactory.GetUIScheduler(), _clock),
                    new LimitedJoystickComponent(serenityPtzAdapterProvider, _ptzAble.Id),
                    new SerenityZoomComponent(serenityPtzAdapterProvider, _ptzAble.Id, _schedulerFactory),
                    new CenterComponent(serenityPtzAdapterProvider, _ptzAble.Id),
                    new PresetsAndPatternsComponent(serenityPtzAdapterProvider));
            }
            else
            {
                opticalPtzController = new SerenityPtzController(_ptzAble.Id, _securityManager, _schedulerFactory,
                    serenityPtzAdapterProvider, new PanTiltComponent(serenityPtzAdapterProvider, _ptzAble.Id),
                    new FocusComponent(serenityPtzAdapterProvider, _ptzAble.Id), new IrisComponent(serenityPtzAdapterProvider, _ptzAble.Id),
                    new LockComponent(serenityPtzAdapterProvider, _ptzAble.Id, _schedulerFactory.GetUIScheduler(), _clock),
                    new SerenityJoystickComponent(serenityPtzAdapterProvider, _ptzAble.Id),
                    new SerenityZoomComponent(serenityPtzAdapterProvider, _ptzAble.Id, _schedulerFactory), new CenterComponent(serenityPtzAdapterProvider, _ptzAble.Id),
                    new PresetsAndPatternsComponent(serenityPtzAdapterProvider));
            }

            try
            {
                // The field is assigned before the null check, so the next
                // UnlinkPrimaryPtzEventHandlers sees it even when this load fails later; removing
                // a handler that was never added has no effect.
                _serPtzController = await dataSource.GetPtzControllerFromCache().ConfigureAwait(false);
                if (_serPtzController == null)
                {
                    return new ErrorPtzController(_ptzAble, NullPtzController.Instance);
                }
                await opticalPtzController.Initialize(_serPtzController).ConfigureAwait(false);
                if (_serPtzController == null)
                {
                    return new ErrorPtzController(_ptzAble, NullPtzController.Instance);
                }
                // Rotation is applied only when the video is actually rotated.
                if (_ptzAble.VideoRotation != VideoRotation.RotateNone)
                {
                    opticalPtzController.Rotate(_ptzAble.VideoRotation);
                }
                // Handlers are attached only on the success path, which is the only return that
                // hands back the optical controller.
                _serPtzController.PtzStarted += OnPtzStarted;
                _serPtzController.PtzStopped += OnPtzStopped;
                return opticalPtzController;
            }
            catch (AggregateException ex)
            {
                // The base exception is logged. Any other exception type falls to the next catch,
                // which returns an error controller without logging.
                Log.WarnException("Could not get PTZ controller.", ex.GetBaseException());
                return new ErrorPtzController(_ptzAble, NullPtzController.Instance);
            }
            catch
            {
                return new ErrorPtzController(_ptzAble, NullPtzController.Instance);
            }
        }

        /// <summary>
        /// Raised again with this helper as the sender, so subscribers do not depend on which
        /// Serenity controller is currently loaded.
        /// </summary>
        private void OnPtzStarted(object sender, PtzEventArgs e)
        {
            PtzStarted?.Invoke(this, e);
        }

        private void OnPtzStopped(object sender, PtzEventArgs e)
        {
            PtzStopped?.Invoke(this, e);
        }

        /// <summary>
        /// Returns the null controller when the cell has no Tucson controller. Otherwise it waits
        /// for VideoAdded before building. Focus, iris and lock are null components, and the
        /// initial split layout is parsed by name from user preferences: Enum.Parse throws for an
        /// unknown name, and nothing here catches it.
        /// </summary>
        private async Task<IPtzController> LoadImmersivePtzController(ISerDataSource dataSource)
        {
            if (_tucsonControllerProvider.TucsonController == null)
            {
                return NullPtzController.Instance;
            }

            // Lock on ordering track updates (within the WPF context) to avoid a potential race condition
            await _tucsonControllerProvider.TucsonController.VideoAdded.ConfigureAwait(false);
            // The linked PTZ operations from the cell go into the adapter provider so immersive
            // moves can drive linked cameras.
            var adapterProvider = new ImmersivePtzAdapterProvider(_tucsonControllerProvider, _opsFactory, dataSource, _ptzAble.LinkedPtzOperations);

            return new ImmersivePtzController(_ptzAble.Id,
                                              _schedulerFactory,
                                              adapterProvider,
                                              new PanTiltComponent(adapterProvider, _ptzAble.Id),
                                              new NullFocusComponent(),
                                              new NullIrisComponent(),
                                              new NullLockComponent(),
                                              new ImmersiveJoystickComponent(adapterProvider, _ptzAble.Id, _schedulerFactory),
                                              new ImmersiveZoomComponent(adapterProvider, _ptzAble.Id, _schedulerFactory, _mousePtzAble, _opsFactory),
                                              new ImmersiveSplitCellComponent(adapterProvider, _ptzAble.Id, _mousePtzAble, _opsFactory,
                                                    dataSource.DeviceInfo.DeviceType == StreamingDeviceType.Immersive,
                                                    (CellLayout)Enum.Parse(typeof(CellLayout), _workspaceManager.UserPreferences.InitialImmersiveCellLayout)),
                                              new CenterComponent(adapterProvider, _ptzAble.Id),
                                              new ImmersiveDragComponent(adapterProvider, _ptzAble.Id, _mousePtzAble, _opsFactory),
                                              _tucsonControllerProvider, _opsFactory, new PresetsAndPatternsComponent(adapterProvider));
        }

        /// <summary>
        /// Focus and iris are real components only when the embedded controller reports vfocus or
        /// viris limits and the device is Digital. When this builds the secondary controller for an
        /// optical device, the device-type test fails, so both components are null ones.
        /// </summary>
        private IPtzController LoadDigitalPtzController(ISerDataSource dataSource)
        {
            IFocusComponent focusComponent = null;
            IIrisComponent irisComponent = null;
            SerenityPtzAdapterProvider serenityPtzAdapterProvider = null;
            if (dataSource.EmbeddedPtzController?.Limits?.vfocus != null &&
                dataSource.DeviceInfo?.DeviceType == StreamingDeviceType.Digital)
            {
                serenityPtzAdapterProvider = new SerenityPtzAdapterProvider(dataSource, _securityManager);
                focusComponent = new FocusComponent(serenityPtzAdapterProvider, _ptzAble.Id);
            }
            else
            {
                focusComponent = new NullFocusComponent();
            }

            if (dataSource.EmbeddedPtzController?.Limits?.viris != null &&
                dataSource.DeviceInfo?.DeviceType == StreamingDeviceType.Digital)
            {
                // Reuses the adapter provider that the focus branch created, so one provider
                // serves both components.
                if (serenityPtzAdapterProvider == null)
                {
                    serenityPtzAdapterProvider = new SerenityPtzAdapterProvider(dataSource, _securityManager);
                }
                irisComponent = new IrisComponent(serenityPtzAdapterProvider, _ptzAble.Id);
            }
            else
            {
                irisComponent = new NullIrisComponent();
            }

            return new DigitalPtzController(_elementProvider, _schedulerFactory, _ptzAble.Id, _digitalZoomNotificationManager, _viewPort, focusComponent, irisComponent, 0.15);
        }

        /// <summary>
        /// Worked trace: ZoomInBegin sets _isZoomInProgress. If ZoomEnd arrives while the zoom is
        /// awaited, it sets _sendStopAfterZoom and returns. When the zoom finishes, the progress
        /// flag is cleared, the stop flag is seen and cleared, and ZoomEnd runs again, this time
        /// sending Stop.
        /// </summary>
        private async Task DoPtzZoomBegin(Func<Task> ptzAction)
        {
            _isZoomInProgress = true;
            await DoPtz(ptzAction).ConfigureAwait(false);
            _isZoomInProgress = false;

            if (!_sendStopAfterZoom)
            {
                return;
            }

            _sendStopAfterZoom = false;
            // The repeated ZoomEnd checks OnPerformingUserPlaybackAction again, so the host can
            // still decline the stop.
            await ZoomEnd().ConfigureAwait(false);
        }

        /// <summary>
        /// Skips the action entirely when the cell is not in PTZ status. HTTP failures are only
        /// logged, Serenity failures are passed to the cell, and any other exception propagates.
        /// </summary>
        private async Task DoPtz(Func<Task> ptzAction)
        {
            if (!_ptzAble.IsPtzStatus)
            {
                return;
            }

            try
            {
                await ptzAction().ConfigureAwait(false);
            }
            catch (HttpRequestException e)
            {
                Log.DebugException(e);
            }
            catch (SerenityException e)
            {
                _ptzAble.OnException(e);
            }
        }

        /// <summary>
        /// Only the optical path subscribes to _serPtzController, so this is the only subscription
        /// to undo.
        /// </summary>
        private void UnlinkPrimaryPtzEventHandlers()
        {
            if (_serPtzController != null)
            {
                _serPtzController.PtzStarted -= OnPtzStarted;
                _serPtzController.PtzStopped -= OnPtzStopped;
            }
        }

        /// <summary>
        /// After disposal both controller slots and PtzController point at the null controller, so
        /// later commands go to the null controller instead of the shut-down ones.
        /// </summary>
        public void Dispose()
        {
            UnlinkPrimaryPtzEventHandlers();

            _primaryPtzController.Shutdown();
            _primaryPtzController = NullPtzController.Instance;
            _secondaryPtzController.Shutdown();
            _secondaryPtzController = NullPtzController.Instance;
            PtzController = NullPtzController.Instance;
            _serPtzController = null;
        }
        #endregion
    }
}
