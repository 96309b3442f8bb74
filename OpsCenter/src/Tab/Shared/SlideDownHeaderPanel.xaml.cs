using System.Windows.Controls;

namespace Dranetia.Phoenix.UI.Tab.Shared
{
    /// <summary>
    /// The panel at the top of a tab view that holds the header bar while the tab is full screen
    /// (TabViewBase moves the header bar between its fixed placeholder and slideDownHeaderPlaceholder).
    /// </summary>
    public partial class SlideDownHeaderPanel : UserControl
    {
        public SlideDownHeaderPanel()
        {
            InitializeComponent();
        }
    }
}
