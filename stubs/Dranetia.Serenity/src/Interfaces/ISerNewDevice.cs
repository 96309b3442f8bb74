// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System;
    using System.Collections.Generic;

    public interface ISerNewDevice
    {
        bool AutoCommission { get; set; }

        DeviceType DeviceType { get; set; }

        object DriverData { get; set; }

        object DriverType { get; set; }

        ISet<Uri> Endpoints { get; set; }

        string Host { get; set; }

        string Id { get; set; }

        string Ip { get; set; }

        string Name { get; set; }

        string Password { get; set; }

        int? Port { get; set; }

        object Serial { get; set; }

        string UserName { get; set; }

        object Vendor { get; set; }

        string Model { get; set; }
    }
}
