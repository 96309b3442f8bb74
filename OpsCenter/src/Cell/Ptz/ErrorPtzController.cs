using System;
using System.Threading.Tasks;
using System.Windows;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.Interfaces.Ptz;
using Dranetia.Phoenix.UI.Cell.Ptz.Components;
using Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema;
using Dranetia.Serenity.Interfaces.Custom;
using Functional.Option;

namespace Dranetia.Phoenix.UI.Cell.Ptz
{
    /// <summary>
    /// The controller a cell gets when its camera's PTZ controller could not be loaded: it acts as the inner
    /// controller, and initializing it tells the cell that PTZ is unavailable.
    /// </summary>
    public class ErrorPtzController : IPtzController
    {
        private readonly ICanPtz _ptzAble;
        private readonly IPtzController _inner;

        public ErrorPtzController(ICanPtz ptzAble, IPtzController inner)
        {
            _ptzAble = ptzAble;
            _inner = inner;
        }

        public IPanTiltComponent PanTilt => _inner.PanTilt;
        public IFocusComponent Focus => _inner.Focus;
        public IIrisComponent Iris => _inner.Iris;
        public ILockComponent Lock => _inner.Lock;
        public IZoomComponent Zoom => _inner.Zoom;
        public ISplitCellComponent SplitCell => _inner.SplitCell;
        public IDragComponent Drag => _inner.Drag;
        public IPresetsAndPatternsComponent PresetsAndPatterns => _inner.PresetsAndPatterns;
        public bool IsClickToCenterAvailable => _inner.IsClickToCenterAvailable;
        public bool ShouldSendStopOnExit { get => _inner.ShouldSendStopOnExit; set => _inner.ShouldSendStopOnExit = value; }
        public bool IsImmersiveDividerDynamic => _inner.IsImmersiveDividerDynamic;

        public event EventHandler<ImmersiveCellLayoutChangedEventArgs> ImmersiveCellLayoutChanged
        {
            add { _inner.ImmersiveCellLayoutChanged += value; }
            remove { _inner.ImmersiveCellLayoutChanged -= value; }
        }

        public async Task<bool> Initialize()
        {
            _ptzAble.OnException(new InvalidOperationException("The PTZ controller of the camera could not be loaded."));
            return await _inner.Initialize().ConfigureAwait(false);
        }

        public Task HandleJoystickData(int x, int y, int z, int u) => _inner.HandleJoystickData(x, y, z, u);
        public Task GoToHome() => _inner.GoToHome();
        public Task GoToPreset(int index) => _inner.GoToPreset(index);
        public Task Center(Point pointPercents, CenterOnPointMode mode = CenterOnPointMode.Drag, Action displayIndicatorAction = null) => _inner.Center(pointPercents, mode, displayIndicatorAction);
        public Task Stop() => _inner.Stop();
        public void StopTimers() => _inner.StopTimers();
        public void Shutdown() => _inner.Shutdown();
        public void Reset() => _inner.Reset();
        public void Rotate(VideoRotation rotation) => _inner.Rotate(rotation);
        public void RestorePtzState(ISerPtzState ptzState) => _inner.RestorePtzState(ptzState);
        public ISerPtzState GetPtzState() => _inner.GetPtzState();
        public Task<ISerPtzState> GetPtzStateAsync() => _inner.GetPtzStateAsync();
        public void OnActivate() => _inner.OnActivate();
        public void OnDeactivate() => _inner.OnDeactivate();
        public Task SetImmersivePositionIndicator(bool show) => _inner.SetImmersivePositionIndicator(show);
        public Task<bool> SetImmersiveCellLayout(CellLayout layout) => _inner.SetImmersiveCellLayout(layout);
        public Task<Option<CellLayout>> GetImmersiveCellLayout() => _inner.GetImmersiveCellLayout();
    }
}
