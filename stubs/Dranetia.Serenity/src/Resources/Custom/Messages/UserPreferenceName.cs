// Stand-in for the video server's client SDK (Dranetia.Serenity): the names of the user preferences that
// UserPreferenceChangedMessage carries.
namespace Dranetia.Serenity.Resources.Custom.Messages
{
    public enum UserPreferenceName
    {
        ShowSourceNames,
        ShowTopOverlayBar,
        UseLiveLabelForTimestamp,
        VideoAspectRatioOption,
        ShowImmersivePositionIndicator,
    }
}
