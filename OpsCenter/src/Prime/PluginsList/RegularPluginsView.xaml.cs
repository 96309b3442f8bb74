/*
 * Code-behind for the regular plug-in list. A preview double-click is passed to the DataContext's
 * PluginsListPreviewMouseDblClkCommand when the DataContext is a PluginListBaseViewModel, and is
 * ignored otherwise.
 */
#region

using System.Windows;
using System.Windows.Controls;

#endregion

namespace Dranetia.Phoenix.UI.Prime.PluginsList
{
    public partial class RegularPluginsView : UserControl
    {
        public RegularPluginsView()
        {
            InitializeComponent();
        }

        private void RegularPluginList_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>A double-click on a plug-in's name launches it in the next free cell.</summary>
        private void PluginList_PreviewMouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            (DataContext as PluginListBaseViewModel)?.PluginsListPreviewMouseDblClkCommand.Execute(e);
        }
    }
}
