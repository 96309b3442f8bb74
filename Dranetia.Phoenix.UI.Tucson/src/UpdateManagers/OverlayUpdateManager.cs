using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.UI.Tucson.Controls;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.Tucson.Core.Configuration;
using Dranetia.Phoenix.UI.Tucson.Rasterizer;
using Dranetia.Phoenix.UI.Tucson.Transport;
using Monitor = Dranetia.Phoenix.UI.Tucson.Core.Configuration.Monitor;

namespace Dranetia.Phoenix.UI.Tucson.UpdateManagers
{
    /// <summary>
    /// Sends a changed overlay to the decoders: the part of the overlay on each monitor is rasterized
    /// and handed to the overlay handler as a graphic of that monitor's layer. A hidden overlay is
    /// cleared; after each pass the graphics of earlier passes are cleared.
    /// </summary>
    public class OverlayUpdateManager : UpdateManager<IRasterizable>
    {
        private readonly IHandler _overlayHandler;
        private readonly IRasterizer _rasterizer;

        public OverlayUpdateManager(IMonitorManager monitorManager, IWindowManager windowManager, IHandler overlayHandler, IRasterizer rasterizer)
            : base(monitorManager, windowManager)
        {
            _overlayHandler = overlayHandler;
            _rasterizer = rasterizer;
        }

        public override async Task Update(IRasterizable source)
        {
            var batchId = Guid.NewGuid();
            var messages = new List<Task<Message>>();
            var hide = false;

            source.Visual.DispatchIfNeeded(() =>
            {
                if (!source.IsReady)
                    return;

                if (!source.IsShown)
                {
                    hide = true;
                    return;
                }

                var bounds = source.GetBounds();
                foreach (var intersection in _monitorManager.GetIntersections(bounds))
                {
                    messages.Add(BuildMessage(source, intersection.Item1, bounds, intersection.Item2));
                }
            });

            if (hide)
            {
                await _overlayHandler.Delete();
                return;
            }

            if (!messages.Any())
                return;

            foreach (var message in await Task.WhenAll(messages))
            {
                await _overlayHandler.Handle(message, batchId);
            }
            await _overlayHandler.ClearOtherBatches(batchId);
        }

        private async Task<Message> BuildMessage(IRasterizable source, Monitor monitor, Rect sourceBounds, Rect intersection)
        {
            var image = await _rasterizer.Rasterize(source, sourceBounds, intersection);
            return new Message
            {
                RecipientId = monitor.Id,
                Overlay = new Overlay
                {
                    Region = new Region
                    {
                        X = (int)(intersection.X - monitor.TopLeft.X),
                        Y = (int)(intersection.Y - monitor.TopLeft.Y),
                        Width = image.Width,
                        Height = image.Height,
                        WindowId = source.Layer.Id
                    },
                    Image = new Image { Pixels = image.Pixels, Stride = image.Stride, Dpi = image.Dpi }
                }
            };
        }
    }
}
