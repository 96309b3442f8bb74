// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Resources;

    public interface ISerRule
    {
        Task<bool> DeleteAsync();

        bool Enabled { get; set; }

        ISerRuleTrigger GetNewSerRuleTrigger(string situationType, List<SerResourceRef> resourceRefs);

        Task<List<ISerTimeTable>> GetTimeTablesAsync();

        string Id { get; }

        string Name { get; set; }

        List<SerResourceBase> Responses { get; }

        Task<bool> SaveAsync();

        List<string> TimeTableIds { get; set; }

        IList<ISerRuleTrigger> Triggers { get; }
    }
}
