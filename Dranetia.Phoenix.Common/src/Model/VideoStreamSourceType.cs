namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>Which stream of a camera a storage records or serves.</summary>
    public enum VideoStreamSourceType
    {
        None,
        Primary,
        Secondary,
        Tertiary,
        PrimarySecondary,
        Archived,
        ArchivedBackup,
        ArchivedLive,
        ArchivedLivePreferred,
        ArchivedLoadAware,
        ArchivedRecoveryOnly,
        CloudOptimizedFormatRecording,
        DriverLive,
        SecondaryDriverLive,
        SecondaryDriverLivePreferred,
        UserLive
    }
}
