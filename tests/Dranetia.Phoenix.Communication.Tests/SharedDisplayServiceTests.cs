using System;
using System.Diagnostics;
using System.IO;
using System.Reactive.Concurrency;
using System.Threading;
using Communication.Services;
using Dranetia.Phoenix.Common.Serialization;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.DataTypes.Enum;
using Xunit;

namespace Dranetia.Phoenix.Communication.Tests
{
    /// <summary>
    /// The shared display service as MasterService builds it (process manager, process monitor, workstation data),
    /// with a short-lived script in place of the client program and the workstation data in a folder of the test's own.
    /// </summary>
    public class SharedDisplayServiceTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "opscom-" + Guid.NewGuid().ToString("N"));
        private readonly NewBackgroundThreadScheduler _scheduler = new NewBackgroundThreadScheduler("test");
        private readonly WorkstationDataRepository _workstationData;
        private readonly ProcessMonitor _monitor;
        private readonly PhoenixProcessManager _processManager;
        private readonly ISharedDisplayService _service;

        public SharedDisplayServiceTests()
        {
            Directory.CreateDirectory(_folder);
            var client = Path.Combine(_folder, "OpsCenter.sh");
            File.WriteAllText(client, "#!/bin/sh\nexec sleep 60\n");
            Process.Start("chmod", $"+x \"{client}\"").WaitForExit();

            _workstationData = new WorkstationDataRepository(Path.Combine(_folder, "WorkstationData.xml"));
            _monitor = new ProcessMonitor(new ActionScheduler(_scheduler, TimeSpan.FromMilliseconds(100)));
            _processManager = new PhoenixProcessManager(_monitor, _workstationData) { ExecutablePath = client };
            _service = new SharedDisplayService(_processManager);
        }

        private void SaveMode(WorkstationModeOption mode)
        {
            _workstationData.Load().WorkstationMode = mode;
            _workstationData.Save();
        }

        [Fact]
        public void ANormalWorkstationStartsNoSharedDisplay()
        {
            Assert.False(_service.IsConfiguredForSharedDisplay());
            SaveMode(WorkstationModeOption.NormalMode);

            Assert.False(_service.StartSharedDisplayMode());
            Assert.False(_service.IsSharedDisplayModeRunning());
        }

        [Fact]
        public void ASharedDisplayStartsTheClientKeepsItRunningAndStopsIt()
        {
            SaveMode(WorkstationModeOption.SharedDisplayMode);
            Assert.True(_service.IsConfiguredForSharedDisplay());

            Assert.True(_service.StartSharedDisplayMode());
            Assert.True(_service.IsSharedDisplayModeRunning());
            int first = _monitor.ProcessId.Value;

            // The client ends; the monitor starts it again at its next check.
            Process.GetProcessById(first).Kill();
            int? restarted = null;
            for (int i = 0; i < 100 && (restarted == null || restarted == first); i++)
            {
                Thread.Sleep(100);
                restarted = _monitor.ProcessId;
            }
            Assert.NotNull(restarted);
            Assert.NotEqual(first, restarted);

            Assert.True(_service.StopSharedDisplayMode());
            Assert.False(_service.IsSharedDisplayModeRunning());
            Assert.Null(_monitor.ProcessId);
            Assert.True(Ended(restarted.Value));
        }

        /// <summary>True once the process is gone or only a zombie waiting to be reaped (Linux's /proc).</summary>
        private static bool Ended(int pid)
        {
            for (int i = 0; i < 50; i++)
            {
                try
                {
                    string stat = File.ReadAllText($"/proc/{pid}/stat");
                    if (stat.Substring(stat.LastIndexOf(')') + 2, 1) == "Z")
                    {
                        return true;
                    }
                }
                catch (IOException)
                {
                    return true;
                }
                Thread.Sleep(100);
            }
            return false;
        }

        [Fact]
        public void AClientThatCannotStartIsNotMonitored()
        {
            SaveMode(WorkstationModeOption.SharedDisplayMode);
            _processManager.ExecutablePath = Path.Combine(_folder, "missing.exe");

            Assert.False(_service.StartSharedDisplayMode());
            Assert.False(_service.IsSharedDisplayModeRunning());
        }

        public void Dispose()
        {
            _monitor.Dispose();
            _scheduler.Dispose();
            Directory.Delete(_folder, true);
        }
    }
}
