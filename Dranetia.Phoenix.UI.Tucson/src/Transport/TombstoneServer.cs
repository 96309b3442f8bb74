/*
 * Connects decoders through a decoder factory without running any server of its own. The local
 * decoder is added first and awaited, then one add per monitor configuration and one disconnect
 * per orphaned decoder run concurrently and are awaited together. The configuration is saved
 * whatever the outcome, and Stop disposes the factory.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.Tucson.Core.Configuration;

namespace Dranetia.Phoenix.UI.Tucson.Transport
{
    /// <summary>
    /// A server that doesn't actually run a server.
    /// </summary>
    public class TombstoneServer : IServer
    {
        private readonly IDecoderFactory _factory;
        private readonly ITucsonConfig _configuration;

        public TombstoneServer(IDecoderFactory factory, ITucsonConfig configuration)
        {
            _factory = factory;
            _configuration = configuration;
        }

        public async Task StartAsync()
        {
            Log.Debug("Adding and connecting to local decoder.");
            await Task.Run(async () => await _factory.AddLocalDecoder());

            Log.Debug("Adding and connecting to enhanced decoders.");
            var decodersTask =
                _configuration.MonitorConfigurations.Select(config => _factory.AddDecoder(config)).ToList();

            Log.Debug($"Found {_configuration.OrphanedDecoders.Count} orphaned decoders to disconnect.");
            var orphanedTask =
                _configuration.OrphanedDecoders.Select(config => _factory.DisconnectDecoder(config)).ToList();

            var connectionTask = Task.WhenAll(decodersTask.Concat(orphanedTask));
            try
            {
                await connectionTask;
                Log.Debug("Connecting to local and enhanced decoders completed.");
            }
            catch (Exception)
            {
                // connectionTask.Exception is the AggregateException holding every failed add or
                // disconnect, not only the first one that await rethrew.
                Log.WarnException(connectionTask.Exception);
                throw connectionTask.Exception;
            }
            finally
            {
                // Runs after both success and failure.
                _configuration.SaveConfig();
            }
        }

        public void Stop()
        {
            _factory.Dispose();
        }
    }
}
