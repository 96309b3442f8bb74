namespace Dranetia.Phoenix.UI.Messages
{
    /// <summary>
    /// Tells that a list launched an item (a plug-in) into a cell, and which list did.
    /// </summary>
    public class ItemLaunchedMessage
    {
        public ItemLaunchedMessage(object item, object sender)
        {
            Item = item;
            Sender = sender;
        }

        public object Item { get; }

        public object Sender { get; }
    }
}
