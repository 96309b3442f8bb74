/*
 * Turns joystick input into velocity commands for an immersive PTZ adapter. HandleJoystickData
 * only records the latest x, y and z. While the adapter is connected, a 150 ms timer on the UI
 * scheduler calls DoPtz, which builds a velocity from the adapter's limits and sends it unless it
 * repeats the previous command. The adapter is fetched once and cached, and its Connected and
 * Disconnected events start and stop the timer.
 */
using System;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.DataTypes.Ptz;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.Interfaces.Ptz;
using Dranetia.Phoenix.UI.Cell.Ptz.Components;
using Dranetia.Phoenix.UI.Tucson.Core.Immersive;

namespace Dranetia.Phoenix.UI.Cell.Ptz.Immersive
{
    public class ImmersiveJoystickComponent : PtzComponentBase, IJoystickComponent
    {
        /// <summary>
        /// Polling period, so at most about six or seven velocity commands go out per second,
        /// however fast joystick data arrives.
        /// </summary>
        private static readonly TimeSpan MAX_SEND_FREQUENCY = TimeSpan.FromMilliseconds(150);

        private readonly IScheduler _scheduler;
        private IDisposable _readTimerSubscription = Disposable.Empty;
        private ImmersivePtzAdapter _ptzAdapter;
        private PtzVelocity _lastSentVelocity;
        private Tuple<int, int, int> _lastReceivedJoystickData;
        private bool _isPtzing;


        public ImmersiveJoystickComponent(
            IPtzAdapterProvider ptzAdapterProvider,
            Guid cellId,
            ISchedulerFactory schedulerFactory)
            : base(ptzAdapterProvider, cellId)
        {
            _scheduler = schedulerFactory.GetUIScheduler();
            // Not awaited: the constructor returns before the adapter is fetched and its event
            // handlers are attached.
            GetPtzAdapter().RunAsync();
        }

        public VideoRotation Rotation { get; set; }

        private async Task<ImmersivePtzAdapter> GetPtzAdapter()
        {
            if (_ptzAdapter == null) {
                var adapter = await _ptzAdapterProvider.GetPtzAdapter();
                _ptzAdapter = (ImmersivePtzAdapter) adapter;
                _ptzAdapter.Connected += _ptzAdapter_Connected;
                _ptzAdapter.Disconnected += _ptzAdapter_Disconnected;
            }
            return _ptzAdapter;
        }

        public Task HandleJoystickData(int x, int y, int z, int u)
        {
            // Only the newest sample is kept, and unsent older ones are overwritten; the fourth
            // axis u is not used.
            _lastReceivedJoystickData = new Tuple<int, int, int>(x, y, z);
            return Task.CompletedTask;
        }

        private void _ptzAdapter_Connected(object sender, EventArgs e)
        {
            // Disposing the old subscription first keeps a single timer running if Connected fires
            // more than once.
            _readTimerSubscription.Dispose();
            _readTimerSubscription = Observable.Interval(MAX_SEND_FREQUENCY, _scheduler).Subscribe((_) => {
                DoPtz();
            });
        }

        private void _ptzAdapter_Disconnected(object sender, EventArgs e)
        {
            _readTimerSubscription.Dispose();
            // Clearing the sample keeps an old deflection from being replayed after a reconnect.
            _lastReceivedJoystickData = null;
        }

        private async Task DoPtz()
        {
            // A tick that arrives while the previous send is still being awaited is dropped, so
            // sends never overlap.
            if (_isPtzing) {
                return;
            }

            if (_lastReceivedJoystickData == null) {
                return;
            }
            _isPtzing = true;
            try {
                var x = _lastReceivedJoystickData.Item1;
                var y = _lastReceivedJoystickData.Item2;
                var z = _lastReceivedJoystickData.Item3;

                var ptzAdapter = await GetPtzAdapter();
                var velocityToSend = new PtzVelocity(ptzAdapter.Limits, x, y,
                    z);

                var comparisonResult = velocityToSend.CompareToOther(_lastSentVelocity);
                var lastVelocityWasZero = _lastSentVelocity != null && _lastSentVelocity.IsZero();

                // Example: a zero velocity after a nonzero one is still sent once so movement
                // stops; later zero samples are then skipped.
                var noMovement = velocityToSend.IsZero() && lastVelocityWasZero;


                // A nonzero velocity equal to the last one sent is skipped because it would only
                // repeat that command.
                var sendSameVelocity = !velocityToSend.IsZero()
                                       && comparisonResult == VelocityComparisonResult.Same;
                if (noMovement || sendSameVelocity) {
                    return;
                }

                await PerformPtzActionAndRespondToException(
                    () => ptzAdapter.PTZ(velocityToSend.VelocityX, velocityToSend.VelocityY, velocityToSend.VelocityZ),
                    ErrorConditions);
              
                // Recorded after the send, so the next comparison is made against what was
                // actually sent.
                _lastSentVelocity = velocityToSend;
            }
            finally {
                _isPtzing = false;
            }
        }
    }
}
