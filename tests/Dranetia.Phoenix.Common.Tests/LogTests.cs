using System;
using System.IO;
using Dranetia.Phoenix.Common.Logging;
using Xunit;

namespace Dranetia.Phoenix.Common.Tests
{
    public class LogTests
    {
        [Fact]
        public void WritesLevelTextAndExceptionToTheLogFileUntilStopped()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "Logs", "test.log");
            Log.LogFilePath = path;
            try
            {
                Log.Warn("disk low");
                Log.DebugFormat2("{0} of {1}", 3, 4);
                Log.Error("save failed", new InvalidOperationException("no access"));
                Log.Stop();
                Log.Info("after stop");

                string text = File.ReadAllText(path);
                Assert.Contains("WARN  disk low", text);
                Assert.Contains("DEBUG 3 of 4", text);
                Assert.Contains("ERROR save failed System.InvalidOperationException: no access", text);
                Assert.DoesNotContain("after stop", text);
            }
            finally
            {
                Log.Stop();
                Directory.Delete(Path.GetDirectoryName(Path.GetDirectoryName(path)), true);
            }
        }
    }
}
