using System;

namespace Dranetia.Phoenix.DrareDor.Services
{
    /// <summary>
    /// Request data for responding to messages from other applications to go live with a specific device.
    /// </summary>
    public class OpenDeviceRequest
    {
        /// <summary>
        /// A request stays valid for two minutes after it is created, measured in UTC.
        /// </summary>
        public OpenDeviceRequest()
        {
            Expires = DateTime.UtcNow.AddMinutes(2);
        }

        public string DataSourceID { get; set; }
        public string DeviceID { get; set; }
        public string IPAddress { get; set; }
        public string SerialNumber { get; set; }
        /// <summary>
        /// Set only by the constructor and cannot be changed afterwards.
        /// </summary>
        public DateTime Expires { get; }
    }
}
