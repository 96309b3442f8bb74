#region

using System.Windows;
using System.Windows.Controls;

#endregion

namespace Dranetia.Phoenix.UI.Prime.PluginsList
{
    public partial class OverlayPluginsView : UserControl
    {
        public OverlayPluginsView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Kept empty. The handler only needs to exist because the XAML wires it.
        /// </summary>
        private void OverlayPluginsList_Unloaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
