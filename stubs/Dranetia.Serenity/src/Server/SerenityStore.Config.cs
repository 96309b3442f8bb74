// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the configuration sections a system and
// its devices keep.
namespace Dranetia.Serenity.Server
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    public partial class SerenityStore
    {
        private readonly Dictionary<string, StoreConfigSection> _configSections = new Dictionary<string, StoreConfigSection>();

        /// <summary>The SMS provider's service (host:port) the system sends through; none unless the run or test sets it.</summary>
        public string SmsServiceAddress { get; set; }

        /// <summary>The connection tokens the cloud service issued, each with the organization that issued it.</summary>
        public Dictionary<string, string> CloudTokens { get; set; } = new Dictionary<string, string>();

        /// <summary>The installed TLS certificate (a PKCS#12 file) and its password; none: the system's own.</summary>
        public byte[] Certificate { get; set; }

        public string CertificatePassword { get; set; }

        /// <summary>The owner's saved sections but its clock, as JSON (kind: type and settings).</summary>
        internal Stream BackupSettings(string ownerId)
        {
            var backup = new JObject();
            lock (_lock)
            {
                foreach (var section in _configSections.Values.Where(s => s.OwnerId == ownerId && s.Kind != "time"))
                {
                    backup[section.Kind] = new JObject { ["type"] = section.GetType().FullName, ["settings"] = JObject.FromObject(section, Lenient()) };
                }
            }

            return new MemoryStream(Encoding.UTF8.GetBytes(backup.ToString()));
        }

        /// <summary>Saves each section of a backup for the owner; false (nothing saved) when the stream is not such a backup.</summary>
        internal bool RestoreSettings(string ownerId, StoreDevice device, Stream data)
        {
            var sections = new List<StoreConfigSection>();
            try
            {
                foreach (var entry in JObject.Parse(new StreamReader(data).ReadToEnd()).Properties())
                {
                    var type = typeof(StoreConfigSection).Assembly.GetType((string)entry.Value["type"] ?? string.Empty);
                    if (type == null || !typeof(StoreConfigSection).IsAssignableFrom(type) || !(entry.Value["settings"] is JObject settings))
                    {
                        return false;
                    }

                    var section = (StoreConfigSection)settings.ToObject(type, Lenient());
                    section.Attach(this, ownerId, entry.Name, device);
                    sections.Add(section);
                }
            }
            catch (JsonException)
            {
                return false;
            }

            sections.ForEach(SaveConfigSection);
            return true;
        }

        /// <summary>Members that can't be written or read back (links, embedded resources) are left out.</summary>
        private static JsonSerializer Lenient()
        {
            var serializer = new JsonSerializer();
            serializer.Error += (sender, e) => e.ErrorContext.Handled = true;
            return serializer;
        }

        /// <summary>A copy of the section as last saved for its owner (the system or a device), or a new one.</summary>
        internal T ConfigSection<T>(string ownerId, string kind, StoreDevice device) where T : StoreConfigSection, new()
        {
            lock (_lock)
            {
                var section = _configSections.TryGetValue(ownerId + "/" + kind, out var saved) ? (T)saved.Copy() : new T();
                section.Attach(this, ownerId, kind, device);
                return section;
            }
        }

        /// <summary>Keeps a copy of the section and tells subscribers ("admin/config_KIND_modified").</summary>
        internal void SaveConfigSection(StoreConfigSection section)
        {
            Change(() =>
            {
                lock (_lock)
                {
                    return _configSections[section.OwnerId + "/" + section.Kind] = section.Copy();
                }
            });

            Publish("admin/config_" + section.Kind + "_modified", section.OwnerId, null);
        }
    }
}
