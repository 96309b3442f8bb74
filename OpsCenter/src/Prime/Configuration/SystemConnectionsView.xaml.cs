/*
 * Code-behind for the system connections view; it only builds its XAML content, with no logic of
 * its own.
 */
using Dranetia.Phoenix.UI.Util;
using System.Windows;
using System.Windows.Controls;

namespace Dranetia.Phoenix.UI.Prime.Configuration
{
    /// <summary>
    /// Interaction logic for SystemConnectionsView.xaml
    /// </summary>
    public partial class SystemConnectionsView : UserControl
    {
        public SystemConnectionsView()
        {
            InitializeComponent();
        }
    }
}
