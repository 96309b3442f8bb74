using Grpc.Core;
using Dranetia.Phoenix.DrareDor.GrpcClient.Service;
using Dranetia.Phoenix.DrareDor.Tabs.SerDevices;

namespace Dranetia.Phoenix.DrareDor.Services
{
    /// <summary>
    /// Result of deleting a SerDevice.
    /// </summary>
    public enum DeleteSerDeviceResponseType
    {
        DELETED,
        FAILED,
        NOT_FOUND
    }
}
