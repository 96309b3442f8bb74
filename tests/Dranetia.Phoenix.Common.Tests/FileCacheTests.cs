using System;
using System.IO;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Disk;
using Xunit;

namespace Dranetia.Phoenix.Common.Tests
{
    public class FileCacheTests
    {
        [Fact]
        public async Task AFileIsDownloadedOncePerKeyAndThenServedFromDisk()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            var cache = new FileCache(new FileIO(), folder);
            int downloads = 0;
            Func<string, Task> download = path =>
            {
                downloads++;
                File.WriteAllText(path, "image bytes");
                return Task.CompletedTask;
            };
            try
            {
                string first = await cache.Retrieve("map-20240131235959", DateTime.UtcNow, download, "image/png");
                string second = await cache.Retrieve("map-20240131235959", DateTime.UtcNow, download, "image/png");
                string newer = await cache.Retrieve("map-20240201000000", DateTime.UtcNow, download, "image/png");

                Assert.Equal(first, second);
                Assert.EndsWith(".png", first);
                Assert.Equal("image bytes", File.ReadAllText(first));
                Assert.NotEqual(first, newer);
                Assert.Equal(2, downloads);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
