// Stand-in for the video server's client SDK (Dranetia.Serenity): an enum of the user preferences.
namespace Dranetia.Serenity.Interfaces.Custom
{
    /// <summary>Where several sources dropped at once are placed.</summary>
    public enum PlacingMultipleCamerasOptions
    {
        Together,
        FromFirstEmptyCell,
    }
}
