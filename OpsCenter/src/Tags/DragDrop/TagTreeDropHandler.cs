/*
 * Drop target for the folder tag tree. DragOver changes no items; it decides whether a tree node,
 * a single data source, or a list holding data sources may be moved onto the hovered node, and
 * which adorner to show. Drop then resolves the target folder and awaits the matching view model
 * move. A flag held for the whole asynchronous drop makes both methods refuse work until that drop
 * finishes.
 */
namespace Dranetia.Phoenix.UI.Tags.DragDrop
{
    using GongSolutions.Wpf.DragDrop;
    using NHotkey;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using Dranetia.Phoenix.UI.Prime.SourceList.FolderView;
    using Dranetia.Phoenix.Common.Threading;
    using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
    using Dranetia.Phoenix.Common.Logging;
    using Dranetia.Phoenix.Common.Dialogs;
    using Dranetia.Phoenix.Common.Resources;
    using Dranetia.Serenity.Interfaces;
    using System.Windows;

    public class TagTreeDropHandler : IDropTarget
    {
        private FolderTagsViewModel _viewModel;
        /// <summary>
        /// Delays actions by 500 milliseconds; StartAutoExpandTimer uses it to expand a node later.
        /// </summary>
        private ActionDelayer _autoExpandActionDelayer = new ActionDelayer(TimeSpan.FromMilliseconds(500), true, true);
        /// <summary>
        /// True while Drop awaits view model work; because Drop is async void, a second drop could
        /// otherwise start while the first is still moving items.
        /// </summary>
        private bool _dropInProgress = false;

        public TagTreeDropHandler(FolderTagsViewModel viewModel)
        {
            _viewModel = viewModel;
        }

        void IDropTarget.DragOver(IDropInfo dropInfo)
        {
            if (_dropInProgress)
            {
                dropInfo.Effects = DragDropEffects.None;
                return;
            }
            _viewModel.AutoCloseDataSourceDetailPanel = true;
            // Without the manage-tags permission nothing may be dropped, although the detail panel
            // flag above has already been set.
            if (!_viewModel.HasManageTagsPermission)
            {
                dropInfo.Effects = DragDropEffects.None;
                return;
            }

            object dragDropData = null;
            // A list is accepted when at least one item is a data source; Drop later moves only
            // the data source items.
            if (dropInfo.Data is TreeNodeModel || dropInfo.Data is ISerDataSource)
            {
                dragDropData = dropInfo.Data;
            }
            else if (dropInfo.Data is IList && ((IList) dropInfo.Data).Any(item => item is ISerDataSource))
            {
                dragDropData = dropInfo.Data;
            }

            var dropTargetNode = dropInfo.TargetItem as TreeNodeModel;
            // When the data or the target is unusable, Effects is left as it came in.
            if (dragDropData != null && dropTargetNode != null)
            {
                var fromNode = dragDropData as TreeNodeModel;
                if (dropTargetNode.CanAcceptChildren)
                {
                    if (dragDropData == dropTargetNode)
                    {
                        dropInfo.Effects = DragDropEffects.None;
                        return;
                    }
                    if (fromNode != null)
                    {
                        // prohibit dragging an item within the same parent somewhere onto itself, as this does nothing and would 
                        // just be wasteful
                        if (fromNode.ParentID == dropTargetNode.ID &&
                            dropInfo.InsertPosition != RelativeInsertPosition.BeforeTargetItem)
                        {
                            dropInfo.Effects = DragDropEffects.None;
                            return;
                        }
                        else if (fromNode.ParentID == dropTargetNode.ParentID && dropTargetNode is DataSourceTreeNodeModel)
                        {
                            // Dragging a node onto a sibling data source node would leave it in
                            // the same parent, so this is refused.
                            dropInfo.Effects = DragDropEffects.None;
                            return;
                        }
                    }
                    // allow it
                    dropInfo.Effects = DragDropEffects.Move;
                    
                    // A folder dropped before a folder whose parent is a system node shows an
                    // insertion line, because Drop treats that as a move to the root level; every
                    // other accepted drop highlights the target.
                    if ((dragDropData is FolderTagTreeNodeModel) && 
                        dropInfo.InsertPosition == RelativeInsertPosition.BeforeTargetItem && 
                        dropTargetNode.Parent is SystemTreeNodeModel)
                        dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;
                    else
                        dropInfo.DropTargetAdorner = DropTargetAdorners.Highlight;
                }
                else if (dropTargetNode is DataSourceTreeNodeModel)
                {
                    // the target node is not a folder, so it cannot accept a child node, but it could accept the drop if
                    // the target node's parent accepts it

                    if (fromNode != null && fromNode.ParentID == dropTargetNode.ParentID)
                    {
                        dropInfo.Effects = DragDropEffects.None;
                        return;
                    }

                    // Drop resolves such a target to its parent folder, so the item lands beside
                    // the target node.
                    dropInfo.Effects = DragDropEffects.Move;
                    dropInfo.DropTargetAdorner = DropTargetAdorners.Highlight;
                }
            }
        }
        async void IDropTarget.Drop(IDropInfo dropInfo)
        {
            if (_dropInProgress)
            {
                return;
            }
            // Set before the first await and cleared in finally, so an exception or an early
            // return still reopens the handler.
            _dropInProgress = true;
            try
            {
                FolderTagTreeNodeModel dropTargetNode = null;
                // Dropping on a data source node means dropping into its parent folder; if no
                // folder results, the drop ends.
                if (dropInfo.TargetItem is DataSourceTreeNodeModel)
                {
                    var dataSourceNode = dropInfo.TargetItem as DataSourceTreeNodeModel;
                    dropTargetNode = dataSourceNode.Parent as FolderTagTreeNodeModel;
                }
                else
                {
                    dropTargetNode = dropInfo.TargetItem as FolderTagTreeNodeModel;
                }

                if (dropTargetNode == null)
                {
                    return;
                }

                if (dropInfo.Data is ISerDataSource)
                {
                    var dataSource = (ISerDataSource) dropInfo.Data;
                    await _viewModel.MoveDataSourceFromListToTree(dropTargetNode, dataSource);
                }
                else if (dropInfo.Data is IList)
                {
                    // Non-data-source items are filtered out. Each move is awaited in turn with
                    // false as the third argument, and every false result counts as a failure.
                    var serDataSources = (dropInfo.Data as IList).OfType<ISerDataSource>().ToList();
                    var failCount = 0;
                    foreach (var dataSource in serDataSources)
                    {
                        if (!await _viewModel.MoveDataSourceFromListToTree(dropTargetNode, dataSource, false))
                        {
                            failCount++;
                        }
                    }
                    // A single dialog reports all failures together, for example 2 failed out of 5
                    // data sources.
                    if(failCount > 0)
                    {
                        var viewModel = new ErrorDialogViewModel(PhoenixStrings.FolderTagsErrorMultiTitle, string.Format(PhoenixStrings.CameraNotAddedToFolderTagMultiError, failCount, serDataSources.Count));
                        _viewModel.GlobalWindowManager.ShowErrorDialog(viewModel);
                    }
                }
                else if (dropInfo.Data is TreeNodeModel)
                {
                    TreeNodeModel fromNode = (TreeNodeModel) dropInfo.Data;
                    if (fromNode is DataSourceTreeNodeModel)
                    {
                        // The source folder is looked up by the node's ParentID; a parent that is
                        // not a folder tag node is passed as null.
                        FolderTagTreeNodeModel sourceParentNode = _viewModel.FindTreeNodeModelById(fromNode.ParentID) as FolderTagTreeNodeModel;
                        await _viewModel.MoveDataSourceWithinTree(sourceParentNode, dropTargetNode, (DataSourceTreeNodeModel)fromNode);
                    }
                    else if(fromNode is FolderTagTreeNodeModel)
                    {
                        var folderTagTreeNode = (FolderTagTreeNodeModel)fromNode;

                        // The same condition that makes DragOver show the insertion adorner.
                        if (dropInfo.InsertPosition == RelativeInsertPosition.BeforeTargetItem &&
                        dropTargetNode.Parent is SystemTreeNodeModel)
                            dropTargetNode = null; // Move to root level
         
		                await _viewModel.MoveFolderWithinTree(folderTagTreeNode, dropTargetNode);
                    }
                }

                // Only reached once a target folder was found; the early return above skips this
                // reset.
                _viewModel.AutoCloseDataSourceDetailPanel = false;
            }
            finally
            {
                _dropInProgress = false;
            }
        }

        private void StartAutoExpandTimer(TreeNodeModel node)
        {
            // Expands the node once the delay elapses, unless it is already expanded by then.
            _autoExpandActionDelayer.Execute(() => 
            {
                if (!node.IsExpanded)
                {
                    node.IsExpanded = true;
                }
            });
        }
    }
}
