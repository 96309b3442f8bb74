/*
 * Picks the marker icon name for an access point from its device state, its access type and its
 * list of access statuses. An offline device always wins over any status. Otherwise the first
 * status found in a fixed order (open, locked, unlocked, closed, fault, propped, forced, unknown)
 * picks the icon, using the door-reader set, the gate set or the plain door set depending on the
 * type. If nothing matches, the unknown-door name is returned.
 */
using Dranetia.Phoenix.Common.Model;
using Dranetia.Serenity.Interfaces;
using System.Linq;
using static DataTypes.Constants.DoorIconNames;

namespace VxMap.VxAPI.Extensions
{
    public static class AccessPointExtensions
    {
        public static string GetAccessPointMarkerIcon(this ISerAccessPoint accessPoint)
        {
            // Computed once and checked first in every branch, so an offline access point reports
            // offline even if its status list says open or forced.
            var isOffline = accessPoint.State == DeviceState.OFFLINE;
            // Fallback returned when no condition matches, for example a door whose status list is
            // empty.
            var icon = DOOR_UNKNOWN;
            // The status list can hold several values at once, so the order of the checks below
            // decides the result. For example, a door with both CLOSED and LOCKED gets the locked
            // reader icon, because LOCKED is tested before CLOSED.
            var status = accessPoint.Status;
            if (accessPoint.AccessType == AccessPointType.Door)
            {
                if (isOffline)
                    icon = DOOR_READER_OFFLINE;
                else if (status.Any(s => s == AccessStatus.OPEN))
                    icon = DOOR_READER_OPEN;
                else if (status.Any(s => s == AccessStatus.LOCKED))
                    icon = DOOR_READER_LOCKED;
                else if (status.Any(s => s == AccessStatus.UNLOCKED))
                    icon = DOOR_READER_UNLOCKED;
                else if (status.Any(s => s == AccessStatus.CLOSED))
                    icon = DOOR_READER_CLOSED;
                else if (status.Any(s => s == AccessStatus.FAULT))
                    icon = DOOR_READER_FAULT;
                else if (status.Any(s => s == AccessStatus.PROPPED))
                    icon = DOOR_READER_PROPPED;
                else if (status.Any(s => s == AccessStatus.FORCED))
                    icon = DOOR_READER_FORCED;
                else if (status.Any(s => s == AccessStatus.UNKNOWN))
                    icon = DOOR_READER_UNKNOWN;
            }
            else if (accessPoint.AccessType == AccessPointType.Gate)
            {
                if (isOffline)
                    icon = GATE_OFFLINE;
                else if (status.Any(s => s == AccessStatus.OPEN))
                    icon = GATE_OPEN;
                else if (status.Any(s => s == AccessStatus.LOCKED))
                    icon = GATE_LOCKED;
                else if (status.Any(s => s == AccessStatus.UNLOCKED))
                    icon = GATE_UNLOCKED;
                else if (status.Any(s => s == AccessStatus.CLOSED))
                    icon = GATE_CLOSED;
                else if (status.Any(s => s == AccessStatus.FAULT))
                    icon = GATE_FAULT;
                else if (status.Any(s => s == AccessStatus.PROPPED))
                    icon = GATE_PROPPED;
                else if (status.Any(s => s == AccessStatus.FORCED))
                    icon = GATE_FORCED;
                else if (status.Any(s => s == AccessStatus.UNKNOWN))
                    icon = GATE_UNKNOWN;
            }
            else
            {
                // Any access type other than door or gate lands here. This chain has no UNKNOWN
                // test, so a status list holding only UNKNOWN keeps the initial DOOR_UNKNOWN name.
                if (isOffline)
                    icon = DOOR_OFFLINE;
                else if (status.Any(s => s == AccessStatus.OPEN))
                    icon = DOOR_OPEN;
                else if (status.Any(s => s == AccessStatus.LOCKED))
                    icon = DOOR_LOCKED;
                else if (status.Any(s => s == AccessStatus.UNLOCKED))
                    icon = DOOR_UNLOCKED;
                else if (status.Any(s => s == AccessStatus.CLOSED))
                    icon = DOOR_CLOSED;
                else if (status.Any(s => s == AccessStatus.FAULT))
                    icon = DOOR_FAULT;
                else if (status.Any(s => s == AccessStatus.PROPPED))
                    icon = DOOR_PROPPED;
                else if (status.Any(s => s == AccessStatus.FORCED))
                    icon = DOOR_FORCED;
            }
            return icon;
        }
    }
}
