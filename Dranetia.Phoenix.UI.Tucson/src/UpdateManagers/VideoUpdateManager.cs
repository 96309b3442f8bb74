/*
 * Turns a video source's on-screen placement into per-monitor messages for the video handler.
 * Update reads the source's state on its visual's thread and deletes the video if the source is
 * not shown. Otherwise it sends one message per intersecting monitor, all tagged with a fresh
 * batch id. Once every send completes, ClearOtherBatches is called with that id.
 * GetVideoHandlerTask converts the bounds into message coordinates, and BuildMessage packs them
 * with the crop region and window handle.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.PerMonitorDpi;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.UI.Tucson.Controls;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.Tucson.Core.Configuration;
using Dranetia.Phoenix.UI.Tucson.Rasterizer;
using Dranetia.Phoenix.UI.Tucson.Transport;

namespace Dranetia.Phoenix.UI.Tucson.UpdateManagers
{
    public class VideoUpdateManager : UpdateManager<IVideoable>
    {
        private readonly IVideoHandler _videoHandler;
        private readonly LocalDecoder _localDecoder;
        private readonly VideoEndPoint _endPoint;
        private readonly int _videoId;

        public VideoUpdateManager(
            IMonitorManager monitorManager,
            IWindowManager windowManager,
            IVideoHandler videoHandler,
            ITucsonConfig configuration,
            VideoEndPoint videoEndPoint,
            int videoId)
            : base(monitorManager, windowManager)
        {
            _videoHandler = videoHandler;
            _endPoint = videoEndPoint;
            _localDecoder = configuration.LocalDecoder;
            _videoId = videoId;
        }

        public override async Task Update(IVideoable source)
        {
            // Filled inside the dispatched lambda and awaited after it.
            var handleTasks = new System.Collections.Generic.List<Task>();
            // Shared by every message from this call and passed to ClearOtherBatches at the end.
            var batchId = Guid.NewGuid();

            source.Visual.DispatchIfNeeded(() =>
            {
                // If the source is not ready or there is no primary endpoint, nothing is sent, and
                // with no tasks ClearOtherBatches is skipped too.
                if (!source.IsReady || _endPoint.PrimaryUri == null)
                    return;

                if (!source.IsShown)
                {
                    // A hidden source has its video deleted instead of positioned, and this task
                    // still leads to ClearOtherBatches.
                    Task task = _videoHandler.Delete();
                    handleTasks.Add(task);
                    return;
                }
                var bounds = source.GetBounds();

                var intersections = _monitorManager.GetIntersections(bounds);

                // Among monitors attached to the local decoder, only the first intersecting one
                // gets a message, while every other monitor gets its own; for example, local A,
                // local B and remote C give messages for A and C.
                bool isLocalMonitorHandlerFound = false;

                foreach (var intersection in intersections)
                {
                    var monitor = intersection.Item1;
                    if (_localDecoder?.IsConnectedToMonitor(monitor) == true)
                    {
                        if (isLocalMonitorHandlerFound)
                            continue;

                        isLocalMonitorHandlerFound = true;
                    }

                    Task task = GetVideoHandlerTask(source, intersection.Item1, intersection.Item2, bounds, batchId);
                    handleTasks.Add(task);
                }
            });

            // With nothing sent, earlier batches are left alone.
            if (handleTasks.Any())
            {
                await Task.WhenAll(handleTasks);
                await _videoHandler.ClearOtherBatches(batchId);
            }
        }

        private Task GetVideoHandlerTask(IVideoable source, Monitor monitor, Rect absoluteIntersectionBounds, Rect absoluteSourceBounds, Guid batchId)
        {
            var intersectionBounds = absoluteIntersectionBounds;
            intersectionBounds.Offset(-absoluteSourceBounds.X, -absoluteSourceBounds.Y);

            // Local-decoder monitors get desktop coordinates, and other monitors get coordinates
            // relative to their top-left corner; for example, X 2100 on a monitor whose left edge
            // is at 1920 becomes 180.
            double sourceTopLeftX = absoluteSourceBounds.X;
            double sourceTopLeftY = absoluteSourceBounds.Y;

            if (_localDecoder?.IsConnectedToMonitor(monitor) != true)
            {
                sourceTopLeftX -= monitor.TopLeft.X;
                sourceTopLeftY -= monitor.TopLeft.Y;
            }

            // The scale ratio is taken at the monitor's centre and applied to the size only, not
            // the position; for example, 400×300 at ratio 1.5 becomes 600×450.
            var scaleRatio = MonitorDpi.GetScaleRatioForPoint(monitor.TopLeft + new Vector(monitor.Width / 2, monitor.Height / 2));
            var absoluteScaledSize = new Size(
                absoluteSourceBounds.Width * scaleRatio,
                absoluteSourceBounds.Height * scaleRatio);

            var sourceBounds = new Rect(
                sourceTopLeftX,
                sourceTopLeftY,
                absoluteScaledSize.Width,
                absoluteScaledSize.Height);

            var message = BuildMessage(sourceBounds, source, monitor);
            try
            {
                // An ObjectDisposedException thrown directly by Handle drops this monitor's
                // message and yields a completed task; faults in the returned task surface at the
                // WhenAll in Update.
                return _videoHandler.Handle(message, batchId);
            }
            catch (ObjectDisposedException odEx)
            {
                //Cannot recover, skip Message
                Log.DebugException(odEx);
            }

            return Task.CompletedTask;
        }

        private Message BuildMessage(Rect bounds, IVideoable source, Monitor monitor)
        {
            // The int casts cut the placement to whole numbers (180.9 becomes 180), while the crop
            // values keep their fractions.
            return new Message
            {
                RecipientId = monitor.Id,
                Video = new Video
                {
                    Id = _videoId,
                    Region = new Region
                    {
                        X = (int) bounds.X,
                        Y = (int) bounds.Y,
                        Width = (int) bounds.Width,
                        Height = (int) bounds.Height,
                        WindowId = source.Layer.Id
                    },
                    CropRegion = new Region
                    {
                        X = (float) source.CropBounds.X,
                        Y = (float) source.CropBounds.Y,
                        Width = (float) source.CropBounds.Width,
                        Height = (float) source.CropBounds.Height
                    },
                    WindowHWND = (int)source.VideoWindowHandle
                }
            };
        }
    }
}
