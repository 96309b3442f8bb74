/*
 * A named, cancellable unit of work for JPEG pull playback. It wraps an action together with the
 * play parameter it was created for, and it always reports that it can be swapped.
 */
using System;
using System.Threading;
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.UI.Tucson.Core.DecoderTasks;

namespace Dranetia.Phoenix.UI.Tucson.Core.JpegPull
{
    public class JpegPlayTask : NamedTask, ISwappable<JpegPlayTask>, IEquatable<JpegPlayTask>
    {
        private readonly PlayParameter _playParameter;

        /// <summary>
        /// The task name is fixed to JpegPlayTask, and the last base argument is passed as null.
        /// </summary>
        public JpegPlayTask(Action action, PlayParameter playParameter, CancellationTokenSource cancellationTokenSource) : 
            base(action, "JpegPlayTask", cancellationTokenSource, null)
        {
            _playParameter = playParameter;
        }

        public override bool CanSwap => true;

        public bool Equals(JpegPlayTask other)
        {
            if (other == null)
            {
                return false;
            }
            return true;
        }
    }
}
