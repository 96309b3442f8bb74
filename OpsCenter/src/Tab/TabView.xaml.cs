/*
 * Code-behind for the main tab view. It gives the base view its named XAML parts through the
 * overridden properties. It also keeps a save-as handler tied to the current TabViewModel and host
 * window: the handler is bound on Loaded, bound again whenever the DataContext changes, and reset
 * on Unloaded.
 */
using System.Windows;
using System.Windows.Controls;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Instrumentation.Dispatcher;
using Dranetia.Phoenix.DataTypes.CollabTab;

namespace Dranetia.Phoenix.UI.Tab
{
    public partial class TabView : TabViewBase
    {
        public TabView()
        {
            InitializeComponent();

            // The tab's save-as requests open the save-as window over this view's window (the other tab views'
            // header bars do the same).
            var saveAsHandler = new TabSaveAsHandler();
            // A DataContext that is not a TabViewModel passes null, and Window.GetWindow returns
            // null while the view is not in a window.
            Loaded += (sender, e) => saveAsHandler.SetViewModel(DataContext as TabViewModel, Window.GetWindow(this));
            Unloaded += (sender, e) => saveAsHandler.Reset();
            DataContextChanged += (sender, e) => saveAsHandler.SetViewModel(DataContext as TabViewModel, Window.GetWindow(this));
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
