using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Tags;
using Dranetia.Phoenix.UI.Tags.DragDrop;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Serenity.Interfaces;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GongSolutions.Wpf.DragDrop;

namespace Dranetia.Phoenix.UI.Prime.SourceList.FolderView
{
    /// <summary>
    /// The folder (tag) tree of the tags window: the folder tags of the connected systems with their data sources,
    /// and the moves that the tree's drop handlers make (a data source into, out of or between folders, a folder
    /// under another folder or to the root). Each move links or unlinks the data source on the folder tag and saves
    /// the tag on its system.
    /// </summary>
    public class FolderTagsViewModel : ViewModelBase
    {
        private readonly ISecurityManager _securityManager;
        private readonly ITreeViewManager _treeViewManager;

        public FolderTagsViewModel(ISecurityManager securityManager, IGlobalWindowManager globalWindowManager, ITreeViewManager treeViewManager)
        {
            _securityManager = securityManager;
            GlobalWindowManager = globalWindowManager;
            _treeViewManager = treeViewManager;
            TreeDropHandler = new TagTreeDropHandler(this);
            ListDropHandler = new DataSourceListDropHandler(this);
            AddFolderTagCommand = new RelayCommand<object>(parent =>
            {
                var viewModel = new AddFolderTagDialogViewModel(_securityManager.SerUser, (parent as FolderTagTreeNodeModel)?.Tag?.ID);
                if (GlobalWindowManager.ShowAddFolderTagDialog(viewModel))
                {
                    LoadAsync().RunAsync();
                }
            });
            // CanExecute is asked again as the tree's selection (the parameter) changes (RequerySuggested).
            EditFolderTagCommand = new AsyncDelegateCommand<object>(async folder =>
            {
                if (GlobalWindowManager.ShowEditFolderTagDialog(new EditFolderTagDialogViewModel(((FolderTagTreeNodeModel)folder).Tag)))
                {
                    await LoadAsync();
                }
            }, folder => (folder as FolderTagTreeNodeModel)?.Tag != null);
        }

        /// <summary>Adds a folder tag under the given folder (at the top for anything else) and reloads the tree.</summary>
        public RelayCommand<object> AddFolderTagCommand { get; }

        /// <summary>Renames the given folder tag and reloads the tree.</summary>
        public AsyncDelegateCommand<object> EditFolderTagCommand { get; }

        /// <summary>The drop target of the tree: moves sources and folders into, out of and between folders.</summary>
        public IDropTarget TreeDropHandler { get; }

        /// <summary>The drop target of the source list: a source dragged out of a folder leaves that folder.</summary>
        public IDropTarget ListDropHandler { get; }

        public IGlobalWindowManager GlobalWindowManager { get; }

        public ObservableCollection<TreeNodeModel> TreeNodes { get; } = new ObservableCollection<TreeNodeModel>();

        /// <summary>Set while a drag hovers the tree or the list, so the data source detail panel closes itself.</summary>
        public bool AutoCloseDataSourceDetailPanel { get; set; }

        public bool HasManageTagsPermission =>
            _securityManager?.Repository?.ConnectionStore.GetConnectedSystems().Any(s => s.CanManageTags) == true;

        /// <summary>Rebuilds the tree from the folder tags and data sources of the connected systems.</summary>
        public async Task LoadAsync()
        {
            var repository = _securityManager.Repository;
            var tags = await repository.GetAllFolderTags();
            var dataSources = new List<ISerDataSource>();
            foreach (var system in repository.ConnectionStore.GetConnectedSystems())
            {
                dataSources.AddRange(await system.GetAllDataSourcesAsync());
            }

            TreeNodes.Clear();
            foreach (var node in _treeViewManager.TreeViewBuilder.BuildTreeView(repository.ConnectionStore.GetConnectedSystems(), tags, dataSources))
            {
                TreeNodes.Add(node);
            }
        }

        public TreeNodeModel FindTreeNodeModelById(string id)
        {
            return id == null ? null : Flatten(TreeNodes).FirstOrDefault(n => n.ID == id && !(n is DataSourceTreeNodeModel));
        }

        /// <summary>Links a data source of the list to a folder; a failure shows an error unless the caller reports it.</summary>
        public async Task<bool> MoveDataSourceFromListToTree(FolderTagTreeNodeModel target, ISerDataSource dataSource, bool showError = true)
        {
            var ok = target?.Tag != null && dataSource != null && !target.Tag.LinkedResourceIds.Contains(dataSource.ID) &&
                     await LinkAsync(target.Tag, dataSource.ID, true);
            if (ok)
            {
                target.AddChild(new DataSourceTreeNodeModel(dataSource, target));
            }
            else if (showError)
            {
                GlobalWindowManager?.ShowErrorDialog(new ErrorDialogViewModel(PhoenixStrings.FolderTagsErrorMultiTitle,
                    string.Format(PhoenixStrings.CameraNotAddedToFolderTagMultiError, 1, 1)));
            }

            return ok;
        }

        public async Task MoveDataSourceWithinTree(FolderTagTreeNodeModel source, FolderTagTreeNodeModel target, DataSourceTreeNodeModel node)
        {
            if (target?.Tag == null || node == null || source == target)
            {
                return;
            }

            if (await MoveDataSourceFromListToTree(target, node.DataSource) && source?.Tag != null &&
                await LinkAsync(source.Tag, node.DataSource.ID, false))
            {
                source.Children.Remove(node);
            }
        }

        /// <summary>Unlinks the data source from its folder.</summary>
        public async Task MoveDataSourceFromTreeToList(TreeNodeModel node)
        {
            var parent = node?.Parent as FolderTagTreeNodeModel;
            if (node is DataSourceTreeNodeModel && parent?.Tag != null && await LinkAsync(parent.Tag, node.ID, false))
            {
                parent.Children.Remove(node);
            }
        }

        /// <summary>Moves a folder under another folder, or to the root level when the target is null.</summary>
        public async Task MoveFolderWithinTree(FolderTagTreeNodeModel folder, FolderTagTreeNodeModel target)
        {
            if (folder?.Tag == null || folder == target || (target != null && IsDescendant(target, folder)))
            {
                return;
            }

            var oldParentId = folder.Tag.ParentId;
            folder.Tag.ParentId = target?.Tag?.ID;
            if (!await folder.Tag.SaveAsync())
            {
                folder.Tag.ParentId = oldParentId;
                return;
            }

            var newParent = target ?? Root(folder);
            folder.Parent?.Children.Remove(folder);
            newParent.AddChild(folder);
        }

        private static async Task<bool> LinkAsync(ISerTag tag, string resourceId, bool link)
        {
            try
            {
                var changed = link ? AddId(tag.LinkedResourceIds, resourceId) : tag.LinkedResourceIds.Remove(resourceId);
                return changed && await tag.SaveAsync();
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
                return false;
            }
        }

        private static bool AddId(ICollection<string> ids, string id)
        {
            if (ids.Contains(id))
            {
                return false;
            }

            ids.Add(id);
            return true;
        }

        private static TreeNodeModel Root(TreeNodeModel node) => node.Parent == null ? node : Root(node.Parent);

        private static bool IsDescendant(TreeNodeModel node, TreeNodeModel ancestor) =>
            node != null && (node == ancestor || IsDescendant(node.Parent, ancestor));

        private static IEnumerable<TreeNodeModel> Flatten(IEnumerable<TreeNodeModel> nodes) =>
            nodes.SelectMany(n => new[] { n }.Concat(Flatten(n.Children)));
    }
}
