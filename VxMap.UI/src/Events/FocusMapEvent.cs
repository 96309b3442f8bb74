using Prism.Events;

namespace VxMap.UI.Events
{
    // The PubSubEvent type specifies the payload the event requires.
    // In VxMap, we don't require payloads so there's no reason to include them
    internal class FocusMapEvent :
        PubSubEvent
    {
        // Because we didn't include a payload, we can ignore the rest of the implementation of PubSubEvent.
        // Otherwise, you should think about overriding the Subscribe, Unsubscribe, Publish, and HasSubscribers methods.
    }
}
