/*
 * Event data carrying one read-only flag, fixed at construction, that says whether progress should
 * be visible.
 */
using System;

namespace Dranetia.Phoenix.DrareDor.Components.Dialogs
{
    public class ProgressEventArgs : EventArgs
    {
        private readonly bool _isVisible;

        public ProgressEventArgs(bool isVisible)
        {
            _isVisible = isVisible;
        }

        public bool IsVisible
        {
            get { return _isVisible; }

        }
    }
}
