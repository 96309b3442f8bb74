using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Serenity.Interfaces;
using System;
using System.Linq;
using System.Threading.Tasks;
using Dranetia.Phoenix.Interfaces.Monitor;

namespace Dranetia.Phoenix.UI.Monitors
{
    /// <summary>
    /// Class RemoteMonitorService.
    /// </summary>
    public class RemoteMonitorService : IRemoteMonitorService
    {
        /// <summary>
        /// Constant DEFAULT_SEND_CELL
        /// </summary>
        public const int DEFAULT_SEND_CELL = 1;

        /// <summary>
        /// The security manager
        /// </summary>
        private readonly ISecurityManager _securityManager;

        /// <summary>
        /// The repository
        /// </summary>
        private readonly ISerRepository _repository;

        /// <summary>
        /// Initializes a new instance of the <see cref="RemoteMonitorService"/> class.
        /// </summary>
        /// <param name="securityManager">The security manager.</param>
        /// <exception cref="System.ArgumentNullException"></exception>
        public RemoteMonitorService(ISecurityManager securityManager)
        {
            // The repository is taken from the security manager once, at construction.
            if (securityManager == null) { throw new ArgumentNullException(); }

            _securityManager = securityManager;
            _repository = securityManager.Repository;
        }

        #region IRemoteMonitorService Methods

        /// <summary>
        /// Checks to see if monitor exists on any devices.
        /// </summary>
        /// <param name="monitorNumber">The screen number to check.</param>
        /// <returns>
        ///   <c>true</c> if monitor exists; otherwise <c>false</c>.
        /// </returns>
        public async Task<bool> Exists(int monitorNumber)
        {
            // A null system id searches every connected site.
            return await GetFirstMonitorAsync(null, monitorNumber) != null;
        }

        /// <summary>
        /// Checks if the monitor and specified monitor cell exist on any site.
        /// </summary>
        /// <param name="monitorNumber">The screen number to check.</param>
        /// <param name="cellIndex">The monitor cell index.</param>
        /// <returns>
        ///   <c>true</c> if the monitor and monitor cell exists; otherwise <c>false</c>
        /// </returns>
        /// <exception cref="System.ArgumentOutOfRangeException">The monitor cell index must be greater than zero.</exception>
        public async Task<bool> Exists(int monitorNumber, int cellIndex)
        {
            // Cell indexes start at 1; zero or a negative index is rejected.
            if (cellIndex <= 0) { throw new ArgumentOutOfRangeException(); }

            var monitor = await GetFirstMonitorAsync(null, monitorNumber);

            // Null when no monitor is found, and null compared with a number gives false, so a
            // missing monitor reports false.
            return (monitor?.Cells.Count()) >= cellIndex;
        }

        /// <summary>
        /// Requests the the data be pushed to the specified monitor and monitor cell.
        /// </summary>
        /// <param name="monitorNumber">The screen number of the monitor to receive the data source.</param>
        /// <param name="cellIndex">The monitor cell index.</param>
        /// <param name="dataSourceId">The identifier of the data source to push.</param>
        /// <param name="speed">The speed.</param>
        /// <param name="startTime">in playback start looking for time</param>
        /// <returns>A boolean indicating success.</returns>
        /// <exception cref="System.ArgumentOutOfRangeException">The monitor cell index must be greater than zero.</exception>
        public async Task<bool> PushDatasourceToMonitor(int monitorNumber, int cellIndex, string dataSourceId, int? speed, DateTime? startTime = null)
        {
            if (cellIndex <= 0) { throw new ArgumentOutOfRangeException(); }

            // When a source is sent with no speed, the default of 1 is used; a null source keeps a
            // null speed.
            if (speed == null && dataSourceId != null) { speed = DEFAULT_SEND_CELL; }

            var result = false;

            // Figure out which device has the monitor number
            var monitor = await GetFirstMonitorAsync(null, monitorNumber);
            // A missing monitor or a cell index beyond its cell count leaves the result false
            // without sending anything.
            if (monitor?.Cells.Count() >= cellIndex)
            {
                result = await monitor.LoadDataSourceAsync(cellIndex, dataSourceId, speed, startTime);
            }

            return result;
        }

        private async Task<ISerMonitor> GetFirstMonitorAsync(string systemID, int monitorNumber)
        {
            // Sites are searched in the order the connection store returns them, and the first
            // match wins. A monitor number that exists on several sites resolves to the earliest
            // one.
            foreach (var siteInfo in _repository.ConnectionStore.GetConnectedSites())
            {
                // A null or empty system id matches every site.
                if (string.IsNullOrEmpty(systemID) || systemID == siteInfo.SystemId)
                {
                    var monitor = await _repository.Monitors.GetMonitorByNumberAsync(siteInfo.SystemId, monitorNumber);

                    if (monitor != null)
                    {
                        return monitor;
                    }
                }
            }

            return null;
        }

        #endregion
    }
}
