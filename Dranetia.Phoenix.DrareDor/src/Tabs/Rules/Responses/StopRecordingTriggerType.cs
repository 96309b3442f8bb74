/*
 * What ends recording: the triggering event, the next opposite event, or a specified trigger.
 */
namespace Dranetia.Phoenix.DrareDor.Tabs.Rules.Responses
{
    public enum StopRecordingTriggerType
    {
        TriggeringEvent,

        NextOppositeEvent,

        SpecifiedTrigger
    }
}
