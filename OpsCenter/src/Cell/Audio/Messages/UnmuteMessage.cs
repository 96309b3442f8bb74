/*
 * Broadcast after a cell's audio is unmuted, carrying that cell's id for listeners.
 */
using System;
using GalaSoft.MvvmLight.Messaging;

namespace Dranetia.Phoenix.UI.Cell.Audio.Messages
{
    public class UnmuteMessage : MessageBase
    {
        public UnmuteMessage(Guid cellId)
        {
            CellId = cellId;
        }
        public Guid CellId { get; set; }
    }
}
