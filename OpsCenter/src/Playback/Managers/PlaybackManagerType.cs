/*
 * Kinds of playback manager; SINGLE_CELL is 0, so it is the default value.
 */
namespace Dranetia.Phoenix.UI.Playback.Managers
{
    public enum PlaybackManagerType
    {
        SINGLE_CELL = 0,
        SYNC_PLAYBACK,
        INVESTIGATION,
        RETRIM
    }
}
