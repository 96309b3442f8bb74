// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Utils
{
    using System;
    using Dranetia.Serenity.Interfaces;

    public class SerDataSourceHelper
    {
        /// <summary>Set by the client; data sources ask it for their alarm state (RefreshAlarmStatus).</summary>
        public static Func<ISerDataSource, bool> CheckAlarmStatusCallback { get; set; }
    }
}
