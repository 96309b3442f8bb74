// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Resources
{
    using System.Collections.Generic;
    using Dranetia.Serenity.Interfaces;

    public class SerNewExport : ISerNewExport
    {
        public IList<ISerNewExportClip> Export_Clips { get; set; }

        public string SystemId { get; set; }

        public string Name { get; set; }

        public string Protect { get; set; }

        /// <summary>The media type of the export file to make.</summary>
        public string Format { get; set; }
    }
}
