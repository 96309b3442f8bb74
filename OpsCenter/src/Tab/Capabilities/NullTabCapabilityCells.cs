/*
 * Do-nothing implementations of the cell, PTZ, navigation, playback and plugin tab capabilities,
 * each inheriting IsSupported false from NullTabCapability. Commands are empty, queries return
 * null or false, and async members return a completed task.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Interfaces.Streaming;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.Playback.Bookmarks;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Serenity.Interfaces.Custom;

namespace Dranetia.Phoenix.UI.Tab.Capabilities
{
    public class NullTabCapabilityCells : NullTabCapability, ITabCapabilityCells
    {
        /// <summary>
        /// Both members return null rather than empty values, so callers that read them must handle
        /// null.
        /// </summary>
        public ReadOnlyObservableCollection<CellViewModelBase> CellViewModels => null;
        public ISerCellGridDefinition CurrentLayout => null;

        public void HandleSourceListDrop(IList<IDataSourceStartInfo> dataSources, CellViewModelBase cell)
        {
        }

        public void HandleBookmarkListDrop(BookmarkModel bookmark, CellViewModelBase cell)
        {
        }
    }

    public class NullTabCapabilityPtz : NullTabCapability, ITabCapabilityPtz
    {
        public void ExecuteActivateDigitalPtzCommand()
        {
        }

        public void ExecuteActivatePtzCommand()
        {
        }
    }

    public class NullTabCapabilityNavigation : NullTabCapability, ITabCapabilityNavigation
    {

        public void NavigateUp()
        {
           //no-op
        }

        public void NavigateDown()
        {
            //no-op
        }

        public void NavigateLeft()
        {
            //no-op
        }

        public void NavigateRight()
        {
           //no-op
        }

        public void NavigateStop()
        {
            //no-op
        }

        /// <summary>
        /// No cell is ever reported as selected.
        /// </summary>
        public CellViewModelBase FindSelected()
        {
           return null;
        }
    }

    public class NullTabCapabilityPlayback : NullTabCapability, ITabCapabilityPlayback
    {
        public void LoadNextDataSource()
        {
            //no-op
        }

        public void LoadPreviousDataSource()
        {
            //no-op
        }

        /// <summary>
        /// Returns false for every cell and action.
        /// </summary>
        public bool OnPerformingUserPlaybackAction(CellViewModelBase cellViewModelBase, UserPlaybackAction action)
        {
            return false;
        }
    }

    public class NullTabCapabilityPlugins : NullTabCapability, ITabCapabilityPlugins
    {
        public bool ContainsPlugin()
        {
            return false;
        }

        /// <summary>
        /// Never invokes successAction, ignores cancelClose, and returns a task that has already
        /// completed.
        /// </summary>
        public Task ShutdownPlugins(Action successAction, bool cancelClose = true)
        {
            return Task.CompletedTask;
        }
    }
}
