/*
 * Event trigger sources: any source, any tagged source, or a selected one.
 */
namespace Dranetia.Phoenix.DrareDor.Tabs.Rules.Triggers
{
    public enum EventSourceType
    {
        AnySource,

        AnyTagged,

        SelectedSource
    }
}
