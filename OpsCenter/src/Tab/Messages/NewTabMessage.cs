/*
 * Messenger payload carrying a new tab view model, which stays publicly settable after
 * construction.
 */
using Dranetia.Phoenix.UI.Tab.ViewModel;
using GalaSoft.MvvmLight.Messaging;

namespace Dranetia.Phoenix.UI.Tab.Messages
{
    public class NewTabMessage : MessageBase
    {
        public TabViewModelBase Tab { get; set; }

        public NewTabMessage(TabViewModelBase tab)
        {
            Tab = tab;
        }
    }
}
