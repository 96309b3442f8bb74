/*
 * Relay targets: taken from the event trigger, a chosen set, or none.
 */
namespace Dranetia.Phoenix.DrareDor.Tabs.Rules.Responses
{
    public enum RelayTargetType
    {
        EventTrigger,

        SelectedRelays,

        None
    }
}
