// Stand-in for the video server's client SDK (Dranetia.Serenity): the monitors of the connected systems' devices.
namespace Dranetia.Serenity.Interfaces
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Enums;
    using Dranetia.Serenity.Transport;

    public interface ISerMonitors
    {
        /// <summary>The monitors the last read returned (null before the first).</summary>
        IList<ISerMonitor> Resources { get; }

        Task<IList<ISerMonitor>> GetAll();

        Task<ISerMonitor> GetMonitorByIdAsync(string systemId, string monitorId);

        Task<ISerMonitor> GetMonitorByNumberAsync(string systemId, int monitorNumber);

        /// <summary>The monitors with this number, on every system.</summary>
        Task<IList<ISerMonitor>> GetMonitorsAsync(int monitorNumber);

        /// <summary>Reads the monitors again, one page per system.</summary>
        ObservableResult<ISerMonitor> Refresh();

        /// <summary>Forgets the monitors read so far.</summary>
        void ClearData();

        /// <summary>Gives the workstation's (device's) monitor this name, number and layout, adding it when it has none.</summary>
        Task<bool> CreateOrUpdateMonitor(ISerSystemInternal system, string workstationId, string name, int? number,
            CellLayout layout = CellLayout.OneByOne);

        /// <summary>Adds a monitor to the workstation (device); a number in use on the system is refused (NonUniqueSerPropertyException).</summary>
        Task<bool> CreateMonitor(ISerSystemInternal system, string workstationId, int number, string name, CellLayout layout);

        /// <summary>Gives the monitor of the system another layout and saves it.</summary>
        Task<bool> UpdateMonitorLayoutAsync(string systemId, string monitorId, Dranetia.Serenity.Enums.CellLayout layout);
    }
}
