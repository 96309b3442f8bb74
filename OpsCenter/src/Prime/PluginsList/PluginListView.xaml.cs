/*
 * Hosts the regular and overlay plug-in popups and closes them on request. A
 * ClosePluginsListPopupMessage sent through the default messenger clears IsChecked on
 * AppletsPopupMenu for regular plug-ins or on OverlaysPopupMenu for overlays. The plug-in list
 * view models send this message after a double-click launch and at the end of a drag.
 */
#region

using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.UI.Messages;
using Dranetia.Phoenix.UI.Prime.PopupMenu;
using Dranetia.Phoenix.UI.View;
using System.Windows;
using System.Windows.Controls.Primitives;
#endregion

namespace Dranetia.Phoenix.UI.Prime.PluginsList
{
    /// <summary>
    ///     Provides a plugin list for plugins.  Plugin lists are drag sources and
    ///     the user will be able to drag plugins from here into a tab workspace.
    /// </summary>
    public partial class PluginListView
    {
        public PluginListView()
        {
            InitializeComponent();
            Loaded += PluginListView_Loaded;
            Unloaded += PluginListView_Unloaded;  
            Messenger.Default.Register<ClosePluginsListPopupMessage>(this, ClosePopupMessageReceived);
 
        }

        private void ClosePopupMessageReceived(ClosePluginsListPopupMessage message)
        {
            // Any popup value other than these two is ignored.
            switch(message.PopupToClose)
            {
                case ClosePluginsListPopupMessage.PluginsListPopups.REGULAR_PLUGINS:
                    AppletsPopupMenu.IsChecked = false;
                    break;
                case ClosePluginsListPopupMessage.PluginsListPopups.OVERLAY_PLUGINS:
                    OverlaysPopupMenu.IsChecked = false;
                    break; 
            }
        }

        private void PluginListView_Unloaded(object sender, RoutedEventArgs e)
        {
            
        }


        private void PluginListView_Loaded(object sender, RoutedEventArgs e)
        {
           
        }

      
    }
}
