/*
 * Four display states, pairing fixed or PTZ with normal or selected.
 */
namespace Mapping
{
    public enum CameraState
    {
        FixedNormal,
        FixedSelected,
        PTZNormal,
        PTZSelected
    }
}
