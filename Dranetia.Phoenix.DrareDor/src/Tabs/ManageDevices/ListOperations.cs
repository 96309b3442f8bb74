/*
 * Reports what an add or remove operation did to a keyed list.
 */
namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices
{
    public enum ListOperations
    {
        ADD,
        UPDATE,
        REMOVE,
        NOT_ADDED
    }
}
