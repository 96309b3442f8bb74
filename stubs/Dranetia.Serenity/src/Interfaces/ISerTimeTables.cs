// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public interface ISerTimeTables
    {
        Task<string> CreateNewTimeTable(ISerTimeTable newSerTimeTable);

        ISerTimeTable GetSerNewTimeTable();

        bool HasAddTimeTablePermission { get; }

        List<ISerTimeTable> TimeTables { get; }
    }
}
