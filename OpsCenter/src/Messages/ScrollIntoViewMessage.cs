/*
 * Message carrying one item of any type; Item is fixed at construction and may be null.
 */
using GalaSoft.MvvmLight.Messaging;

namespace Dranetia.Phoenix.UI.Messages
{
    public class ScrollIntoViewMessage : MessageBase
    {
        public object Item { get; }

        public ScrollIntoViewMessage(object item)
        {
            Item = item;
        }
    }
}
