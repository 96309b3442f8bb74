using System.Windows;
using System.Windows.Controls;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Instrumentation.Dispatcher;
using Dranetia.Phoenix.DataTypes.CollabTab;

namespace Dranetia.Phoenix.UI.Tab
{
    public partial class TabView : TabViewBase
    {
        /// <summary>
        /// Exposes the named XAML parts to TabViewBase through its abstract accessors; the base
        /// class does the layout work.
        /// </summary>
        public TabView()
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
            // The placeholder comes from inside the slide-down header panel, not from this view
            // directly.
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
