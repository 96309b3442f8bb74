using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Dranetia.Phoenix.Communication.Tests
{
    /// <summary>
    /// The service as its program runs it (Program.Main, the console host, MasterService), in a process of its own:
    /// Mono's named-pipe listener keeps threads that must not outlive the test's application domain.
    /// </summary>
    public class MasterServiceTests
    {
        [Fact]
        public void TheProgramStartsTheServiceAndStopsItOnEnter()
        {
            var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Dranetia.Phoenix.Communication.exe");
            var startInfo = new ProcessStartInfo("mono", $"\"{exe}\"")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            };

            using (var process = Process.Start(startInfo))
            {
                string line;
                while ((line = process.StandardOutput.ReadLine()) != null && !line.StartsWith("Started.", StringComparison.Ordinal))
                {
                }
                Assert.NotNull(line);

                process.StandardInput.WriteLine();
                string rest = process.StandardOutput.ReadToEnd();
                Assert.True(process.WaitForExit(30000));
                Assert.Contains("Stopped.", rest);
                Assert.DoesNotContain("failed", rest);
            }
        }
    }
}
