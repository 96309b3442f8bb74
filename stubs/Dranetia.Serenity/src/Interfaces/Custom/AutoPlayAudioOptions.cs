// Stand-in for the video server's client SDK (Dranetia.Serenity): the user preference that picks which cells play
// their audio by themselves.
namespace Dranetia.Serenity.Interfaces.Custom
{
    public enum AutoPlayAudioOptions
    {
        NoneMuted,
        ThisSelectedTile,
        Click,
        MUTE_ALL_CELLS,
    }
}
