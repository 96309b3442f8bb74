using System;

namespace Dranetia.Phoenix.Common.Components
{
    /// <summary>
    /// Tells that a window started or stopped being dragged.
    /// </summary>
    public class IsDraggingChangedEventArgs : EventArgs
    {
        public IsDraggingChangedEventArgs(bool isDragging)
        {
            IsDragging = isDragging;
        }

        public bool IsDragging { get; }
    }
}
