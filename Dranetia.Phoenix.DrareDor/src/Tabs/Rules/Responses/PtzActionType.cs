/*
 * PTZ response actions: go to a preset, or start or stop a pattern.
 */
namespace Dranetia.Phoenix.DrareDor.Tabs.Rules.Responses
{
    public enum PtzActionType
    {
        GoToPreset,

        StartPattern,

        StopPattern
    }
}
