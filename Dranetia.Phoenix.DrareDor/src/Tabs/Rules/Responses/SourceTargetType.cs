/*
 * Video source target: the event's trigger source or a selected camera.
 */
namespace Dranetia.Phoenix.DrareDor.Tabs.Rules.Responses
{
    public enum SourceTargetType
    {
        EventTrigger,

        SelectedCamera
    }
}
