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
    /// The controller of a cell without PTZ: every component does nothing, and cells test for it to tell
    /// whether PTZ is available.
    /// </summary>
    public class NullPtzController : IPtzController
    {
        public static readonly NullPtzController Instance = new NullPtzController();

        public IPanTiltComponent PanTilt { get; } = new NullPanTiltComponent();
        public IFocusComponent Focus { get; } = new NullFocusComponent();
        public IIrisComponent Iris { get; } = new NullIrisComponent();
        public ILockComponent Lock { get; } = new NullLockComponent();
        public IZoomComponent Zoom { get; } = new NullZoomComponent();
        public ISplitCellComponent SplitCell { get; } = new NullSplitCellComponent();
        public IDragComponent Drag { get; } = new NullDragComponent();
        public IPresetsAndPatternsComponent PresetsAndPatterns { get; } = new NullPresetsAndPatternsComponent();
        public bool IsClickToCenterAvailable => false;
        public bool ShouldSendStopOnExit { get; set; }
        public bool IsImmersiveDividerDynamic => false;

        public event EventHandler<ImmersiveCellLayoutChangedEventArgs> ImmersiveCellLayoutChanged { add { } remove { } }

        public Task HandleJoystickData(int x, int y, int z, int u) => Task.CompletedTask;
        public Task<bool> Initialize() => Task.FromResult(false);
        public Task GoToHome() => Task.CompletedTask;
        public Task GoToPreset(int index) => Task.CompletedTask;
        public Task Center(Point pointPercents, CenterOnPointMode mode = CenterOnPointMode.Drag, Action displayIndicatorAction = null) => Task.CompletedTask;
        public Task Stop() => Task.CompletedTask;
        public void StopTimers() { }
        public void Shutdown() { }
        public void Reset() { }
        public void Rotate(VideoRotation rotation) { }
        public void RestorePtzState(ISerPtzState ptzState) { }
        public ISerPtzState GetPtzState() => null;
        public Task<ISerPtzState> GetPtzStateAsync() => Task.FromResult<ISerPtzState>(null);
        public void OnActivate() { }
        public void OnDeactivate() { }
        public Task SetImmersivePositionIndicator(bool show) => Task.CompletedTask;
        public Task<bool> SetImmersiveCellLayout(CellLayout layout) => Task.FromResult(false);
        public Task<Option<CellLayout>> GetImmersiveCellLayout() => Task.FromResult(Option<CellLayout>.None);
    }
}
