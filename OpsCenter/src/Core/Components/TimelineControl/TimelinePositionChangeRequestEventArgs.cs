using System;
using System.Windows;

namespace Dranetia.Phoenix.UI.Core.Components.TimelineControl {
    /// <summary>
    /// UI Specific re-implementation of  TimelinePositionChangeEventArgs 
    /// </summary>
    public class TimelinePositionChangeRequestEventArgs : RoutedEventArgs {
        /// <summary>
        /// Type constructor.
        /// </summary>
        /// <param name="position">The new position of the knob/position</param>
        public TimelinePositionChangeRequestEventArgs(DateTime? position) {
            Position = position;
        }

        /// <summary>
        /// The new position of the knob/position
        /// </summary>
        public DateTime? Position { get; private set; }

    }
}
