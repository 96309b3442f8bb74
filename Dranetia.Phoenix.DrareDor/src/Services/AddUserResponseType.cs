/*
 * Outcomes of an add user request. When the role step fails, the result is a separate value,
 * ROLE_ASSIGNEMENT_FAILED, not FAILED.
 */
using Grpc.Core;

using Dranetia.Phoenix.DrareDor;
using Dranetia.Phoenix.DrareDor.Comparers;
using Dranetia.Phoenix.DrareDor.Components.Dialogs;
using Dranetia.Phoenix.DrareDor.Converters;
using Dranetia.Phoenix.DrareDor.Models;


namespace Dranetia.Phoenix.DrareDor.Services
{
    public enum AddUserResponseType
    {
        ADDED,
        DUPLICATE,
        FAILED,
        CANCEL,
        ROLE_ASSIGNEMENT_FAILED,
    }
}
