/*
 * Clip download state: pending, success, failure, or the separate FailureNotRecording case.
 */
namespace Dranetia.Phoenix.UI.Tab.Investigation
{
    enum ClipDownloadStatus
    {
        Pending,
        Success,
        Failure,
        FailureNotRecording
    }
}
