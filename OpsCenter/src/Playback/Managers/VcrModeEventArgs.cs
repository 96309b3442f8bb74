/*
 * Event data holding the VCR mode fixed at construction, plus a settable TaskToAwait that handlers
 * may assign.
 */
using System;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Constants;

namespace Dranetia.Phoenix.UI.Playback.Managers
{
    public class VcrModeEventArgs : EventArgs
    {
        public VcrModeEventArgs(VcrMode vcrMode)
        {
            VcrMode = vcrMode;
        }

        public VcrMode VcrMode { get; }
        public Task TaskToAwait { get; set; }
    }
}
