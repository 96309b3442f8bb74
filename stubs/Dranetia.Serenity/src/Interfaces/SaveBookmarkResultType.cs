// Stand-in for the video server's client SDK (Dranetia.Serenity): an enum the client code reads.
namespace Dranetia.Serenity.Interfaces
{
    public enum SaveBookmarkResultType
    {
        CompleteSuccessful,
        Queued,
        InvalidBookmark,
        Failed,
        ChildQueryNotSupported,
        ChildQueryFailed,
        AudioLockDeleteFailed,
        Forbidden,
        BookmarkNowLocked,
        Pending,
        Undefined,
        LockAudioFailed,
        Success,
        Fail,
        LockNotSupported,
        NotProcessable,
        NoClipsAvailable,
        NoPermission,
        InternalSystemError,
        Failure,
    }
}
