using System;
using System.Linq;
using System.Net;

namespace Dranetia.Phoenix.Common.Extensions
{
    public static class IPAddressExtensions
    {
        /// <summary>
        /// Whether the range from this address to the other one, both included and in either order, holds at most
        /// <paramref name="maxAddresses"/> addresses. Addresses of different families are never within range.
        /// </summary>
        public static bool IsWithinRangeOfOtherIpAddress(this IPAddress address, IPAddress other, int maxAddresses)
        {
            if (address == null || other == null || address.AddressFamily != other.AddressFamily)
            {
                return false;
            }
            byte[] first = address.GetAddressBytes(), second = other.GetAddressBytes();
            int low = Math.Max(0, first.Length - 8);
            if (!first.Take(low).SequenceEqual(second.Take(low)))
            {
                return false;
            }
            ulong a = 0, b = 0;
            for (int i = low; i < first.Length; i++)
            {
                a = (a << 8) | first[i];
                b = (b << 8) | second[i];
            }
            ulong span = a > b ? a - b : b - a;
            return maxAddresses > 0 && span < (ulong)maxAddresses;
        }
    }
}
