/*
 * Carries no data; receiving this messenger message alone signals that the screen-arranger popup
 * should show.
 */
using GalaSoft.MvvmLight.Messaging;

namespace Dranetia.Phoenix.UI.Prime.PopupMenu
{
    public class ShowScreenArrangerPopupMessage : MessageBase
    {
        public ShowScreenArrangerPopupMessage() : base() { }
    }
}
