namespace Dranetia.Phoenix.DrareDor.Tabs.Rules.Responses
{
    /// <summary>
    /// Defines the type of Category in the response of a rule.
    /// </summary>
    public enum CategoryType
    {
        /// <summary>
        /// Response categories; None means no category has been chosen.
        /// </summary>
        None,

        ActivateRelays,

        BookmarkRecording,

        DisplayVideo,

        PtzPresetPattern,

        ExternalNotification,

        InternalNotification,

        Recording,

        CustomScript
    }
}
