/*
 * Raises FrameUpdating at most once per distinct WPF rendering time. The class attaches to
 * CompositionTarget.Rendering when its first handler is added and detaches when its last handler
 * is removed, so no per-frame callback runs while nobody listens.
 */
using System;
using System.Windows.Media;

namespace Dranetia.Phoenix.UI.Tucson.Controls
{
    public static class CompositionTargetEx
    {
        private static event EventHandler<RenderingEventArgs> _FrameUpdating;

        public static event EventHandler<RenderingEventArgs> FrameUpdating
        {
            add
            {
                // Only the change from no handlers to one attaches the shared Rendering handler,
                // so it is never attached twice.
                if (_FrameUpdating == null)
                {
                    CompositionTarget.Rendering += CompositionTarget_Rendering;
                }
                _FrameUpdating += value;
            }
            remove
            {
                // Detaching comes after removal so that removing the final handler leaves the
                // combined delegate null and triggers the unhook.
                _FrameUpdating -= value;
                if (_FrameUpdating == null)
                {
                    CompositionTarget.Rendering -= CompositionTarget_Rendering;
                }
            }
        }

        /// <summary>
        /// Rendering time of the last frame that was raised, starting at zero.
        /// </summary>
        static TimeSpan _last = TimeSpan.Zero;
        private static void CompositionTarget_Rendering(object sender, EventArgs e)
        {
            // WPF passes RenderingEventArgs to Rendering handlers, so this cast gives access to
            // RenderingTime.
            RenderingEventArgs args = (RenderingEventArgs)e;

            // It's possible for Rendering to call back twice in the same frame 
            // so only raise if we're on a new frame.
            if (args.RenderingTime == _last)
            {
                return;
            }

            // Recorded before raising so a repeated callback for the same frame is dropped.
            _last = args.RenderingTime;

            _FrameUpdating(sender, args);
        }
    }
}
