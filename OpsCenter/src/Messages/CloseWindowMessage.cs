using GalaSoft.MvvmLight.Messaging;
using Dranetia.Serenity.Interfaces.Custom;

namespace Dranetia.Phoenix.UI.Messages
{
    /// <summary>
    /// A message requesting that a tab window be closed.
    /// </summary>
    public class CloseWindowMessage : MessageBase
    {
        /// <summary>
        /// The window may be null, either passed in or left unset by the parameterless constructor,
        /// and can be assigned later.
        /// </summary>
        public CloseWindowMessage(ISerWindow tabWindow)
        {
            TabWindow = tabWindow;
        }

        public CloseWindowMessage()
        {
        }

        /// <summary>
        /// The tab window to close.
        /// </summary>
        public ISerWindow TabWindow { get; set; }
    }
}
