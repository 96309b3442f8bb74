/*
 * Carries the id of the cell that stays unmuted while other receivers mute.
 */
using System;

namespace Dranetia.Phoenix.UI.Cell.Audio.Messages
{
    public class MuteAllMessage
    {
        public Guid SenderId {get; set;}
        public MuteAllMessage(Guid senderId)
        {
            SenderId = senderId;
        }
    }
}
