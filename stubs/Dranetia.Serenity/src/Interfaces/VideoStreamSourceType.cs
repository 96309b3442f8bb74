// Stand-in for the video server's client SDK (Dranetia.Serenity): an enum the client code reads.
namespace Dranetia.Serenity.Interfaces
{
    public enum VideoStreamSourceType
    {
        None,
        Primary,
        Secondary,
        ArchivedLivePreferred,
        ArchivedLive,
        DriverLive,
        ArchivedLoadAware,
        ArchivedRecoveryOnly,
        ArchivedBackup,
        Archived,
        UserLive,
        SecondaryDriverLivePreferred,
        SecondaryDriverLive,
        CloudOptimizedFormatRecording,
        Tertiary,
        PrimarySecondary,
    }
}
