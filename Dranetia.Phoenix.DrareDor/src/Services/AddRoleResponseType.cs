/*
 * Outcomes of an add role request; this set has no DUPLICATE.
 */
using Grpc.Core;
using Dranetia.Phoenix.DrareDor.Models;

namespace Dranetia.Phoenix.DrareDor.Services
{
    public enum AddRoleResponseType
    {
        ADDED,
        FAILED,
        CANCEL,
    }
}
