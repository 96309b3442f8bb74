
/*
 * Outcomes of a device commissioning request.
 */
namespace Dranetia.Phoenix.DrareDor.Services
{
    public enum CommissionDeviceResponseType
    {
        ADDED,
        LICENESE_REQUIRED,
        NOT_FOUND,
        ERROR,
    }
}
