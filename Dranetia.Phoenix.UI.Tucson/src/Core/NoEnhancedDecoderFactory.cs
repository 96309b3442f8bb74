/*
 * A DecoderFactory variant whose AddDecoder and DisconnectDecoder do nothing and complete at once,
 * so no decoder is created or disconnected per monitor config. Instead, each non-primary monitor
 * from the monitor manager is added to the configuration's local decoder. The export path gets an
 * ExportDecoder built on the given decoder's tombstone interface, which is registered in the
 * configuration and handed to the video event subscriber.
 */
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.UI.Tucson.Core.Configuration;
using TucsonMonitorConfig = Dranetia.Phoenix.UI.Tucson.Core.Configuration.MonitorConfig;
using UiMonitor = Dranetia.Phoenix.UI.Tucson.Core.Configuration.Monitor;

namespace Dranetia.Phoenix.UI.Tucson.Core
{
    public class NoEnhancedDecoderFactory : DecoderFactory
    {

        public NoEnhancedDecoderFactory(ITucsonConfig configuration, 
                                        IMonitorManager monitorManager,
                                        IVideoEventSubscriberFactory videoEventSubscriberFactory,
                                        IDispatcher dispatcher)
            : base(configuration, monitorManager, videoEventSubscriberFactory, dispatcher)
        {
        }

        public override Task AddDecoder(TucsonMonitorConfig config)
        {
            return Task.CompletedTask;
        }

        public override Task DisconnectDecoder(TucsonMonitorConfig config)
        {
            return Task.CompletedTask;
        }
        
        protected override void AddLocalSecondaryMonitors()
        {
            foreach (var monitor in MonitorManager.Monitors)
            {
                if (!monitor.IsPrimary)
                {
                    Log.Debug($"Adding monitor with ID={monitor.Id} local decoder.");
                    // If LocalDecoder or its Monitors list is null the monitor is skipped
                    // silently, though the debug line above has already been logged.
                    Configuration.LocalDecoder?.Monitors?.Add(monitor);
                }
            }
        }

        protected override void AddExportDecoder(DecoderBase decoder, IVideoEventSubscriber subscriber)
        {
            Log.Debug("Adding export 'decoder'");
            var controller = new ExportDecoder(decoder.GetTombstoneInterface());
            Configuration.Add((IExportTo)controller);
            // The subscriber receives the same instance that was just registered in the
            // configuration, so both share one export controller.
            subscriber.ExportDecoder = controller;
        }
    }
}
