using System;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.Interfaces.Monitor
{
    /// <summary>Shows video on monitors of other workstations (by monitor number and cell).</summary>
    public interface IRemoteMonitorService
    {
        Task<bool> Exists(int monitorNumber);

        Task<bool> Exists(int monitorNumber, int cellIndex);

        Task<bool> PushDatasourceToMonitor(int monitorNumber, int cellIndex, string dataSourceId, int? speed = null, DateTime? startTime = null);
    }
}
