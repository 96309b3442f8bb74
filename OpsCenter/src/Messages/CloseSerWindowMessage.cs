using GalaSoft.MvvmLight.Messaging;
using Dranetia.Serenity.Interfaces.Custom;

namespace Dranetia.Phoenix.UI.Messages
{
    /// <summary>
    /// Asks for a window to close; a null TabWindow means the current one.
    /// </summary>
    public class CloseSerWindowMessage : MessageBase
    {
        public CloseSerWindowMessage(ISerWindow tabWindow)
        {
            TabWindow = tabWindow;
        }

        /// <summary>
        /// Leaves TabWindow null, which selects the current tab window.
        /// </summary>
        public CloseSerWindowMessage()
        {
            // This constructor is intentionally left blank
        }

        /// <summary>
        /// Tab window to close, or null to use current tab window
        /// </summary>
        public ISerWindow TabWindow { get; set; }
    }
}
