/*
 * Orders devices by icon name and breaks ties with their device state.
 */
using System;
using Dranetia.Phoenix.Common.Model;

namespace Dranetia.Phoenix.DrareDor.Comparers
{
    public class DeviceTypeStateComparer : ISourceObjectComparer
    {
        public int Compare(object x, object y)
        {
            var xDevice = x as DeviceModel;
            var yDevice = y as DeviceModel;

            // String.CompareTo uses the current culture, so the order of icon names can vary with
            // the user's locale.
            var iconNameCompareResult = xDevice.IconName.CompareTo(yDevice.IconName);
            if (iconNameCompareResult != 0)
            {
                return iconNameCompareResult;
            }
            else
            {
                return xDevice.DeviceState.CompareTo(yDevice.DeviceState);
            }
        }
    }
}
