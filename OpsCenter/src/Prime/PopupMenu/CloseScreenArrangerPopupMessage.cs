/*
 * Messenger message naming which of three screen-arranger popups (layout, desktop or tab) should
 * close; the constructor fixes the choice.
 */
using GalaSoft.MvvmLight.Messaging;

namespace Dranetia.Phoenix.UI.Prime.PopupMenu
{
    public class CloseScreenArrangerPopupMessage : MessageBase
    {
        private ScreenArrangerPopups _popupToClose;

        public enum ScreenArrangerPopups
        {
            LAYOUT,
            DESKTOP,
            TAB
        }

        public ScreenArrangerPopups PopupToClose
        {
            get
            {
                return _popupToClose;
            }
            // Private setter: receivers can read the chosen popup but cannot change it.
            private set
            {
                _popupToClose = value;
            }
        }

        public CloseScreenArrangerPopupMessage(ScreenArrangerPopups popupToClose) : base()
        {
            PopupToClose = popupToClose;
        }
    }
}
