// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the configuration sections a system and
// its devices keep.
namespace Dranetia.Serenity.Server
{
    using System.Collections.Generic;

    public partial class SerenityStore
    {
        private readonly Dictionary<string, StoreConfigSection> _configSections = new Dictionary<string, StoreConfigSection>();

        /// <summary>The SMS provider's service (host:port) the system sends through; none unless the run or test sets it.</summary>
        public string SmsServiceAddress { get; set; }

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
            lock (_lock)
            {
                _configSections[section.OwnerId + "/" + section.Kind] = section.Copy();
            }

            Publish("admin/config_" + section.Kind + "_modified", section.OwnerId, null);
        }
    }
}
