/*
 * Hands TabViewBase the elements declared in this view's XAML by overriding its element
 * properties: the items control holding the tab cells, the border for a maximized cell, the header
 * bar and the fixed header placeholder. The slide-down placeholder is read from a member of the
 * slide-down header panel rather than directly.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Dranetia.Phoenix.UI.Tab.TabMode;
using Dranetia.Phoenix.UI.Tab.CellLayoutTab;

namespace Dranetia.Phoenix.UI.Tab.TrafficXpertTab
{
    /// <summary>
    /// Specialized TabViewBase class for TrafficXpert tabs.
    /// </summary>
    public partial class TrafficXpertTabView : TabViewBase
    {
        /// <inheritdoc cref="TabViewBase.TabCells" />
        protected override ItemsControl TabCells { get { return tabCells; } }

        /// <inheritdoc cref="TabViewBase.MaximizedCellBorder" />
        protected override Border MaximizedCellBorder { get { return maximizedCellBorder; } }

        /// <inheritdoc cref="TabViewBase.TabHeaderBar" />
        protected override FrameworkElement TabHeaderBar { get { return tabHeaderBar; } }

        /// <inheritdoc cref="TabViewBase.SlideDownHeaderPlaceholder" />
        protected override FrameworkElement SlideDownHeaderPlaceholder { get { return slideDownHeaderPanel.slideDownHeaderPlaceholder; } }

        /// <inheritdoc cref="TabViewBase.FixedHeaderPlaceholder" />
        protected override FrameworkElement FixedHeaderPlaceholder { get { return fixedHeaderPlaceholder; } }

        /// <summary>
        /// Constructor
        /// </summary>
        public TrafficXpertTabView()
        {
            // InitializeComponent assigns the XAML-named fields, so the overridden properties
            // return null until it has run.
            InitializeComponent();
        }
    }
}
