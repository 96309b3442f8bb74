using System.Diagnostics;
using System.IO;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Serialization;
using Dranetia.Phoenix.DataTypes.Enum;

namespace Dranetia.Phoenix.Common.Windows
{
    /// <summary>
    /// Starts the Phoenix client (OpsCenter.exe beside this program) on a workstation that the workstation data marks
    /// as a shared display, and keeps it running through a <see cref="ProcessMonitor"/>.
    /// </summary>
    public class PhoenixProcessManager : IPhoenixProcessManager
    {
        public const string PHOENIX_EXECUTABLE = "OpsCenter.exe";

        private readonly ProcessMonitor _processMonitor;
        private readonly IWorkstationDataRepository _workstationDataRepository;

        public PhoenixProcessManager(ProcessMonitor processMonitor, IWorkstationDataRepository workstationDataRepository)
        {
            _processMonitor = processMonitor;
            _workstationDataRepository = workstationDataRepository;
        }

        public string ExecutablePath { get; set; } = Path.Combine(CommonDirectories.AppDirectory, PHOENIX_EXECUTABLE);

        public bool IsConfigSharedDisplayMode()
        {
            // Read anew each time: the client saves the mode when its configuration changes.
            var workstationData = _workstationDataRepository.Load();
            return workstationData != null && workstationData.WorkstationMode == WorkstationModeOption.SharedDisplayMode;
        }

        public bool StartProcess()
        {
            if (_processMonitor.IsMonitoring)
            {
                return true;
            }
            Log.Info($"Starting {ExecutablePath} for the shared display.");
            return _processMonitor.StartMonitoring(new ProcessStartInfo(ExecutablePath)
            {
                UseShellExecute = false,
                WorkingDirectory = Path.GetDirectoryName(ExecutablePath)
            });
        }

        public bool IsProcessBeingMonitored()
        {
            return _processMonitor.IsMonitoring;
        }

        public bool StopProcess()
        {
            _processMonitor.StopMonitoring();
            return true;
        }
    }
}
