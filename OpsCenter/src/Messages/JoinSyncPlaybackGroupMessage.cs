using System;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.UI.Cell;

namespace Dranetia.Phoenix.UI.Messages
{
    /// <summary>
    /// A cell asks its tab (sent with the tab's message token) to join the tab's sync playback group; the tab answers
    /// through the callback whether the cell joined.
    /// </summary>
    public class JoinSyncPlaybackGroupMessage : MessageBase
    {
        public JoinSyncPlaybackGroupMessage(ICanDoPlayback cell, Action<bool> joined)
        {
            Cell = cell;
            Joined = joined;
        }

        public ICanDoPlayback Cell { get; }

        public Action<bool> Joined { get; }
    }
}
