/*
 * Cache lookup result; Miss is 0, so a default value reads as a miss.
 */
namespace Dranetia.Phoenix.UI.Playback.Clips
{
    public enum CacheHitStatus
    {
        Miss = 0,
        Hit,
        PartialHit
    }
}
