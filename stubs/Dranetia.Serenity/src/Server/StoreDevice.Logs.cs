// Stand-in for the video server behind the client SDK (Dranetia.Serenity): a device's log collections. A request
// gathers the events the store has published for the device (all of them for the system's own device) into a log,
// which downloads as a zip holding them one per line.
namespace Dranetia.Serenity.Server
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.IO.Compression;
    using System.Linq;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;

    public partial class StoreDevice
    {
        private readonly StoreLogs _logs = new StoreLogs();

        public Task<ISerLogs> GetSerLogs()
        {
            _logs.Device = this;
            return Task.FromResult<ISerLogs>(_logs);
        }

        private class StoreLogs : ISerLogs
        {
            public StoreDevice Device { get; set; }

            public IList<ISerLog> Logs { get; } = new List<ISerLog>();

            public Task RequestAddLogAsync()
            {
                var store = Device.Store;
                var lines = store.Events()
                    .Where(e => Device.Id == store.Id || e.Source_Device_ID == Device.Id)
                    .Select(e => $"{e.Time} {e.Situation_Type} {e.Source_Device_ID}")
                    .ToList();
                lock (Logs) Logs.Add(new StoreLog(lines));
                return Task.CompletedTask;
            }
        }

        private class StoreLog : ISerLog
        {
            private readonly IList<string> _lines;

            public StoreLog(IList<string> lines)
            {
                _lines = lines;
                Initiated = DateTime.UtcNow;
                Completed = DateTime.UtcNow;
            }

            public string Id { get; } = Guid.NewGuid().ToString();

            public DateTime? Initiated { get; }

            public DateTime Completed { get; }

            public Task GetLogData(string zipFilePath)
            {
                using (var zip = ZipFile.Open(zipFilePath, ZipArchiveMode.Create))
                using (var writer = new StreamWriter(zip.CreateEntry("server.log").Open()))
                {
                    foreach (var line in _lines)
                        writer.WriteLine(line);
                }

                return Task.CompletedTask;
            }
        }
    }
}
