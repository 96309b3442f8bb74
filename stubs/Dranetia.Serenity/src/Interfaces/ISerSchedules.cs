// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public interface ISerSchedules
    {
        Task<ISerSchedule> CreateNewSchedule(string name = default, bool alwaysOn = default, bool arg2 = default);

        Task<ISerSchedules> GetSchedules(object name);

        bool HasAddSchedulePermission { get; }

        bool HasCreateSchedulePermission { get; }

        List<ISerSchedule> Schedules { get; }
    }
}
