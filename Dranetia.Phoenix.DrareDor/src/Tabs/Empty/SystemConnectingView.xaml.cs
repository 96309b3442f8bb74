/*
 * Code-behind for the connecting view; the constructor only loads the layout defined in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Tabs.Empty
{
    /// <summary>
    /// Interaction logic for SystemConnectingView.xaml
    /// </summary>
    public partial class SystemConnectingView : UserControl
    {
        public SystemConnectingView()
        {
            InitializeComponent();
        }
    }
}
