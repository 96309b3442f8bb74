// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Enums;

    public interface ISerConfigTime
    {
        bool CanEdit { get; }

        List<string> ExternalTimeServers { get; set; }

        Task<bool> SaveAsync();

        TimeServerSource ServerSource { get; set; }

        System.DateTime Time { get; set; }

        string TimeZone { get; set; }
    }
}
