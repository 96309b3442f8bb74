using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Collections;
using elnoVex.utils;

namespace Dranetia.Phoenix.UI.Tucson.Core.DecoderTasks
{
    /// <summary>
    /// One decoder command waiting in a decoder's task queue: a task that the task loop runs
    /// synchronously, with a name and the id it concerns for the logs. A plain command is never swapped.
    /// </summary>
    public class DecoderTask : Task<Status>, ISwappable<DecoderTask>, IEquatable<DecoderTask>
    {
        private readonly Stopwatch _age = Stopwatch.StartNew();
        private readonly StrongBox<bool> _swapped;

        public DecoderTask(Func<Status> action, string name, string relatedId) : this(action, name, relatedId, new StrongBox<bool>())
        {
        }

        private DecoderTask(Func<Status> action, string name, string relatedId, StrongBox<bool> swapped)
            : base(() => swapped.Value ? elnoVex.utils.Status.eStatus_Success : action())
        {
            _swapped = swapped;
            Name = name;
            RelatedId = relatedId;
        }

        public string Name { get; }

        public string RelatedId { get; }

        /// <summary>How long the task has lived since it was queued.</summary>
        public TimeSpan Age => _age.Elapsed;

        public virtual bool CanSwap => false;

        /// <summary>A task replaced in the queue completes without running its command.</summary>
        public virtual void OnSwapped()
        {
            _swapped.Value = true;
            if (base.Status == TaskStatus.Created) RunSynchronously();
        }

        public virtual bool Equals(DecoderTask other) => ReferenceEquals(this, other);
    }

    /// <summary>
    /// A layout change of one video; a newer change of the same video replaces one still waiting.
    /// </summary>
    public class VideoModifyTask : DecoderTask
    {
        public VideoModifyTask(Func<Status> action, string name, int videoId) : base(action, name, videoId.ToString())
        {
            VideoId = videoId;
        }

        public int VideoId { get; }

        public override bool CanSwap => true;

        public override bool Equals(DecoderTask other) =>
            other is VideoModifyTask modify && modify.VideoId == VideoId && modify.Name == Name;
    }

    /// <summary>
    /// A step of one video to a time; a newer step to a time replaces one still waiting. Single-frame
    /// steps (anchor 0) all run.
    /// </summary>
    public class VideoStepTask : DecoderTask
    {
        public VideoStepTask(Func<Status> action, string name, int videoId, NodaTime.Instant anchor) : base(action, name, videoId.ToString())
        {
            VideoId = videoId;
            Anchor = anchor;
        }

        public int VideoId { get; }

        public NodaTime.Instant Anchor { get; }

        public override bool CanSwap => Anchor.ToUnixTimeTicks() > 0;

        public override bool Equals(DecoderTask other) =>
            other is VideoStepTask step && step.VideoId == VideoId;
    }
}
