// Stand-in for the video server behind the client SDK (Dranetia.Serenity): fills the in-memory systems of a run
// from one seed file (JSON), named by the environment variable SERENITY_SEED, which every process of the run reads.
namespace Dranetia.Serenity.Server
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Text;
    using Dranetia.Phoenix.Common.Model;
    using Dranetia.Serenity.Enums;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Primitives;
    using Newtonsoft.Json.Linq;

    public partial class SerenityStore
    {
        public const string SeedVariable = "SERENITY_SEED";

        private static readonly HashSet<string> SeededFiles = new HashSet<string>(StringComparer.Ordinal);
        private static readonly List<SerenityHttpServer> SeedServers = new List<SerenityHttpServer>();

        /// <summary>The roles the system holds, each with its privileges by name.</summary>
        public IList<StoreRole> Roles { get; } = new List<StoreRole>();

        /// <summary>A physical system (an appliance) rather than a virtual one.</summary>
        public bool Physical { get; set; }

        /// <summary>The system's TLS certificate is not one the clients trust (self-signed, say).</summary>
        public bool UntrustedCertificate { get; set; }

        /// <summary>The configuration sections the system holds ("server", "auth", "backup", "export", ...).</summary>
        public ISet<string> ConfigSections { get; } = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The key the system signs its session tokens with; a seeded system's comes from the seed.</summary>
        internal byte[] TokenKey { get; private set; } = Guid.NewGuid().ToByteArray();

        /// <summary>Loads the seed file that SERENITY_SEED names, once per process and file.</summary>
        private static void LoadSeed()
        {
            var path = Environment.GetEnvironmentVariable(SeedVariable);
            if (string.IsNullOrEmpty(path))
            {
                return;
            }

            lock (SeededFiles)
            {
                if (!SeededFiles.Add(Path.GetFullPath(path)))
                {
                    return;
                }

                var seed = JObject.Parse(File.ReadAllText(path));
                var stores = new List<SerenityStore>();
                foreach (JObject system in seed["systems"] ?? new JArray())
                {
                    stores.Add(Seed(system, (string)seed["tokenKey"]));
                }

                OpenState(path, stores);
            }
        }

        private static SerenityStore Seed(JObject seed, string tokenKey)
        {
            var address = (string)seed["address"];
            var port = (int?)seed["port"] ?? 443;
            var store = Hosts.GetOrAdd(HostOf(address), a => new SerenityStore(a));
            store.Name = (string)seed["name"] ?? address;
            store.Id = SeedId(address, "system", store.Name);
            store.TokenKey = Encoding.UTF8.GetBytes(tokenKey ?? store.Id);
            store.Physical = (bool?)seed["physical"] ?? false;
            store.UntrustedCertificate = (bool?)seed["untrustedCertificate"] ?? false;
            store.SmsServiceAddress = (string)seed["smsServiceAddress"];
            store.CloudTokens = seed["cloudTokens"]?.ToObject<Dictionary<string, string>>() ?? store.CloudTokens;
            foreach (var version in Items(seed, "versions").DefaultIfEmpty("5.2"))
            {
                store.SupportedVersions.Add(new Version((string)version));
            }

            if (seed["eventConfig"] is JObject eventConfig)
            {
                store.EventConfig = StoreSystem.SeededEventConfig(store, eventConfig);
            }

            if ((double?)seed["clockOffsetMinutes"] is double clockOffset)
            {
                // The server's clock runs that far ahead of this machine's (behind when negative).
                var time = store.ConfigSection<StoreConfigTime>(store.Id, "time", null);
                time.Time = DateTime.UtcNow.AddMinutes(clockOffset);
                store.SaveConfigSection(time);
            }

            foreach (var section in Items(seed, "config"))
            {
                store.ConfigSections.Add((string)section);
            }

            foreach (var role in Items(seed, "roles"))
            {
                var storeRole = new StoreRole((string)role["name"]);
                storeRole.PrivilegeNames = Items(role, "privileges").Select(p => (string)p).ToList();
                store.Roles.Add(storeRole);
            }

            foreach (var user in Items(seed, "users"))
            {
                var roles = Items(user, "roles").Select(r => (ISerRole)store.Roles.First(s => s.Name == (string)r)).ToList();
                new StoreUser(store, (string)user["name"], (string)user["password"])
                {
                    Id = SeedId(address, "user", (string)user["name"]), Roles = roles, FriendlyName = (string)user["friendlyName"],
                    PasswordExpiration = (bool?)user["passwordExpired"] == true ? DateTime.UtcNow : DateTime.MaxValue,
                }.SaveToStore();
            }

            foreach (var device in Items(seed, "devices"))
            {
                var storeDevice = (StoreDevice)store.AddDevice((string)device["name"], (string)device["ip"],
                    (DeviceType)Enum.Parse(typeof(DeviceType), (string)device["type"] ?? "Encoder"), (bool?)device["system"] == true ? store.Id : SeedId(address, "device", (string)device["name"]));
                storeDevice.State = (string)device["state"] ?? storeDevice.State;
                foreach (var (source, position) in Items(device, "dataSources").Select((s, i) => (s, i)))
                {
                    var dataSource = new StoreDataSource(store, storeDevice)
                    {
                        Name = (string)source["name"], Number = (int?)source["number"], Index = (int?)source["index"] ?? position,
                        DataSourceType = (DataSourceType)Enum.Parse(typeof(DataSourceType), (string)source["type"] ?? "Video"),
                    };
                    dataSource.ID = SeedId(address, "data_source", dataSource.Name);
                    // A stream is its ordinal (RTSP) or its ordinal and protocol, e.g. "Secondary Mjpeg"; a live camera's picture is blank.
                    dataSource.DataInterfaces = Items(source, "streams").DefaultIfEmpty("Primary").Select(o => ((string)o).Split(' '))
                        .Select(o => (ISerDataInterface)new StoreDataInterface(store, dataSource, (StreamOrdinal)Enum.Parse(typeof(StreamOrdinal), o[0]),
                            o.Length > 1 ? (StreamProtocol)Enum.Parse(typeof(StreamProtocol), o[1]) : StreamProtocol.Rtsp)).ToList();
                    dataSource.SnapshotImage = BlankImage();
                    dataSource.SaveToStore();
                    if ((int?)source["recordedHours"] is int hours)
                    {
                        // From N hours before the run's start (to the second, as the clips list states it), recording on.
                        var start = DateTime.UtcNow.AddHours(-hours);
                        dataSource.Record(start.AddTicks(-(start.Ticks % TimeSpan.TicksPerSecond))).Frame = BlankImage();
                    }
                }

                foreach (var accessPoint in Items(device, "accessPoints"))
                {
                    ((StoreAccessPoint)storeDevice.AddAccessPoint((string)accessPoint, AccessPointType.Door)).ID = SeedId(address, "access_point", (string)accessPoint);
                }

                foreach (var alarmInput in Items(device, "alarmInputs"))
                {
                    ((StoreAlarmInput)storeDevice.AddAlarmInput((string)alarmInput, AlarmInputType.Alarm)).Id = SeedId(address, "alarm_input", (string)alarmInput);
                }

                foreach (var relay in Items(device, "relays"))
                {
                    ((StoreRelayOutput)storeDevice.AddRelayOutput((string)relay)).Id = SeedId(address, "relay_output", (string)relay);
                }

                foreach (var monitor in Items(device, "monitors"))
                {
                    new StoreMonitor(store, storeDevice.Id)
                    {
                        Id = SeedId(address, "monitor", (string)monitor["name"]), Name = (string)monitor["name"], Number = (int?)monitor["number"],
                        Layout = (CellLayout)Enum.Parse(typeof(CellLayout), (string)monitor["layout"] ?? "Single"),
                    }.SaveAsync();
                }
            }

            foreach (var storage in Items(seed, "storages"))
            {
                new StoreDataStorage(store, (string)storage["name"], (DataStorageType)Enum.Parse(typeof(DataStorageType), (string)storage["type"] ?? "RECORDER"),
                    SeedId(address, "data_storage", (string)storage["name"])) { EmbeddedDevice = store.Devices().FirstOrDefault(d => d.Name == (string)storage["device"]) };
            }

            foreach (var schema in Items(seed, "reportSchemas"))
            {
                store.AddReportSchema((SerReportType)Enum.Parse(typeof(SerReportType), (string)schema["type"]), (string)schema["name"],
                    Items(schema, "fields").Select(f => (SerReportFieldType)Enum.Parse(typeof(SerReportFieldType), (string)f)).ToArray());
            }

            foreach (var situation in Items(seed, "situations"))
            {
                store.AddSituation((string)situation["type"], (string)situation["name"], (bool?)situation["notify"] ?? false, (bool?)situation["ackNeeded"] ?? false);
            }

            // Events: each of a situation, from a data source or device (by name), at a time (an ISO time in UTC, or
            // minutes before the run's start), in a state (else the one its situation gives); listed in time order.
            var runStart = DateTime.UtcNow;
            var events = Items(seed, "events").Select(e => (e, time: e["time"]?.Type == JTokenType.String
                ? DateTime.Parse((string)e["time"], CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal)
                : runStart.AddMinutes(-((double?)e["time"] ?? 0))));
            foreach (var (item, time) in events.OrderBy(e => e.time).ToList())
            {
                var dataSource = store.DataSources().FirstOrDefault(d => d.Name == (string)item["source"]);
                var properties = dataSource == null ? null : new Dictionary<string, object> { [StoreEvent.DataSourceIdKey] = dataSource.ID };
                var evt = store.Publish((string)item["situation"], dataSource?.DeviceId ?? store.Devices().FirstOrDefault(d => d.Name == (string)item["source"])?.Id,
                    null, null, properties);
                evt.Time = time.ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture);
                evt.Ack_State = (string)item["state"] ?? evt.Ack_State;
            }

            foreach (var tag in Items(seed, "tags"))
            {
                var sources = Items(tag, "dataSources").Select(n => SeedId(address, "data_source", (string)n));
                store.AddTag((string)tag["name"], (string)tag["owner"], false, null, sources).ID = SeedId(address, "tag", (string)tag["name"]);
            }

            foreach (var drawing in Items(seed, "drawings"))
            {
                var image = (string)drawing["image"];
                ((StoreDrawing)store.AddDrawing((string)drawing["name"], (string)drawing["provider"],
                    (DrawingImageType)Enum.Parse(typeof(DrawingImageType), (string)drawing["imageType"] ?? "PNG"),
                    image == null ? null : Convert.FromBase64String(image))).ID = SeedId(address, "drawing", (string)drawing["name"]);
            }

            // Each event that seeding recorded has the same id in every process of the run.
            foreach (var (evt, position) in store.Events().Select((e, i) => (e, i)))
            {
                evt.ID = SeedId(address, "event", position.ToString(CultureInfo.InvariantCulture));
            }

            // The system's HTTP side, on the seed's port; where another process of the run serves it already, that one answers.
            try
            {
                SeedServers.Add(new SerenityHttpServer(store.Address, port));
            }
            catch (Exception e) when (e is System.Net.HttpListenerException || e is System.Net.Sockets.SocketException)
            {
                store.HttpBase = new Uri($"http://{store.Address}:{port}/");
            }

            return store;
        }

        /// <summary>A recorded frame where the recorder gives no picture: a real PNG image, all blank.</summary>
        private static byte[] BlankImage()
        {
            using (var bitmap = new System.Drawing.Bitmap(320, 240))
            using (var png = new MemoryStream())
            {
                bitmap.Save(png, System.Drawing.Imaging.ImageFormat.Png);
                return png.ToArray();
            }
        }

        private static IEnumerable<JToken> Items(JToken item, string name) => item[name] as JArray ?? new JArray();

        /// <summary>The same id in every process of the run: a GUID made from the system's address and the item's kind and name.</summary>
        private static string SeedId(string address, string kind, string name)
        {
            using (var md5 = MD5.Create())
            {
                return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(address + "/" + kind + "/" + name))).ToString();
            }
        }
    }
}
