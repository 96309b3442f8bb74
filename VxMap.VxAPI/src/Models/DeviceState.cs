/*
 * Device status with three values: unknown, offline or online.
 */
namespace VxMap.VxAPI.Models
{
    public enum DeviceState
    {
        Unknown,
        Offline,
        Online
    }
}
