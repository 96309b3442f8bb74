/*
 * Treats a device as offline when its state string equals "offline", ignoring case.
 */
namespace VxMap.VxAPI.Extensions
{
    using Dranetia.Serenity.Interfaces;

    public static class DeviceExtensions
    {
        public static bool IsOffline(this ISerDevice device)
        {
            return device.State.ToLower() == "offline";
        }
    }
}
