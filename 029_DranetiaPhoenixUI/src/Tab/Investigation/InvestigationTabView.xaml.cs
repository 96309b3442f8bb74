using System.Windows;
using System.Windows.Controls;

namespace Dranetia.Phoenix.UI.Tab.Investigation
{
    /// <summary>
    /// The view of an investigation tab: the investigation header bar, the cells and the investigation
    /// playback bar. Bookmarks inside it edit through its InvestigationTabViewModel.
    /// </summary>
    public partial class InvestigationTabView : TabViewBase
    {
        public InvestigationTabView()
        {
            InitializeComponent();
        }

        protected override ItemsControl TabCells
        {
            get { return tabCells; }
        }

        protected override FrameworkElement TabHeaderBar
        {
            get { return tabHeaderBar; }
        }

        protected override FrameworkElement SlideDownHeaderPlaceholder
        {
            get { return slideDownHeaderPanel.slideDownHeaderPlaceholder; }
        }

        protected override FrameworkElement FixedHeaderPlaceholder
        {
            get { return fixedHeaderPlaceholder; }
        }

        protected override Border MaximizedCellBorder
        {
            get { return maximizedCellBorder; }
        }
    }
}
