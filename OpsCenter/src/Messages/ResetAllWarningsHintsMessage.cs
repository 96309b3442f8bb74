/*
 * Message with no data; recipients react to its type alone.
 */
using GalaSoft.MvvmLight.Messaging;

namespace Dranetia.Phoenix.UI.Messages
{
    public class ResetAllWarningsHintsMessage : MessageBase
    {
        public ResetAllWarningsHintsMessage()
        {
        }
    }
}
