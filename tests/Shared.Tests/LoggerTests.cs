using System.IO;
using Xunit;

namespace Shared.Tests
{
    public class LoggerTests
    {
        [Fact]
        public void AppendsToAnExistingFile()
        {
            var path = Path.GetTempFileName();
            File.WriteAllText(path, "first" + System.Environment.NewLine);

            using (var logger = new Logger(path))
            {
                logger.Log("second");
            }

            Assert.Equal(new[] { "first", "second" }, File.ReadAllLines(path));
            File.Delete(path);
        }
    }
}
