using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using CustomBundleUI.Core;
using Xunit;

namespace CustomBundleUI.Tests
{
    public class ApplicationsManagerTests
    {
        private class Logger : ILogger
        {
            public void LogError(string msg) { }
            public void LogStandard(string msg) { }
            public void LogDebug(string msg) { }
            public void LogVerbose(string msg) { }
            public void LogStandardEvent(string eventName, EventArgs args = null) { }
            public void LogDebugEvent(string eventName, EventArgs args = null) { }
            public void LogVerboseEvent(string eventName, EventArgs args = null) { }
        }

        [Fact]
        public void ARunningClientIsFoundAndShutDownAndItsExitIsReported()
        {
            // A process named as the client: a copy of sleep called OpsCenter.
            var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            var exe = Path.Combine(dir, "OpsCenter");
            File.Copy("/bin/sleep", exe);
            Process.Start("chmod", $"+x {exe}").WaitForExit();
            var client = Process.Start(new ProcessStartInfo(exe, "60") { UseShellExecute = false });
            try
            {
                Thread.Sleep(200);
                var manager = new ApplicationsManager(new Logger());
                Assert.True(manager.IsOpsCenterRunning);
                Assert.True(manager.AreAnyApplicationsRunning);
                Assert.Single(manager.RunningApplications);

                var exited = new ManualResetEventSlim();
                manager.OpsCenterExitedEvent += (s, e) => exited.Set();
                manager.ShutdownAllApplications();

                Assert.True(exited.Wait(TimeSpan.FromSeconds(10)));
                Assert.False(manager.AreAnyApplicationsRunning);
                Assert.Empty(manager.RunningApplications);
            }
            finally
            {
                if (!client.HasExited) client.Kill();
                Directory.Delete(dir, true);
            }
        }
    }
}
