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

    public class SerNewMarker
    {
        public int? VxCameraNumber { get; set; }

        public SerResourceRef ResourceRef { get; set; }

        public SerNewMarker()
        {
        }

        public SerNewMarker(float x, float y, float angle, string name, int? vxCameraNumber)
        {
            X = x;
            Y = y;
            Angle = angle;
            Name = name;
            VxCameraNumber = vxCameraNumber;
        }

        public float X { get; set; }

        public float Y { get; set; }

        public float Angle { get; set; }

        public string Name { get; set; }
    }
}
