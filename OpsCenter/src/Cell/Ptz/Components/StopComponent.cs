using System;
using System.Reactive.Concurrency;
using System.Threading.Tasks;
using Dranetia.Phoenix.Interfaces.Ptz;

namespace Dranetia.Phoenix.UI.Cell.Ptz.Components
{
    /// <summary>
    /// Stops a camera's movement: pan, tilt and zoom always, focus and iris only where they were moved, so a camera
    /// that does not move them gets no command for them.
    /// </summary>
    public class StopComponent : PtzComponentBase
    {
        private readonly IScheduler _scheduler;

        public StopComponent(IPtzAdapterProvider ptzAdapterProvider, Guid cellId, IScheduler scheduler)
            : base(ptzAdapterProvider, cellId)
        {
            _scheduler = scheduler;
        }

        public async Task Stop(bool focusModified, bool irisModified)
        {
            var ptzAdapter = await PtzAdapterProvider.GetPtzAdapterFromCache();
            if (ptzAdapter == null)
            {
                return;
            }

            await PerformPtzActionAndRespondToException(() => ptzAdapter.PTZ(0, 0, 0, null, null, null,
                null, focusModified ? 0 : (int?)null, null, irisModified ? 0 : (int?)null));
        }
    }
}
