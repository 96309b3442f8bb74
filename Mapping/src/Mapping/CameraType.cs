/*
 * Camera kinds numbered from 1, so the value zero names no member.
 */
namespace Mapping
{
    public enum CameraType
    {
        PTZ = 1,
        Fixed = 2,
        Immersive_180 = 3,
        Immersive_270 = 4,
        Immersive_360 = 5,
        EvolutionCamera = 6
    }
}
