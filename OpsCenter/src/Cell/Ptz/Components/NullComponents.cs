/*
 * Do-nothing versions of the focus, iris and lock component interfaces. Every command returns a
 * task that is already complete and sends nothing to a camera, and each component holds its own
 * empty, writable error-condition list.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Dranetia.Phoenix.Interfaces.Ptz;
using Dranetia.Phoenix.UI.Cell.Ptz;

namespace Dranetia.Phoenix.UI.Cell.Ptz.Components
{
    public class NullFocusComponent : IFocusComponent
    {
        public NullFocusComponent()
        {
            // The list is created once here, so ErrorConditions is never null; nothing in this
            // class adds to it.
            ErrorConditions = new List<PtzErrorCondition>();
        }

        /// <summary>
        /// Declared to meet the interface; no member of this class raises it.
        /// </summary>
        public event EventHandler CommandExecuted;

        public IList<PtzErrorCondition> ErrorConditions { get; private set; }

        public Task FocusIn()
        {
            // Task.FromResult gives a task that has already finished, so a caller that awaits it
            // goes on at once; the false result is hidden behind the Task return type.
            return Task.FromResult(false);
        }

        public Task FocusOut()
        {
            return Task.FromResult(false);
        }

        public Task Stop()
        {
            return Task.FromResult(false);
        }
    }

    public class NullIrisComponent : IIrisComponent
    {
        public NullIrisComponent()
        {
            ErrorConditions = new List<PtzErrorCondition>();
        }

        public event EventHandler CommandExecuted;

        public IList<PtzErrorCondition> ErrorConditions { get; private set; }

        public Task Open()
        {
            return Task.FromResult(false);
        }

        public Task Close()
        {
            return Task.FromResult(false);
        }

        public Task Stop()
        {
            return Task.FromResult(false);
        }
    }

    public class NullLockComponent : ILockComponent
    {
        public NullLockComponent()
        {
            ErrorConditions = new List<PtzErrorCondition>();
        }

        public event EventHandler CommandExecuted;

        public IList<PtzErrorCondition> ErrorConditions { get; private set; }

        /// <summary>
        /// Stores and returns whatever is written, but nothing in this class reads it.
        /// </summary>
        public DateTime LastPtzCommandTime { get; set; }

        /// <summary>
        /// Always reads false, and writes are ignored, so the UI never shows a lock.
        /// </summary>
        public bool IsLocked { get { return false; } set { } }

        /// <summary>
        /// Like IsLocked, it always reads false and ignores writes.
        /// </summary>
        public bool CameraCanLock { get { return false; } set { } }

        /// <summary>
        /// Ignores the adapter, so no lock state is read from the camera.
        /// </summary>
        public Task Initialize(IPtzAdapter ptzAdapter)
        {
            return Task.FromResult(false);
        }

        public Task Lock()
        {
            return Task.FromResult(false);
        }

        public Task Unlock()
        {
            return Task.FromResult(false);
        }

        public Task RefreshLocalLockState()
        {
            return Task.FromResult(false);
        }
    }
}
