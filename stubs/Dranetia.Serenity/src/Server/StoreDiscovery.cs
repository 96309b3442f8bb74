// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the system's device discovery. A search
// by host or address range probes each address at its port from this machine and adds the devices that answer;
// the stand-in sends no UPnP or ONVIF multicast probes, so a protocol search finds nothing.
namespace Dranetia.Serenity.Server
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Resources;

    public class StoreDiscovery : ISerDiscovery
    {
        private readonly SerenityStore _store;

        internal StoreDiscovery(SerenityStore store)
        {
            _store = store;
        }

        public DateTime? Initiated { get; private set; }

        public bool IsDiscovering { get; private set; }

        public bool IsInitializing { get; private set; }

        public int NumDiscovered { get; private set; }

        public int NumInitializationErrors { get; private set; }

        public int NumInitialized { get; private set; }

        public Task Trigger(bool isUpnpSelected = default, bool isOnvifSelected = default) => Run(new List<SerDeviceSearch>());

        public Task Trigger(List<SerDeviceSearch> hosts) => Run(hosts);

        private async Task Run(List<SerDeviceSearch> hosts)
        {
            _store.Change(() =>
            {
                Initiated = DateTime.UtcNow;
                IsDiscovering = true;
                return NumDiscovered = NumInitialized = NumInitializationErrors = 0;
            });

            _store.Publish("system/discovery_started", _store.Id, null);
            var probes = hosts.SelectMany(h => Addresses(h).Select(a => new { Search = h, Address = a })).ToList();
            var found = (await Task.WhenAll(probes.Select(p => Task.Run(() =>
                StoreConfigSection.Reaches(p.Address, p.Search.Port > 0 ? p.Search.Port : 80, 2000, stream => true) ? p : null)))).Where(p => p != null).ToList();
            _store.Change(() =>
            {
                NumDiscovered = found.Count;
                return IsDiscovering = false;
            });

            _store.Publish("system/discovery_completed", _store.Id, null);

            _store.Change(() => IsInitializing = true);
            _store.Publish("system/discovery_initialization_started", _store.Id, null);
            foreach (var p in found.Where(p => _store.Devices().All(d => d.Ip != p.Address)))
            {
                var device = (StoreDevice)_store.AddDevice(p.Address, p.Address, DeviceType.Camera);
                _store.Change(() =>
                {
                    device.Port = p.Search.Port;
                    device.Username = p.Search.Username;
                    device.Password = p.Search.Password;
                    device.DriverType = p.Search.DriverType;
                    device.Discovered = DateTime.UtcNow;
                    return NumInitialized++;
                });
            }

            _store.Change(() => IsInitializing = false);
            _store.Publish("system/discovery_initialization_completed", _store.Id, null);
        }

        /// <summary>The host, or each IPv4 address from the start to the end of the range (at most 256).</summary>
        private static IEnumerable<string> Addresses(SerDeviceSearch search)
        {
            if (!string.IsNullOrWhiteSpace(search.Host))
            {
                return new[] { search.Host };
            }

            if (!IPAddress.TryParse(search.IpStartAddress ?? string.Empty, out var start) || !IPAddress.TryParse(search.IpEndAddress ?? string.Empty, out var end))
            {
                return Enumerable.Empty<string>();
            }

            long Number(IPAddress a) => a.GetAddressBytes().Aggregate(0L, (n, b) => (n << 8) | b);
            var first = Number(start);
            return Enumerable.Range(0, (int)Math.Max(0, Math.Min(Number(end) - first + 1, 256)))
                .Select(i => new IPAddress(BitConverter.GetBytes((uint)IPAddress.HostToNetworkOrder((int)(first + i)))).ToString());
        }
    }

    public partial class SerenityStore
    {
        private StoreDiscovery _discovery;

        /// <summary>The system's one discovery, as last run.</summary>
        internal StoreDiscovery Discovery
        {
            get
            {
                lock (_lock)
                {
                    return _discovery ?? (_discovery = new StoreDiscovery(this));
                }
            }
        }
    }
}
