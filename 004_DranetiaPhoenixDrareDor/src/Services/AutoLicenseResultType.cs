using Grpc.Core;
using Dranetia.Phoenix.DrareDor.GrpcClient.License;
using Dranetia.Phoenix.DrareDor.GrpcClient.Service;
using static Dranetia.Phoenix.DrareDor.GrpcClient.Service.GetAutoLicenseRequest.Types;

namespace Dranetia.Phoenix.DrareDor.Services
{
    /// <summary>
    /// Result of an automatic license request.
    /// </summary>
    public enum AutoLicenseResultType
    {
        SUCCESS,
        FAILED
    }
}
