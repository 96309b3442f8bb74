// Stand-in for the video server's client SDK (Dranetia.Serenity): a clip of an export, as the client builds it.
namespace Dranetia.Serenity.Resources
{
    using System;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Interfaces.Custom;

    public class SerExportClip : ISerExportClip
    {
        public string DataEncodingID { get; set; }

        public string DataSourceId { get; set; }

        public StorageSource? DataStorageSource { get; set; }

        public DateTime EndTime { get; set; }

        public DateTime StartTime { get; set; }

        public string DataSourceName { get; set; }

        public int? DataSourceNumber { get; set; }
    }
}
