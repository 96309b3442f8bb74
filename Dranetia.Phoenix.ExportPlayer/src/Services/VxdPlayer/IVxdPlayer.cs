using System;
using System.Threading;
using System.Threading.Tasks;
using DataTypes.Ptz;
using Dranetia.Phoenix.ExportPlayer.DataTypes;
using Dranetia.Phoenix.ExportPlayer.Services.VxdPlayer.Ptz;
using Dranetia.Phoenix.ExportPlayer.Services.VxdPlayer.States;
using Dranetia.Phoenix.UI.Tucson.Core;

namespace Dranetia.Phoenix.ExportPlayer.Services.VxdPlayer
{
    /// <summary>
    /// Adds events, overlay switches, stop and snapshots to the clip state operations and PTZ.
    /// </summary>
    internal interface IVxdPlayer : IVxdState, ICanPtz
    {
        event EventHandler<double> LengthChanged;
        event EventHandler<double> PositionChanged;
        event EventHandler<EndReachedEventArgs> EndReached; //fires when we reach the end of a clip
        event EventHandler MediaChanged;
        event EventHandler Stopped; //fires when we stopped playing
        event EventHandler Playing; //fires when we start playing or resume playing
        event EventHandler Paused; //fires when we pause
        /// <summary>
        /// Read-only here; the rate is set through Play.
        /// </summary>
        double PlayRate { get; }
        bool Overlays { get; set;}
        bool AnalyticsDrawingDataOverlay { get; set; }
        bool SimpleMotionOverlay { get; set; }
        bool OpteraImmersivePositionIndicator { get; set; }

        Task Stop();
        /// <summary>
        /// The token lets a caller cancel a snapshot that is still pending.
        /// </summary>
        Task<SnapshotInfo> TakeSnapshot(CancellationToken cancelTok);
    }
}
