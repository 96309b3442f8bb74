/*
 * Messenger payload naming the tab view model to close; the tab stays publicly settable after
 * construction.
 */
using Dranetia.Phoenix.UI.Tab.ViewModel;
using GalaSoft.MvvmLight.Messaging;

namespace Dranetia.Phoenix.UI.Tab.Messages
{
    public class CloseTabMessage : MessageBase
    {
        public TabViewModelBase Tab { get; set; }

        public CloseTabMessage(TabViewModelBase tab)
        {
            Tab = tab;
        }
    }
}
