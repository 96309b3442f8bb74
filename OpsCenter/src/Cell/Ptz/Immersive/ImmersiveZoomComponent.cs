/*
 * Zooms an immersive cell. Continuous zoom is left to the base ZoomComponent, which gets a
 * velocity of 250 and a one-second update interval from here. Zooming in or out on a point goes to
 * the immersive operations under the base error handling.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Interfaces.Ptz;
using Dranetia.Phoenix.UI.Cell.Ptz.Components;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.Tucson.Core.Immersive;

namespace Dranetia.Phoenix.UI.Cell.Ptz.Immersive
{
    public class ImmersiveZoomComponent : ZoomComponent
    {
        private static readonly TimeSpan UPDATE_ZOOM_TICK = TimeSpan.FromSeconds(1);
        /// <summary>
        /// 250.0 rounded to an int, which is 250.
        /// </summary>
        private static readonly int CONTINOUS_ZOOM_VELOCITY = (int) Math.Round(250.0);

        private readonly IImmersivePtzOperations _operations;

        public ImmersiveZoomComponent(
            IPtzAdapterProvider ptzAdapterProvider,
            Guid cellId, ISchedulerFactory schedulerFactory, IHaveTucsonController tucsonControllerSource, ImmersivePtzOperationsFactory operationsFactory)
            : base(ptzAdapterProvider, cellId, schedulerFactory)
        {
            _operations = operationsFactory.Get(tucsonControllerSource);
        }

        protected override int ContinuousZoomVelocity => CONTINOUS_ZOOM_VELOCITY;

        protected override TimeSpan ZoomUpdateInterval => UPDATE_ZOOM_TICK;


        /// <summary>
        /// Only the point reaches the operations; the duration takes no part in the call, and the
        /// same holds for zooming out.
        /// </summary>
        public override Task ZoomInOnPoint(Point pointPercents, TimeSpan duration)
        {
            return PerformPtzActionAndRespondToException(() => _operations.ZoomInOnPoint(pointPercents));
        }

        public override Task ZoomOutOnPoint(Point pointPercents, TimeSpan duration)
        {
            return PerformPtzActionAndRespondToException(() => _operations.ZoomOutOnPoint(pointPercents));
        }
    }
}
