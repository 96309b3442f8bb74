// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Threading.Tasks;

    public interface ISerTimeTables
    {
        Task<object> CreateNewTimeTable(object newSerTimeTable);

        object GetSerNewTimeTable();

        bool HasAddTimeTablePermission { get; }
    }
}
