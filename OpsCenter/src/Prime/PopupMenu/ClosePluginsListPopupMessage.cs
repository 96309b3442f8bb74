/*
 * Messenger message naming which plugin-list popup should close; the constructor fixes the choice
 * and it is read-only afterwards.
 */
using GalaSoft.MvvmLight.Messaging;

namespace Dranetia.Phoenix.UI.Prime.PopupMenu
{
    public class ClosePluginsListPopupMessage : MessageBase
    {
        private PluginsListPopups _popupToClose;

        public enum PluginsListPopups
        { 
            REGULAR_PLUGINS,
            OVERLAY_PLUGINS
        }

        public PluginsListPopups PopupToClose
        {
            get
            {
                return _popupToClose;
            }
            // Private so receivers cannot change which popup the message targets.
            private set
            {
                _popupToClose = value;
            }
        }

        public ClosePluginsListPopupMessage(PluginsListPopups popupToClose) : base() 
        {
            PopupToClose = popupToClose;
        }
    }
}
