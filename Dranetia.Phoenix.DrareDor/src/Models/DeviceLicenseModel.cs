/*
 * Holds one device's license data and converts its remaining hours into whole days, rounding any
 * partial day up.
 */
using System;

namespace Dranetia.Phoenix.DrareDor.Models
{
    public class DeviceLicenseModel
    {
        public DeviceLicenseModel(string name, bool isLicensed, ulong remaningHours, string activationDate)
        {
            Name = name;
            Licensed = isLicensed;
            RemainingHours = remaningHours;
            ActivationDate = activationDate;
        }

        public string Name { get; }
        public bool Licensed { get; set; }
        public ulong RemainingHours { get; }
        public string ActivationDate { get; }

        public int ComputeRemainingDays()
        {
            if (RemainingHours < ulong.MinValue)
            {
                return 0;
            }

            // Dividing by 24.0 makes the division floating-point so Math.Ceiling can round up: 25
            // hours gives about 1.04 and returns 2, 48 gives 2, 0 gives 0.
            return (int)Math.Ceiling(RemainingHours / 24.0);
        }
    }
}
