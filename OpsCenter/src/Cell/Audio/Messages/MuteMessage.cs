/*
 * Broadcast after a cell's audio is muted, carrying that cell's id for listeners.
 */
using System;
using GalaSoft.MvvmLight.Messaging;

namespace Dranetia.Phoenix.UI.Cell.Audio.Messages
{
    public class MuteMessage : MessageBase
    {
        public MuteMessage(Guid cellId)
        {
            CellId = cellId;
        }
        public Guid CellId { get; set; }
    }
}
