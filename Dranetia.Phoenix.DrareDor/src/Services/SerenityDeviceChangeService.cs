using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Threading;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.DrareDor.Tabs;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.DrareDor.Services
{
    /// <summary>
    /// The device changes of the selected VX site: each event about a device's state (online, offline, initialized,
    /// unauthenticated) becomes an update of that device, read again from the server.
    /// </summary>
    public class SerenityDeviceChangeService : ISerenityDeviceChangeService
    {
        private static readonly ISet<string> DEVICE_SITUATIONS = new HashSet<string>
        {
            "system/device_online",
            "system/device_offline",
            "system/device_status_initialized",
            "system/device_status_unauthenticated"
        };

        private readonly ISerenityEventService _eventService;
        private readonly ISiteListManager _siteManager;

        public SerenityDeviceChangeService(ISerenityEventService eventService, ISiteListManager siteManager)
        {
            _eventService = eventService ?? throw new ArgumentNullException(nameof(eventService));
            _siteManager = siteManager;
        }

        /// <summary>
        /// Listens from the first subscription until the token is cancelled (the stream then completes) or the
        /// subscription is disposed.
        /// </summary>
        public IObservable<DrareDorChangeModel> GetChangeStream(CancellationToken cancelToken)
        {
            return Observable.Create<DrareDorChangeModel>(observer =>
            {
                var listener = _eventService.ListenForEvents(DEVICE_SITUATIONS, async serEvent =>
                {
                    try
                    {
                        var device = await serEvent.GetSourceDeviceAsync();
                        if (device != null)
                        {
                            observer.OnNext(new DrareDorChangeModel
                            {
                                ChangeCaseType = ChangeCaseTypes.DEVICE,
                                Type = ChangeTypes.Update,
                                DeviceInfo = new DrareDorDeviceModel(_siteManager?.SelectedSite?.SystemId, device)
                            });
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.WarnException($"Failed to read the device of event {serEvent?.Situation_Type}", ex);
                    }
                });
                var registration = cancelToken.Register(observer.OnCompleted);
                return () =>
                {
                    registration.Dispose();
                    listener.Dispose();
                };
            });
        }
    }
}
