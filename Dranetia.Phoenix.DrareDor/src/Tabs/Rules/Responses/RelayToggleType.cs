/*
 * Whether a relay response activates or deactivates the relay.
 */
namespace Dranetia.Phoenix.DrareDor.Tabs.Rules.Responses
{
    public enum RelayToggleType
    {
        Activate,

        Deactivate
    }
}
