using System;
using System.Threading.Tasks;
using Dranetia.Phoenix.UI.Tucson.Core.Configuration;

namespace Dranetia.Phoenix.UI.Tucson.Core
{
    /// <summary>
    /// This interface wraps the addition and removal of decoder components through ELNOVEX2.
    /// It also handles establishment and maintenance of decoder configuration
    /// </summary>
    public interface IDecoderFactory
    {
        /// <summary>
        /// Adds a decoder to the ITucsonConfig by the ELNOVEX2 interface and establishes
        /// configuration in ELNOVEX2 and the SettingsManager. Because this method must await
        /// multiple futures, it is possible for it to be partially completed.
        /// <see cref="RemoveDecoder(Dranetia.Phoenix.UI.Tucson.Core.Configuration.MonitorConfig,bool)"/>
        /// </summary>
        /// <param name="config">The configuration to add for this decoder</param>
        /// <returns>A future providing a signal for completed execution</returns>
        Task AddDecoder(MonitorConfig config);

        /// <summary>
        /// Disables the ELNOVEX2 decoder, removes it from the Config and remove it from SettingsManager.
        /// Because this method must await multiple futures, it is possible for it to be partially
        /// completed
        /// </summary>
        /// <param name="config"></param>
        /// <param name="disconnectDesktop"></param>
        /// <returns></returns>
        Task RemoveDecoder(MonitorConfig config, bool disconnectDesktop = false);

        /// <summary>
        /// Disables the ELNOVEX2 decoder, regardless of whether it has already been disabled or not
        /// </summary>
        /// <param name="config"></param>
        /// <returns></returns>
        Task DisconnectDecoder(MonitorConfig config);

        /// <summary>
        /// Adds a local decoder to the ITucsonConfig by the ELNOVEX2 interface, and in layman's terms, allows
        /// videos to be played on the application that is hosting the Phoenix SDK while it is running.
        /// </summary>
        /// <returns>A future whose result will return the decoder that was added</returns>
        // it should probably be noted that the return type of this method is being provided in part to support
        // existing legacy tests (which rely on running test scenarios in both a local and remote environment)
        // If this is not desired use the config.LocalDecoder singleton
        Task<DecoderBase> AddLocalDecoder();

        /// <summary>
        /// The decoder is looked up by its monitor id.
        /// </summary>
        bool IsDecoderConnected(int monitorId);

        /// <summary>
        /// Clears every stream and graphic on all decoders, synchronously.
        /// </summary>
        void RemoveAllStreamsAndGraphics();

        /// <summary>
        /// Reboot and restore take the same MonitorConfig that AddDecoder takes.
        /// </summary>
        Task RebootDecoder(MonitorConfig config);

        Task RestoreDecoderDefaults(MonitorConfig config);

        void Dispose();

        /// <summary>
        /// Shows whether any enhanced decoders are configured; RemoveAllEnhancedDecoders removes
        /// them.
        /// </summary>
        bool HasEnhancedDecoders { get; }

        Task RemoveAllEnhancedDecoders();
    }
}
