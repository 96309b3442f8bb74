using Dranetia.Phoenix.Common.Model;
using Proto = Dranetia.Phoenix.DrareDor.GrpcClient.Service;

namespace Dranetia.Phoenix.DrareDor.Services
{
    /// <summary>
    /// Authentication state of a device.
    /// </summary>
    public enum AuthenticateDeviceResponseType
    {
        UNAUTHORIZED,
        INITIALIZING,
        AUTHORIZED,
        FAILED,
    }
}
