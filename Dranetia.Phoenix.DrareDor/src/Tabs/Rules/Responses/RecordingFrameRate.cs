/*
 * Frame rate choice for a recording response: normal or low.
 */
namespace Dranetia.Phoenix.DrareDor.Tabs.Rules.Responses
{
    public enum RecordingFrameRate
    {
        Normal,

        Low,
    }
}
