namespace Dranetia.Phoenix.UI.Tab.Investigation
{
    /// <summary>
    /// Playback types when playing an investigation.
    /// </summary>
    public enum InvestigationPlaybackType
    {
        PlaybackThrough,
        PlaybackSkip,
        PlaybackBookmark,
        PlaybackLock,
    }
}
