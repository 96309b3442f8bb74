/*
 * Code-behind for the situation filter control. It exposes a bool dependency property,
 * IsEnableAdvanceFiltering, which defaults to false.
 */
using System.Windows;
using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Tabs.Events
{
    /// <summary>
    /// Interaction logic for FilterSituationsView.xaml
    /// </summary>
    public partial class FilterSituationsView : UserControl
    {
        public static readonly DependencyProperty IsEnableAdvanceFilteringProperty = DependencyProperty.Register(
        "IsEnableAdvanceFiltering", typeof(bool), typeof(UserControl),
        new PropertyMetadata(false));

        public FilterSituationsView()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The CLR wrapper only reads and writes the dependency property store, so bindings and
        /// code see the same value.
        /// </summary>
        public bool IsEnableAdvanceFiltering
        {
            get { return (bool)GetValue(IsEnableAdvanceFilteringProperty); }
            set { SetValue(IsEnableAdvanceFilteringProperty, value); }
        }
    }
}
