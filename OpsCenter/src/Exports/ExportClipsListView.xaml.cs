using System.Windows.Controls;

namespace Dranetia.Phoenix.UI.Exports
{
    /// <summary>
    /// The clip list of the export playlist: ExportPlaylistView selects and scrolls its items and finds their
    /// containers to place the retrim arrow.
    /// </summary>
    public partial class ExportClipsListView : UserControl
    {
        public ExportClipsListView()
        {
            InitializeComponent();
        }

        public ListBox ListBox
        {
            get { return PART_itemContainer; }
        }
    }
}
