/*
 * Kinds of stream failure; None is zero for no error, and the rest count up from one in order.
 */
namespace Dranetia.Phoenix.UI.Util
{
    public enum StreamError
    {
        None = 0,
        LiveError,
        SourceOffline,
        SourceDegraded,
        NoRecordedVideo,
        PlaybackError,
        RecordedPermissionError,
        LivePermissionError,
        DisabledSourceError,
        LowServerResources,
        MulticastConnectionError,
        LiveProhibited
    }
}
