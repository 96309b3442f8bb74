/*
 * Drives the server and the configured decoders. It starts and stops the server under an IsStarted
 * flag and wires each layer window to messenger broadcasts. It also queries every decoder in turn,
 * awaiting each one, for clock drift and resolution mismatches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using NodaTime;
using Duration = NodaTime.Duration;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.UI.Tucson.Controls;
using Dranetia.Phoenix.UI.Tucson.Core.Configuration;
using Dranetia.Phoenix.UI.Tucson.Transport;

namespace Dranetia.Phoenix.UI.Tucson.Core
{
    public class Orchestrator : IOrchestrator
    {
        private readonly IServer _server;
        private readonly ITucsonConfig _configuration;
        private readonly IClock _clock;

        public bool IsStarted { get; private set; }

        /// <summary>
        /// True if at least one monitor configuration connects through a decoder; the value is
        /// recomputed on every read.
        /// </summary>
        public bool HasEnhancedDecoders
        {
            get
            {
                return _configuration.MonitorConfigurations
                    .Any(p => p.ConnectionOption == ConnectionOption.Decoder);
            }
        }

        public Orchestrator(IServer server, ITucsonConfig configuration, IClock clock)
        {
            _server = server;
            _configuration = configuration;
            _clock = clock;
        }

        /// <summary>
        /// A repeated call while started logs a warning and returns a completed task, leaving the
        /// server and password untouched. Otherwise the password is stored in the configuration
        /// before the server start is requested.
        /// </summary>
        public Task StartAsync(string vncPassword)
        {
            if (IsStarted)
            {
                Log.Warn("Orchestrator is already started.");
                return Task.FromResult(false);
            }

            IsStarted = true;

            _configuration.VncPassword = vncPassword;

            return _server.StartAsync();
        }

        /// <summary>
        /// Clears the flag whether or not a start happened, so StartAsync can run again.
        /// </summary>
        public void Stop()
        {
            IsStarted = false;
            _server.Stop();
        }

        /// <summary>
        /// The attacher is not stored; the window's event handlers keep it reachable until it
        /// unsubscribes on close.
        /// </summary>
        public void Register(ILayer layer)
        {
            new LayerWindowEventsAttacher(layer);
        }

        public List<Rect> GetDecoderScreenBounds()
        {
            return _configuration.Decoders.Values.Select(config => config.Monitor.GlobalBounds).ToList();
        }

        public async Task<IDictionary<int, Duration>> GetDecodersWithDivergentTime(Duration maxDivergence)
        {
            var divergents = new Dictionary<int, Duration>();
            foreach (var decoder in _configuration.Decoders.Values)
            {
                // Half the measured round trip is added to the decoder's reported time S, and the
                // result is compared with the local clock. Example: with a 20 ms round trip and a
                // local reading of S + 310 ms, the delta is 300 ms.
                var initialLocalSystemTime = _clock.GetCurrentInstant();

                var serverSideTime = await decoder.GetSystemTime();

                var delta = _clock.GetCurrentInstant() - initialLocalSystemTime;
                var oneWayDelay = delta / 2;
                var oneWayServerTime = serverSideTime + oneWayDelay;
                var measuredDelta = _clock.GetCurrentInstant() - oneWayServerTime;

                // Magnitudes are compared, so a decoder that is ahead or behind beyond
                // maxDivergence is reported. The stored delta keeps its sign and is positive when
                // the local clock is ahead.
                if (Math.Abs(measuredDelta.BclCompatibleTicks) > Math.Abs(maxDivergence.BclCompatibleTicks))
                {
                    // Dictionary.Add throws if two decoders share a monitor Id.
                    divergents.Add(decoder.Monitor.Id, measuredDelta);
                    Log.WarnFormat3("{0}/{1} is off by {2} which is NOT acceptable.", decoder.IP, decoder.Monitor.Id, measuredDelta);
                }
                else
                {
                    Log.DebugFormat3("{0}/{1} is off by {2} which is fine.", decoder.IP, decoder.Monitor.Id, measuredDelta);
                }
            }

            return divergents;
        }

        public async Task<IDictionary<Decoder, Size>> GetMismatchedDecoderResolutions()
        {
            var mismatchedResolutionDecoders = new Dictionary<Decoder, Size>();
            foreach (var decoder in _configuration.Decoders.Values)
            {
                // A decoder is listed when either its width or its height differs from its
                // monitor, paired with the resolution it reported.
                var res = await decoder.GetResolution();
                if (res.Width != decoder.Monitor.Width ||
                    res.Height != decoder.Monitor.Height)
                {
                    Log.Warn($"{decoder.IP}/{decoder.Monitor.Id} is set to {res.Width}x{res.Height} while the monitor is {decoder.Monitor.Width}x{decoder.Monitor.Height}.");
                    mismatchedResolutionDecoders.Add(decoder, res);
                }
            }

            return mismatchedResolutionDecoders;
        }

        public void ClearGraphicLayer(int layerId)
        {
            foreach (var decoder in _configuration.Decoders.Values)
            {
                // Clears the whole monitor area on the given layer; nothing here awaits the calls,
                // so the method can return before the decoders finish.
                decoder.GraphicClear(0, 0, decoder.Monitor.Width, decoder.Monitor.Height, layerId).RunAsync();
            }
        }

        /// <summary>
        /// Once the window closes, _layer is null and both handlers do nothing.
        /// </summary>
        private class LayerWindowEventsAttacher
        {
            private ILayer _layer;

            public LayerWindowEventsAttacher(ILayer layer)
            {
                _layer = layer;
                ClearEvents();
                _layer.Window.Closed += LayerWindow_Closed;
                _layer.Window.Activated += LayerWindow_Activated;
            }

            /// <summary>
            /// Sends the owner first, then this layer, then each visible owned layer; hidden
            /// children are skipped.
            /// </summary>
            private void LayerWindow_Activated(object sender, EventArgs e)
            {
                if (_layer == null)
                {
                    return;
                }

                // Raise owner layer if there is any
                if (_layer.Window.Owner is ILayer ownerLayer)
                {
                    Messenger.Default.Send(new LayerRaiseMessage(ownerLayer));
                }

                // Raise self
                Messenger.Default.Send(new LayerRaiseMessage(_layer));

                // Raise owned children if there are any
                _layer.Window.OwnedWindows.OfType<ILayer>()
                    .Where(childLayer => childLayer.Window.Visibility == Visibility.Visible)
                    .ToList().ForEach(childLayer => Messenger.Default.Send(new LayerRaiseMessage(childLayer)));
            }

            /// <summary>
            /// Unsubscribes before announcing the removal and then drops the layer, so any later
            /// event is ignored.
            /// </summary>
            private void LayerWindow_Closed(object sender, EventArgs e)
            {
                if (_layer == null)
                {
                    return;
                }

                ClearEvents();
                Messenger.Default.Send(new LayerRemovedMessage(_layer));
                _layer = null;
            }

            private void ClearEvents()
            {
                _layer.Window.Closed -= LayerWindow_Closed;
                _layer.Window.Activated -= LayerWindow_Activated;
            }
        }
    }
}
