// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Resources
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Enums;
    using Dranetia.Serenity.Exceptions;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Interfaces.Custom;
    using Dranetia.Serenity.Interfaces.Transport;
    using Dranetia.Serenity.Primitives;
    using Dranetia.Serenity.Resources.Custom;
    using Dranetia.Serenity.Resources.Requests;
    using Dranetia.Serenity.Utils;

    public class SerObjectLineCounter
    {
        public int EventWindowSecs { get; set; }
    }
}
