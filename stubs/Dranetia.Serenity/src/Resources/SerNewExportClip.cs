// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Resources
{
    using System;
    using Dranetia.Serenity.Interfaces;

    /// <summary>One span of one data source's recording that a new export holds.</summary>
    public class SerNewExportClip : ISerNewExportClip
    {
        public string Data_Source_ID { get; set; }

        public DateTime Start_Time { get; set; }

        public DateTime End_Time { get; set; }

        /// <summary>The recorded stream (encoding) to export; null for the data source's default.</summary>
        public string DataEncodingID { get; set; }
    }
}
