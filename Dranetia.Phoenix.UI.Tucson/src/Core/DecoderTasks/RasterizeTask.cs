using System;
using System.Threading;
using Dranetia.Phoenix.DataTypes.Streaming;

namespace Dranetia.Phoenix.UI.Tucson.Core.DecoderTasks
{
    /// <summary>
    /// Rasterizes one overlay source; a newer request for the same source replaces one still waiting.
    /// </summary>
    public class RasterizeTask : NamedTask, IEquatable<RasterizeTask>
    {
        public RasterizeTask(Action action, Guid sourceId, CancellationTokenSource tokenSource)
            : base(action, nameof(RasterizeTask), tokenSource, sourceId.ToString())
        {
            SourceId = sourceId;
        }

        public Guid SourceId { get; }

        public override bool CanSwap => true;

        public bool Equals(RasterizeTask other) => other != null && other.SourceId == SourceId;
    }
}
