/*
 * Device authentication states. UNAUTHORIZED is first, so it is the default.
 */
using Dranetia.Phoenix.Common.Model;

namespace Dranetia.Phoenix.DrareDor.Services
{
    public enum AuthenticateDeviceResponseType
    {
        UNAUTHORIZED,
        INITIALIZING,
        AUTHORIZED,
        FAILED,
    }
}
