/*
 * Code-behind for a WPF user control that adds no behaviour of its own; its constructor only loads
 * the layout declared in the paired XAML.
 */
using System.Reactive;
using Rx = System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using Dranetia.Phoenix.Common.Components;
namespace Dranetia.Phoenix.DrareDor.Tabs.Config {
    /// <summary>
    /// Interaction logic for ManageSystemView.xaml
    /// </summary>
    public partial class ManageSystemView : UserControl {
        public ManageSystemView() {
            // Builds the element tree from the XAML; named elements stay null until this call
            // runs.
            InitializeComponent();
        }
    }
}
