using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using TestSupport;
using Xunit;

namespace ModifyOldInstaller.Tests
{
    /// <summary>
    /// Runs the program's Main with the cscript stand-in (stubs/cscript) first on the PATH; the stand-in writes
    /// each script it is given to the file that CSCRIPT_LOG names.
    /// </summary>
    public class ProgramTests
    {
        private static readonly string StubFolder = Path.GetFullPath(Path.Combine(
            AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "stubs", "cscript"));

        private static (string output, string scripts) RunMain(params string[] args)
        {
            MonoRegistry.SetWindowsVersion("WinNT", "6.1", null, null);
            var log = Path.GetTempFileName();
            Environment.SetEnvironmentVariable("CSCRIPT_LOG", log);
            var path = Environment.GetEnvironmentVariable("PATH") ?? string.Empty;
            if (!path.StartsWith(StubFolder))
            {
                Environment.SetEnvironmentVariable("PATH", StubFolder + Path.PathSeparator + path);
            }
            var output = CaptureMain(args);
            var scripts = File.ReadAllText(log);
            File.Delete(log);
            return (output, scripts);
        }

        /// <summary>Runs Main and gives what it wrote to the console.</summary>
        private static string CaptureMain(string[] args)
        {
            var console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                typeof(ModifyOldInstaller.Program).Assembly.EntryPoint.Invoke(null, new object[] { args });
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }

        [Fact]
        public void OneRunsTheModifyScript()
        {
            var (_, scripts) = RunMain("1");

            Assert.Contains("Modifying the old installer.", scripts);
            Assert.DoesNotContain("Rolling back", scripts);
        }

        // Started as the README starts it, by a user whose temp folder holds a space: the script still runs.
        [Fact]
        public void ATempFolderWithASpaceStillRunsTheScript()
        {
            var root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
            try
            {
                var log = Path.Combine(root, "cscript.log");
                var start = new ProcessStartInfo("mono", $"\"{typeof(ModifyOldInstaller.Program).Assembly.Location}\" 1") { UseShellExecute = false, RedirectStandardOutput = true };
                start.EnvironmentVariables["TMPDIR"] = Directory.CreateDirectory(Path.Combine(root, "user temp")).FullName + "/";
                start.EnvironmentVariables["MONO_REGISTRY_PATH"] = Directory.CreateDirectory(Path.Combine(root, "registry")).FullName;
                start.EnvironmentVariables["PATH"] = StubFolder + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH");
                start.EnvironmentVariables["CSCRIPT_LOG"] = log;
                using (var process = Process.Start(start))
                {
                    process.StandardOutput.ReadToEnd();
                    Assert.True(process.WaitForExit(60000));
                }

                Assert.Contains("Modifying the old installer.", File.Exists(log) ? File.ReadAllText(log) : string.Empty);
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void ZeroRunsTheRollbackScript()
        {
            var (_, scripts) = RunMain("0");

            Assert.Contains("Rolling back the changes made to the old installer.", scripts);
        }

        [Theory]
        [InlineData(new string[0], "Need one argument")]
        [InlineData(new[] { "2" }, "Invalid argument")]
        public void OtherArgumentsRunNoScript(string[] args, string message)
        {
            var (output, scripts) = RunMain(args);

            Assert.Contains(message, output);
            Assert.Equal(string.Empty, scripts);
        }

        [Fact]
        public void Windows10IsSkipped()
        {
            MonoRegistry.SetWindowsVersion("WinNT", "6.3", 10, 0);

            Assert.Contains("don't need to modify", CaptureMain(new[] { "1" }));
        }
    }
}
