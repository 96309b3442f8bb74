/*
 * Emulates pan, tilt and zoom in software by moving a crop rectangle over the video instead of
 * driving a camera. The constructor builds one DigitalPtzContext from the element provider and
 * viewport, and hands it, with one UI scheduler, to the crop, pan-tilt, zoom, joystick and drag
 * components, so they all share the same zoom percentage and crop state. Initialize, home, preset,
 * deactivate and shutdown all reset the viewport. GetPtzState captures zoom, crop bounds and
 * resolution, and RestorePtzState writes them back before requesting a redraw.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using Functional.Option;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.Interfaces.Ptz;
using Dranetia.Phoenix.UI.Cell.Ptz.Components;
using Dranetia.Phoenix.UI.Cell.Ptz.Digital;
using Dranetia.Phoenix.UI.Tucson.Controls;
using Dranetia.Phoenix.UI.Tucson.Core.Crop;
using Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Serenity.Resources.Custom;

namespace Dranetia.Phoenix.UI.Cell.Ptz
{
    public class DigitalPtzController : IPtzController, IPtzControllerBase
    {
        /// <summary>
        /// zoomStep defaults to DEFAULT_ZOOM_STEP (0.15) and reaches only the zoom component.
        /// </summary>
        public DigitalPtzController(IHaveElement elementProvider, ISchedulerFactory schedulerFactory, Guid parentCellId, DigitalZoomNotificationManager digitalZoomNotificationManager, IViewPort viewPort, IFocusComponent focusComponent, IIrisComponent irisComponent, double zoomStep = DEFAULT_ZOOM_STEP)
        {
            _context = new DigitalPtzContext(elementProvider, viewPort);

            ParentCellId = parentCellId;

            // This single scheduler is shared by every component built below.
            var scheduler = schedulerFactory.GetUIScheduler();           
            _cropComponent = new DigitalCropBoundsComponent(_context, scheduler, parentCellId, digitalZoomNotificationManager);

            PanTilt = new DigitalPanTiltComponent(_context, scheduler, parentCellId, digitalZoomNotificationManager);
            Zoom = new DigitalZoomComponent(_context, scheduler, parentCellId, digitalZoomNotificationManager, zoomStep);
            // The joystick component is given the Zoom instance built on the line above, so Zoom
            // must be constructed first.
            JoystickComponent = new DigitalJoystickComponent(_context, Zoom, scheduler, parentCellId, digitalZoomNotificationManager);
            // Focus and iris come from the caller as given; lock and presets get NullLockComponent
            // and NullPresetsAndPatternsComponent instances.
            Focus = focusComponent;
            Iris = irisComponent;
            Lock = new NullLockComponent();
            SplitCell = new AlwaysInPtzViewSplitCellComponent();
            Drag = new DigitalDragComponent(_context, scheduler, parentCellId, digitalZoomNotificationManager);
            PresetsAndPatterns = new NullPresetsAndPatternsComponent();
        }

        public IPanTiltComponent PanTilt { get; }
        public IFocusComponent Focus { get; }
        public IIrisComponent Iris { get; }
        public ILockComponent Lock { get; }
        public IZoomComponent Zoom { get; }
        public ISplitCellComponent SplitCell { get; }
        public IDragComponent Drag { get; }
        protected IJoystickComponent JoystickComponent { get; }
        public IPresetsAndPatternsComponent PresetsAndPatterns { get; }
        public Guid ParentCellId { get; }
        public bool IsClickToCenterAvailable => true;
        /// <summary>
        /// Reads as true every time; an assigned value is discarded.
        /// </summary>
        public bool ShouldSendStopOnExit { get => true; set => _ = value; }

        /// <summary>
        /// The adapter argument is not used; this behaves exactly like the parameterless
        /// Initialize.
        /// </summary>
        public Task<bool> Initialize(IPtzAdapter ptzController)
        {
            return Initialize();
        }

        public Task<bool> Initialize()
        {
            // Starting always begins from a reset viewport and reports success synchronously.
            Reset();
            return Task.FromResult(true);
        }

        public Task GoToHome()
        {
            Reset();
            return Task.CompletedTask;
        }

        /// <summary>
        /// The index is not used; every preset request resets the view.
        /// </summary>
        public Task GoToPreset(int index)
        {
            Reset();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Centers the PTZ controller on the specified point specified as a percentage.
        /// </summary>
        /// <param name="pointPercents">The point to center on.  This should be the mouse coordinates clicked within the UI
        /// Element which has the X value as point.X * Width and the Y as point.Y *Height</param>
        /// <param name="mode">Specifies if this should be performed instantly, or in a animated mode</param>
        /// <param name="displayIndicatorAction">Action that will display an expanding circle from the area clicked</param>
        public Task Center(Point pointPercents, CenterOnPointMode mode = CenterOnPointMode.Instant, Action displayIndicatorAction = null)
        {
            //zoom into an area of interest

            double pointXPercent = (pointPercents.X * _context.ViewPort.CropBounds.Width) + _context.ViewPort.CropBounds.X;
            // The click arrives as fractions of the visible crop, so each axis is scaled by the
            // crop size and offset by the crop origin to get full-frame fractions. Example: crop X
            // 0.25, Width 0.5, click X 0.5 gives 0.5 * 0.5 + 0.25 = 0.5.
            double pointYPercent = (pointPercents.Y * _context.ViewPort.CropBounds.Height) + _context.ViewPort.CropBounds.Y;

            Point point = new Point(pointXPercent, pointYPercent);

            // The crop component recenters on the full-frame point, and the returned task is
            // already complete.
            _cropComponent.UpdateCropBounds(point);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Stop completes synchronously, so the task it returns can be dropped here.
        /// </summary>
        public void StopTimers() => Stop();

        /// <summary>
        /// Stops pan-tilt, focus, iris and zoom in that order and returns an already completed
        /// task.
        /// </summary>
        public Task Stop()
        {
            PanTilt.Stop();
            Focus.Stop();
            Iris.Stop();
            Zoom.Stop();

            return Task.CompletedTask;
        }

        public void Shutdown()
        {
            // The viewport is reset before the running motions are stopped.
            Reset();
            Stop();
        }

        public void Reset() => _context.ViewPort.Reset();

        public void RefreshBounds()
        {
            // The update request goes through DispatchHelper for the video's visual, so callers on
            // another thread can use RefreshBounds.
            DispatchHelper.DispatchIfNeeded(_context.Video.Visual, () =>
            {
                _context.Video.OnUpdateRequested(this);
            });
        }

        // Digital PTZ does not support rotate, ignore
        public void Rotate(VideoRotation rotation) { }

        public Task HandleJoystickData(int x, int y, int z, int u)
        {
            return JoystickComponent.HandleJoystickData(x, y, z, u);
        }

        private void SetDefaults()
        {
            _context.CurrentZoomPercentage = 1.0d;
            _cropComponent.UpdateCropBounds(EmptyRect);
        }

        /// <summary>
        /// Shared zero-size rectangle at the origin.
        /// </summary>
        public static readonly Rect EmptyRect = new Rect(0, 0, 0, 0);
        const double DEFAULT_ZOOM_STEP = 0.15d;
        private readonly DigitalPtzContext _context;
        private readonly DigitalCropBoundsComponent _cropComponent;

        public void RestorePtzState(ISerPtzState ptzState)
        {
            // A null state leaves the current view unchanged.
            if (ptzState.IsNull())
            {
                return;
            }

            // Resolution and zoom are written first, so they are already in the shared context
            // when the crop component applies the restored bounds.
            _context.VideoResolution = ptzState.VideoResolution;
            _context.CurrentZoomPercentage = ptzState.ZoomPercentage;
            _cropComponent.UpdateCropBounds(ptzState.CropBounds);
            // Requests a redraw so the restored crop becomes visible.
            RefreshBounds();
        }

        public ISerPtzState GetPtzState()
        {
            // Without a context or viewport there is no state to capture, so null is returned;
            // RestorePtzState ignores null, so such a round trip changes nothing.
            if (_context.IsNull() || _context.ViewPort.IsNull())
            {
                return null;
            }
            return new SerPtzState(_context.CurrentZoomPercentage, _context.ViewPort.CropBounds, _context.VideoResolution);
        }

        public Task<ISerPtzState> GetPtzStateAsync()
        {
            // Wraps the synchronous GetPtzState result in a completed task.
            return Task.FromResult(GetPtzState());
        }

        public void OnActivate()
        {
            //Digital Ptz does not need to do anythign extra here

        }

        public void OnDeactivate()
        {
            // Leaving the cell drops any digital zoom by resetting the viewport.
            Reset();
        }

        public Task SetImmersivePositionIndicator(bool show)
        {
            return Task.CompletedTask;
        }

        #region ImmersiveLayout

        /// <summary>
        /// The layout is not applied, but success is reported.
        /// </summary>
        public Task<bool> SetImmersiveCellLayout(CellLayout layout)
        {
            return Task.FromResult(true);
        }

        public Task<Option<CellLayout>> GetImmersiveCellLayout()
        {
            // No immersive layout exists for digital PTZ, so None is returned.
            return Task.FromResult(Option<CellLayout>.None);
        }

        public event EventHandler<ImmersiveCellLayoutChangedEventArgs> ImmersiveCellLayoutChanged;
        
        public bool IsImmersiveDividerDynamic => false;
        #endregion ImmersiveLayout

    }

    /// <summary>
    /// Carries the new cell layout to ImmersiveCellLayoutChanged handlers.
    /// </summary>
    public class ImmersiveCellLayoutChangedEventArgs : EventArgs
    {
        public ImmersiveCellLayoutChangedEventArgs(CellLayout layout)
        {
            Layout = layout;
        }

        public CellLayout Layout { get; }
    }
}
