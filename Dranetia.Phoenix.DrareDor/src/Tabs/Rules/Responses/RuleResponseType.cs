/*
 * Kinds of rule response; GoToPreset, StartPattern and StopPattern share their names with
 * PtzActionType's members.
 */
namespace Dranetia.Phoenix.DrareDor.Tabs.Rules.Responses
{
    public enum RuleResponseType
    {
        CustomScript,
        Bookmark,
        DisplayVideo,
        GoToPreset,
        StartPattern,
        StopPattern,
        NewResponse,
        ActivateRelays,
        SendNotification,
        Recording,
        InternalNotification,
    }
}
