using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Tucson.Core.Configuration
{
    /// <summary>
    /// The running video back end: the decoders that were added (the local one, the enhanced ones by
    /// monitor, the audio and export decoders) and the saved monitor configuration they come from.
    /// </summary>
    public class TucsonConfig : ITucsonConfig
    {
        private readonly MonitorConfigRepository _repository;
        private readonly ConcurrentDictionary<int, Decoder> _decoders = new ConcurrentDictionary<int, Decoder>();

        public TucsonConfig(MonitorConfigRepository repository)
        {
            _repository = repository;
        }

        public AudioDecoder AudioDecoder { get; private set; }

        public IExportTo ExportDecoder { get; private set; }

        public IDictionary<int, Decoder> Decoders => _decoders;

        public LocalDecoder LocalDecoder { get; private set; }

        public MonitorConfigCollection MonitorConfigurations => _repository.MonitorConfigCollection;

        public string VncPassword { get; set; }

        public IList<MonitorConfig> OrphanedDecoders => _repository.OrphanedDecoders;

        public void Add(LocalDecoder decoder) => LocalDecoder = decoder;

        public void Add(Decoder decoder) => _decoders[decoder.Monitor.Id] = decoder;

        public void Add(AudioDecoder decoder) => AudioDecoder = decoder;

        public void Add(IExportTo decoder) => ExportDecoder = decoder;

        public void SaveConfig() => _repository.Save();
    }
}
