/*
 * Outcomes of an add device request, plus a shared setting name constant.
 */
using Grpc.Core;

namespace Dranetia.Phoenix.DrareDor.Services
{
    public enum AddDeviceResponseType
    {
        ADDED,
        DUPLICATE,
        NOT_FOUND,
        SERVER_ERROR,
        SOCKET_TIMEOUT
    }

    public static class DeviceSettingsStrings
    {
        /// <summary>
        /// The setting name is matched as an exact string wherever this constant is used.
        /// </summary>
        public const string DEVICE_NAME_SETTING = "Device Name";
    }
}
