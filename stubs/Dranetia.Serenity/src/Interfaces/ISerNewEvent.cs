// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Collections.Generic;

    public interface ISerNewEvent
    {
        string SituationType { get; }

        string SourceDeviceID { get; }

        string SourceUserName { get; }

        IEnumerable<KeyValuePair<string, object>> Properties { get; }
    }
}
