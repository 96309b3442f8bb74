using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>
    /// Where a cell sits in its layout's grid: its row and column and the rows and columns it spans.
    /// </summary>
    public class CellLayoutModel : SeObservableObject
    {
        public int Row { get; set; }

        public int Column { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }
    }
}
