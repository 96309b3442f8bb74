/*
 * Sources to record: all sources for the trigger, the triggering source, or selected sources.
 */
namespace Dranetia.Phoenix.DrareDor.Tabs.Rules.Responses
{
    public enum StartRecordingType
    {
        AllSourcesForTrigger,

        TriggeringSource,

        SelectedSources
    }
}
