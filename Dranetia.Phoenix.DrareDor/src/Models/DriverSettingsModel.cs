using Dranetia.Serenity.Interfaces;
using System;

namespace Dranetia.Phoenix.DrareDor.Models
{
    /// <summary>
    /// Driver details taken from either a gRPC driver message or a driver interface. Both sources
    /// map the same four fields.
    /// </summary>
    public class DriverSettingsModel
    {
        public DriverSettingsModel(Draredor.Driver driver)
        {
            Type = driver.Type;
            Name = driver.Name;
            Vendor = driver.Vendor;
            Version = driver.Version;
        }

        public DriverSettingsModel(ISerDriver driver)
        {
            Type = driver.Type;
            Name = driver.Name;
            Vendor = driver.Vendor;
            Version = driver.Version;
        }
        public DriverSettingsModel()
        { }
        /// <summary>
        /// Type of the driver; mapped to "type" field
        /// </summary>
        public String Type { get; set; }

        /// <summary>
        /// Driver's name
        /// </summary>
        public String Name { get; set; }

        /// <summary>
        /// Vendor
        /// </summary>
        public String Vendor { get; set; }

        /// <summary>
        /// Version; "unknown" for generic drivers
        /// </summary>
        public String Version { get; set; }

        public String DisplayName { get { return Name; } }
        /// <summary>
        /// Convert.ToString turns a null Name into an empty string, so ToString never returns null.
        /// </summary>
        public override string ToString() { return Convert.ToString(DisplayName); }
    }
}
