using System;
using System.Threading.Tasks;
using System.Windows;
using Dranetia.Phoenix.UI.Cell.Ptz.Components;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema;
using Dranetia.Phoenix.Interfaces.Ptz;
using Dranetia.Serenity.Interfaces.Custom;
using Functional.Option;

namespace Dranetia.Phoenix.UI.Cell.Ptz
{
    /// <summary>
    /// Brings the separate PTZ parts together: pan-tilt, focus, iris, lock, zoom, split cell, drag,
    /// presets and patterns.
    /// </summary>
    public interface IPtzController : IPtzControllerBase
    {

        IPanTiltComponent PanTilt { get; }
        IFocusComponent Focus { get; }
        IIrisComponent Iris { get; }
        ILockComponent Lock { get; }
        IZoomComponent Zoom { get; }
        ISplitCellComponent SplitCell { get; }
        IDragComponent Drag { get; }
        IPresetsAndPatternsComponent PresetsAndPatterns { get; }

        /// <summary>
        /// In the implementor, each Activate should check to make sure the PTZ is ready before sending to action
        /// </summary>
        Task<bool> Initialize();

        /// <summary>
        /// Moves the camera to its home position.
        /// </summary>
        Task GoToHome();

        /// <summary>
        /// Take the Ptz to the given preset
        /// </summary>
        /// <param name="index">The index of the preset to go to</param>
        /// <returns>A task waitible for completion</returns>
        Task GoToPreset(int index);

        /// <summary>
        /// Most PTZ driver APIs should have slightly different ways in which the cameras can react to a tap event (center on point)
        /// A flexible design should allow us to tap on location and the camera behaves accordingly
        /// </summary>
        Task Center(Point pointPercents, CenterOnPointMode mode = CenterOnPointMode.Drag, Action displayIndicatorAction = null);

        /// <summary>
        /// Halts any movement in progress.
        /// </summary>
        Task Stop();

        bool IsClickToCenterAvailable { get; }

        /// <summary>
        /// When true, a Stop is sent as control exits, so the camera is not left moving.
        /// </summary>
        bool ShouldSendStopOnExit { get; set; }

        /// <summary>
        /// StopTimers only halts timers, while Shutdown ends the controller as a whole.
        /// </summary>
        void StopTimers();

        void Shutdown();

        void Reset();

        /// <summary>
        /// The rotation is passed on so on-screen directions still match camera motion when the
        /// video is rotated.
        /// </summary>
        void Rotate(VideoRotation rotation);

        /// <summary>
        /// Restores a state saved earlier with GetPtzState or GetPtzStateAsync.
        /// </summary>
        void RestorePtzState(ISerPtzState ptzState);

        ISerPtzState GetPtzState();

        Task<ISerPtzState> GetPtzStateAsync();

        /// <summary>
        /// Called as the cell becomes active or inactive for control.
        /// </summary>
        void OnActivate();

        void OnDeactivate();

        /// <summary>
        /// This request received by ICellPtzController
        /// </summary>
        Task SetImmersivePositionIndicator(bool show);

        /// <summary>
        /// This request received by ICellPtzController
        /// Returns success (true)/failure (false) indication
        /// </summary>
        Task<bool> SetImmersiveCellLayout(CellLayout layout);

        /// <summary>
        /// This request received by ICellPtzController
        /// </summary>
        Task<Option<CellLayout>> GetImmersiveCellLayout();

        /// This event is used to communicate immersive layout changes from ICellPtzController to ITucsonController
        event EventHandler<ImmersiveCellLayoutChangedEventArgs> ImmersiveCellLayoutChanged;
        /// <summary>
        /// Tells whether the immersive divider can be moved.
        /// </summary>
        bool IsImmersiveDividerDynamic { get; }
    }
}
