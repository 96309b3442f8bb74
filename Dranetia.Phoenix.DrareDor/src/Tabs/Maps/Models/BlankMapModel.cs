/*
 * Supplies a map model with no backing data: loading and saving finish at once, it never reports
 * pending edits, and each request for markers returns a new empty list.
 */
using System.Threading;
using System.Threading.Tasks;
using Dranetia.Phoenix.DrareDor.Models;

namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.Models
{
    public class BlankMapModel : MapModel
    {
        public BlankMapModel(DrareDorDrawingModel drawingModel) : base(drawingModel)
        {

        }

        public override Task Load(CancellationToken cancelToken)
        {
            return Task.CompletedTask;
        }

        public override Task SaveEdits()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// This is an auto-property, so the name that the base constructor assigns is stored here
        /// and does not pass through the base class's Set call.
        /// </summary>
        public override string DrawingName { get; set; }

        public override bool HasPendingEdits()
        {
            return false;
        }

        internal override System.Collections.Generic.IList<IMapMarker> GetExistingMarkers()
        {
            return new System.Collections.Generic.List<IMapMarker>();
        }
    }
}
