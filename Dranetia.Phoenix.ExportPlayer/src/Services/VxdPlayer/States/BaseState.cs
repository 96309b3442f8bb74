/*
 * A base for the player's states in which every operation is a no-op that returns a completed
 * task. A derived state overrides only the operations it reacts to, and the player can forward any
 * call to whichever state is current. The owning player is kept so that derived states can call
 * back into it.
 */
using Dranetia.Phoenix.ExportPlayer.DataTypes;
using System;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.ExportPlayer.Services.VxdPlayer.States
{
    internal class BaseState : IVxdState
    {
        protected VxdPlayer _player;

        public BaseState(VxdPlayer player)
        {
            _player = player;
        }

        public virtual Task Pause()
        {
            return Task.CompletedTask;
        }

        public virtual Task OpenClip(ExportClipFileInfo exportClip)
        {
            return Task.CompletedTask;
        }

        public virtual Task Play(double rate)
        {
            return Task.CompletedTask;
        }

        public virtual Task Seek(double percent)
        {
            return Task.CompletedTask;
        }

        public virtual Task OnPositionChanged(DateTime time)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Waits one second and then runs the action. An exception thrown by the action faults the
        /// returned task rather than reaching the caller directly.
        /// </summary>
        protected async Task FireInASecond(Action action)
        {
            await Task.Delay(1000);
            action();
        }

        public virtual Task StepForward()
        {
            return Task.CompletedTask;
        }

        public virtual Task StepBackward()
        {
            return Task.CompletedTask;
        }
    }
}
