using System;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.UI.Cell;

namespace Dranetia.Phoenix.UI.Messages
{
    /// <summary>
    /// A cell asks its tab (sent with the tab's message token) to let it leave the tab's sync playback group; the tab
    /// calls back once it has left.
    /// </summary>
    public class LeaveSyncPlaybackGroupMessage : MessageBase
    {
        public LeaveSyncPlaybackGroupMessage(ICanDoPlayback cell, bool isUserAction, Action left)
        {
            Cell = cell;
            IsUserAction = isUserAction;
            Left = left;
        }

        public ICanDoPlayback Cell { get; }

        public bool IsUserAction { get; }

        public Action Left { get; }
    }
}
