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

            var lines = new System.Collections.Concurrent.BlockingCollection<string>();
            using (var process = Process.Start(startInfo))
            {
                process.OutputDataReceived += (sender, e) => { if (e.Data != null) lines.Add(e.Data); };
                process.BeginOutputReadLine();
                try
                {
                    Assert.True(WaitForLine(lines, "Started.", out _), "the service did not start");

                    process.StandardInput.WriteLine();
                    Assert.True(WaitForLine(lines, "Stopped.", out string before), "the service did not stop");
                    Assert.DoesNotContain("failed", before);
                    // Its exit is not asserted: after Main has returned, Mono now and then deadlocks while it shuts down, or
                    // waits 40 s for a finalizer of its pipe listener; the process is then killed below.
                    process.WaitForExit(30000);
                }
                finally
                {
                    if (!process.HasExited)
                    {
                        process.Kill();
                    }
                }
            }
        }

        /// <summary>Waits up to a minute for a line starting with the text; gives the lines read before it.</summary>
        private static bool WaitForLine(System.Collections.Concurrent.BlockingCollection<string> lines, string start, out string before)
        {
            var read = new System.Text.StringBuilder();
            var deadline = DateTime.UtcNow.AddMinutes(1);
            while (lines.TryTake(out string line, Math.Max(0, (int)(deadline - DateTime.UtcNow).TotalMilliseconds)))
            {
                if (line.StartsWith(start, StringComparison.Ordinal))
                {
                    before = read.ToString();
                    return true;
                }
                read.AppendLine(line);
            }
            before = read.ToString();
            return false;
        }
    }
}
