/*
 * Decides when two device IO entries count as equal, matching alarm inputs and relay outputs by
 * both Id and State rather than by reference.
 */
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Models.Interface;
using System.Collections.Generic;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices
{
    internal class DeviceIoComparer : IEqualityComparer<IDeviceIo>
    {         
        /// <summary>
        /// comparer for device IO
        /// </summary>
        public bool Equals(IDeviceIo x, IDeviceIo y)
        {
            bool isEqual = false;
            // Only alarm inputs and relay outputs can match; any other x, including null, gives
            // false, even if y is the same object.
            if (x is DrareDorAlarmInputModel)
            {
                var xAlarmInput = x as DrareDorAlarmInputModel;
                var yAlarmInput = y as DrareDorAlarmInputModel;
                // The as cast gives null when y is another kind, so an alarm input never equals a
                // relay output with the same Id.
                isEqual = yAlarmInput != null && xAlarmInput.Id.Equals(yAlarmInput.Id) && (xAlarmInput.State == yAlarmInput.State);
            }
            else if (x is DrareDorRelayOutputModel)
            {
                var xRelayOutput = x as DrareDorRelayOutputModel;
                var yRelayOutput = y as DrareDorRelayOutputModel;
                isEqual = yRelayOutput != null && xRelayOutput.Id.Equals(yRelayOutput.Id) && (xRelayOutput.State == yRelayOutput.State);
            }

            return isEqual;
        }

        /// <summary>
        /// get hash code
        /// </summary>
        public int GetHashCode(IDeviceIo deviceIo)
        {
            // Hashing on Id alone agrees with Equals, since equal items share an Id; items
            // differing only in State share a hash.
            return deviceIo.Id.GetHashCode();
        }
    }
}
