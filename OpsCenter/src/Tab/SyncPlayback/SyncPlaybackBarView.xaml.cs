using System.Windows.Controls;

namespace Dranetia.Phoenix.UI.Tab.SyncPlayback
{
    /// <summary>
    /// The synchronized playback bar under the cells of a tab window; its view model (SyncPlaybackBarViewModel)
    /// is what the tab window and the bookmarks look for through it.
    /// </summary>
    public partial class SyncPlaybackBarView : UserControl
    {
        public SyncPlaybackBarView()
        {
            InitializeComponent();
        }
    }
}
