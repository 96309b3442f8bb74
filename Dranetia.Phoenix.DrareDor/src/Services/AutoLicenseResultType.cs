/*
 * Success or failure of automatic licensing.
 */
using Grpc.Core;

namespace Dranetia.Phoenix.DrareDor.Services
{
    public enum AutoLicenseResultType
    {
        SUCCESS,
        FAILED
    }
}
