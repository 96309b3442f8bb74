using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.UI.Tucson.Core.Configuration;
using Xunit;
using Monitor = Dranetia.Phoenix.UI.Tucson.Core.Configuration.Monitor;

namespace Dranetia.Phoenix.UI.Tucson.Tests
{
    public class MonitorConfigRepositoryTests
    {
        private class Screens : IMonitorManager
        {
            public IEnumerable<Monitor> Monitors { get; set; }
            public IEnumerable<Tuple<Monitor, Rect>> GetIntersections(Rect region) => Enumerable.Empty<Tuple<Monitor, Rect>>();
            public bool VerifyMonitors(IList<Monitor> monitorList) => true;
        }

        private class Store : IFileSerializer
        {
            public MonitorConfigCollection Saved;
            public T Deserialize<T>(string path) => (T)(object)Saved;
            public void Serialize<T>(string path, T value, bool indent) => Saved = (MonitorConfigCollection)(object)value;
        }

        private static MonitorConfig Decoder(int x, string ip)
        {
            var config = new MonitorConfig(new Monitor(9, 9, new Point(x, 0), 1920, 1080)) { ConnectionOption = ConnectionOption.Decoder };
            config.DecoderId = ip;
            return config;
        }

        [Fact]
        public void Saved_screens_are_matched_to_the_monitors_exactly_then_by_nearness_and_the_rest_kept_as_orphans()
        {
            var store = new Store { Saved = new MonitorConfigCollection { Decoder(5000, "10.0.0.3"), Decoder(1900, "10.0.0.2"), Decoder(0, "10.0.0.1") } };
            var screens = new Screens
            {
                Monitors = new[] { new Monitor(0, 0, new Point(0, 0), 1920, 1080), new Monitor(1, 1, new Point(1920, 0), 1920, 1080) }
            };
            var fileIO = new FileIOStub();

            var repository = new MonitorConfigRepository(screens, fileIO, store);

            var byMonitor = repository.MonitorConfigCollection.ToDictionary(c => c.Monitor.Id, c => c.DecoderId);
            Assert.Equal("10.0.0.1", byMonitor[0]);
            Assert.Equal("10.0.0.2", byMonitor[1]);
            Assert.Equal(new[] { "10.0.0.3" }, repository.OrphanedDecoders.Select(c => c.DecoderId));
            Assert.Equal(2, repository.GetDecoderScreenBounds().Count);

            repository.Save();
            Assert.Equal(3, store.Saved.Count);
            repository.Save(removeOrphanedMonitors: true);
            Assert.Equal(2, store.Saved.Count);
        }

        [Fact]
        public void Screens_of_a_wall_get_a_vnc_port_each_by_row_and_column()
        {
            var saved = new MonitorConfigCollection();
            var monitors = new List<Monitor>();
            for (var i = 0; i < 9; i++)
            {
                var config = new MonitorConfig(new Monitor(i, i, new Point(i * 1920, 0), 1920, 1080)) { Row = i / 3, Column = i % 3 };
                saved.Add(config);
                monitors.Add(new Monitor(i, i, new Point(i * 1920, 0), 1920, 1080));
            }

            var repository = new MonitorConfigRepository(new Screens { Monitors = monitors }, new FileIOStub(), new Store { Saved = saved });

            Assert.Equal(Enumerable.Range(5901, 9).Select(p => (ushort?)p),
                repository.MonitorConfigCollection.OrderBy(c => c.Row).ThenBy(c => c.Column).Select(c => c.VncPort));
        }

        private class FileIOStub : IFileIO
        {
            public bool Exists(string path) => true;
            public bool DirectoryExists(string path) => true;
            public string ReadAllText(string path) => "";
            public string[] ReadAllLines(string path) => new string[0];
            public byte[] ReadAllBytes(string path) => new byte[0];
            public void WriteAllText(string path, string contents) { }
            public void WriteAllBytes(string path, byte[] bytes) { }
            public void AppendAllLines(string path, IEnumerable<string> lines) { }
            public void Delete(string path) { }
            public void Move(string sourcePath, string destinationPath) { }
            public void Copy(string sourcePath, string destinationPath, bool overwrite) { }
            public void CreateDirectory(string path) { }
            public string[] GetFiles(string directory, string searchPattern) => new string[0];
            public long GetFileSizeInBytes(string path) => 0;
            public string GetFileNameWithoutExtension(string path) => path;
        }
    }
}
