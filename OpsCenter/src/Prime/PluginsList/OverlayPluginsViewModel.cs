/*
 * Narrows the shared plug-in list to overlay plug-ins. The base view model calls these three hooks
 * to build its first list, to filter plug-ins added later, and to close the overlay popup after a
 * double-click launch. All drag, drop and launch behaviour lives in PluginListBaseViewModel.
 */
#region

using System.Collections.Generic;
using System.Linq;
using Dranetia.Phoenix.Interfaces.Plugins;
using Dranetia.Phoenix.PluginHost.Host;
using Dranetia.Phoenix.UI.Prime.PopupMenu;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Util.DragDrop;
using GalaSoft.MvvmLight.Messaging;

#endregion

namespace Dranetia.Phoenix.UI.Prime.PluginsList
{
    public class OverlayPluginsViewModel : PluginListBaseViewModel
    {
        #region Constructors

        public OverlayPluginsViewModel(AvailablePluginList pluginListVM,
            IWorkspaceManager workspaceManager,
            IDragDropManager dragDropManager,
            ILaunchContentFactory launchContentFactory)
            : base(pluginListVM, workspaceManager, dragDropManager, launchContentFactory)
        {
        }

        #endregion

        /// <summary>
        /// Called from the base constructor, so it can rely only on _pluginVM, which the base
        /// assigns before making this call.
        /// </summary>
        protected override IEnumerable<PluginMetaData> IEnumOfISerPlugin()
        {
            return _pluginVM.AvailablePlugins.Where(x => x.Type == PluginType.Overlay);
        }

        protected override bool AddSerPlugin(PluginMetaData plugin)
        {
            return plugin.Type == PluginType.Overlay;
        }

        protected override void SendClosePopupMessage()
        {
            Messenger.Default.Send(new ClosePluginsListPopupMessage(ClosePluginsListPopupMessage.PluginsListPopups.OVERLAY_PLUGINS));
        }
    }
}
