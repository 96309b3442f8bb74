/*
 * Passes drag gestures on an immersive cell to the immersive operations obtained for the cell's
 * controller source. The start and end points, given as percentages, and the slide flag go through
 * unchanged, and failures are handled by the base component's error conditions.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Interfaces.Ptz;
using Dranetia.Phoenix.UI.Cell.Ptz.Components;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.Tucson.Core.Immersive;

namespace Dranetia.Phoenix.UI.Cell.Ptz.Immersive
{
    public class ImmersiveDragComponent : PtzComponentBase, IDragComponent
    {
        private readonly IImmersivePtzOperations _operations;


        public ImmersiveDragComponent(
            IPtzAdapterProvider ptzAdapterProvider,
            Guid cellId, IHaveTucsonController tucsonControllerSource, ImmersivePtzOperationsFactory operationsFactory)
            : base(ptzAdapterProvider, cellId)
        {
            _operations = operationsFactory.Get(tucsonControllerSource);
        }

        /// <summary>
        /// Returns the task of the wrapped operation, so callers can await the end of the drag.
        /// </summary>
        public Task Drag(Point pointPercentagesStart, Point pointPercentagesEnd, bool slide)
        {
            return PerformPtzActionAndRespondToException(() => _operations.Drag(pointPercentagesStart, pointPercentagesEnd, slide));
        }
    }
}
