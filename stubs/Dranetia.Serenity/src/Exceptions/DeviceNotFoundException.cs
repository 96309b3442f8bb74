// Stand-in for the video server's client SDK (Dranetia.Serenity): an error the client may catch.
namespace Dranetia.Serenity.Exceptions
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Enums;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Interfaces.Custom;
    using Dranetia.Serenity.Interfaces.Transport;
    using Dranetia.Serenity.Primitives;
    using Dranetia.Serenity.Resources;
    using Dranetia.Serenity.Resources.Custom;
    using Dranetia.Serenity.Resources.Requests;
    using Dranetia.Serenity.Utils;

    public class DeviceNotFoundException : System.Exception
    {
        public DeviceNotFoundException() { }

        public DeviceNotFoundException(string message) : base(message) { }

        public string DeviceId { get; set; }
    }
}
