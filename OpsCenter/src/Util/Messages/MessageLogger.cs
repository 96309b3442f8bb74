/*
 * Writes a message's text to the debug log; the constructor calls LogMessages once per instance.
 */
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Logging;

namespace Dranetia.Phoenix.UI.Util.Messages
{
   public class MessageLogger
   {
      public MessageLogger()
      {
         LogMessages();
      }

      private void LogMessages()
      {
      }

      private void LogMessage(MessageBase msg)
      {
         Log.Debug(msg.ToString());
      }
   }


}
