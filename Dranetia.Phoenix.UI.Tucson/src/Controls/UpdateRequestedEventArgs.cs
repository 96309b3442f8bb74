/*
 * Tells UpdateRequested listeners which refresh to do as bit flags; the shared static instances
 * cover the common cases, and UpdateAll sets both bits, 1 | 2 = 3.
 */
using System;

namespace Dranetia.Phoenix.UI.Tucson.Controls
{
    public class UpdateRequestedEventArgs : EventArgs
    {
        [Flags]
        public enum UpdateTypes : int
        {
            Graphic = ( 1 << 0 ),
            Video   = ( 1 << 1 )
        }

        public UpdateTypes UpdateType { get; private set; }

        public UpdateRequestedEventArgs( UpdateTypes updateType )
        {
            UpdateType = updateType;
        }

        public static readonly UpdateRequestedEventArgs Video = new UpdateRequestedEventArgs( UpdateTypes.Video );
        public static readonly UpdateRequestedEventArgs Graphic = new UpdateRequestedEventArgs( UpdateTypes.Graphic );
        public static readonly UpdateRequestedEventArgs UpdateAll = new UpdateRequestedEventArgs( UpdateTypes.Graphic | UpdateTypes.Video );
    }
}
