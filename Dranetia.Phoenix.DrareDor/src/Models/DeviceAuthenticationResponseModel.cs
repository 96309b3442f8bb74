/*
 * Pairs a device ID with the response type from authenticating that device.
 */
using Dranetia.Phoenix.DrareDor.Services;

namespace Dranetia.Phoenix.DrareDor.Models
{
    public class DeviceAuthenticationResponseModel
    {
        public string DeviceId { get; set; }

        public AuthenticateDeviceResponseType Response { get; set; }
    }
}
