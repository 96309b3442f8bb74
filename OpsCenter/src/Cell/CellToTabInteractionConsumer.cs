using System.Threading.Tasks;

namespace Dranetia.Phoenix.UI.Cell
{
    /// <summary>
    /// The cell's side of the PTZ updates a tab shares. In this version the cell publishes none (a collaboration tab
    /// reads the digital PTZ state itself, on its own timer), so there is nothing to stop.
    /// </summary>
    public class CellToTabInteractionConsumer
    {
        public Task StopPublishingPtzUpdatesAsync() => Task.CompletedTask;

        public Task StopPublishingDigitalPtzUpdatesAsync() => Task.CompletedTask;
    }
}
