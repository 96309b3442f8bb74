// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public interface ISerSchedule
    {
        string Action { get; }

        bool AllDataSources { get; set; }

        Task<bool> DeleteAsync();

        System.Threading.Tasks.Task<System.Collections.Generic.IList<ISerDataSource>> GetLinkedDataSources();

        string Id { get; }

        Task<bool> LinkDataSource(List<string> dataSourceList);

        string Name { get; set; }

        Task<Dranetia.Serenity.Utils.SerenityResponse> SaveAsync();

        IEnumerable<ISerScheduleTrigger> ScheduleTriggers { get; }

        IEnumerable<ISerDataSource> Sources { get; }

        Task<bool> UnLinkDataSource(List<string> dataSourceList);

        ISerScheduleTrigger GetNewSerScheduleTrigger();

        IList<ISerScheduleTrigger> Triggers { get; }
    }
}
