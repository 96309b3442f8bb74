/*
 * Relay deactivation modes: never, or after a timed interval.
 */
namespace Dranetia.Phoenix.DrareDor.Tabs.Rules.Responses
{
    public enum RelayDeactivationType
    {
        Never,

        Timed
    }

}
