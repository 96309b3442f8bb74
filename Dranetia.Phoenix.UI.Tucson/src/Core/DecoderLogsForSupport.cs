using Dranetia.Phoenix.UI.Tucson.Core.Configuration;
using System;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.UI.Tucson.Core
{
    /// <summary>
    /// Class to support feature that will send support data to a requested location.  This will retrieve log
    /// file from all decoders so that support will have this data from the integrator.
    /// </summary>
    public class DecoderLogsForSupport : IDecoderLogsForSupport
    {
        private readonly ITucsonConfig _tucsonConfig;

        /// <summary>
        /// Object constructor
        /// </summary>
        /// <param name="tucsonConfig">Config object</param>
        public DecoderLogsForSupport(ITucsonConfig tucsonConfig)
        {
            _tucsonConfig = tucsonConfig;
        }

        /// <summary>
        /// Gets the decoders log from all system decoders.
        /// </summary>
        /// <param name="localDestinationFolder">Destination folder to put zipped contents.</param>
        public async System.Threading.Tasks.Task GetLogsFromDecoders(string localDestinationFolder)
        {
            // Decoders are processed one at a time, so a slow decoder delays the rest and the
            // files are written in config order.
            foreach (var decoder in _tucsonConfig.Decoders.Values)
            {
                var decoderLogger = new DecoderLogDownload(decoder);
                // Errors inside one decoder's download are logged and swallowed, so one failing
                // decoder does not stop the others.
                await decoderLogger.GetZippedDecoderLog(localDestinationFolder);
            }
        }
    }
}
