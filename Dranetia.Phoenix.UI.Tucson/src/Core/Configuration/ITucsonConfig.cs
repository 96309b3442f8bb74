using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Tucson.Core.Configuration
{
    /// <summary>
    /// Common interface for the TucsonConfig, which wraps all configured decoders and a little bit
    /// of global Tucson 2 state
    /// </summary>
    public interface ITucsonConfig
    {
        /// <summary>
        /// Gets the AudioDecoder
        /// </summary>
        /// <value>
        /// The audio decoder.
        /// </value>
        AudioDecoder AudioDecoder { get; }

        /// <summary>
        /// The single exporter registered through Add(IExportTo).
        /// </summary>
        IExportTo ExportDecoder { get; }

        /// <summary>
        /// Remote decoders, keyed by integer id.
        /// </summary>
        IDictionary<int,Decoder> Decoders { get; }

        /// <summary>
        /// Gets the LocalDecoder
        /// </summary>
        /// <value>
        /// The local decoder.
        /// </value>
        LocalDecoder LocalDecoder { get; }

        /// <summary>
        /// Gets the monitor configurations
        /// </summary>
        /// <value>
        /// The monitor configurations.
        /// </value>
        MonitorConfigCollection MonitorConfigurations { get; }

        /// <summary>
        /// Gets or sets the vnc password.
        /// </summary>
        /// <value>
        /// The vnc password.
        /// </value>
        string VncPassword { get; set; }

        /// <summary>
        /// Each overload registers one kind of decoder in this config.
        /// </summary>
        void Add(LocalDecoder decoder);
        void Add(Decoder decoder);
        void Add(AudioDecoder decoder);
        void Add(IExportTo decoder);

        IList<MonitorConfig> OrphanedDecoders { get; }

        /// <summary>
        /// Writes the current configuration to storage.
        /// </summary>
        void SaveConfig();
    }
}
