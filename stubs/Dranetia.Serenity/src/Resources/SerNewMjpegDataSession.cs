// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Resources
{
    using System.Collections.Generic;
    using Dranetia.Serenity.Enums;

    public class SerNewMjpegDataSession
    {
        public int Quality { get; set; }

        /// <summary>The width the pictures are scaled to.</summary>
        public int XResolution { get; set; }

        /// <summary>The overlays drawn into the pictures.</summary>
        public List<OverlayType> Overlays { get; set; }
    }
}
