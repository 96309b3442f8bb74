// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Resources
{
    using System;
    using System.Collections.Generic;
    using Dranetia.Serenity.Interfaces;

    public class SerNewDevice : ISerNewDevice
    {
        public string Host { get; set; }

        public string Ip { get; set; }

        public string Password { get; set; }

        public string UserName { get; set; }

        public bool AutoCommission { get; set; }

        public DeviceType DeviceType { get; set; }

        public object DriverData { get; set; }

        public object DriverType { get; set; }

        public ISet<Uri> Endpoints { get; set; }

        public string Id { get; set; }

        public string Name { get; set; }

        public int? Port { get; set; }

        public object Serial { get; set; }

        public object Vendor { get; set; }

        public string Model { get; set; }

        public string DataStorageId { get; set; }

        /// <summary>The software version of the device (a workstation registers its client version).</summary>
        public string Version { get; set; }
    }
}
