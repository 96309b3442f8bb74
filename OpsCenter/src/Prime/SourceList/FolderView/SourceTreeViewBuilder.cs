using System.Collections.Generic;
using System.Linq;
using Dranetia.Serenity.Enums;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Prime.SourceList.FolderView
{
    /// <summary>
    /// Builds the folder tree of the source list: one node per system, its folder tags nested by parent, the data
    /// sources each folder is linked to, and an "uncategorized" folder for the data sources in no folder.
    /// </summary>
    public class SourceTreeViewBuilder : ITreeViewBuilder
    {
        public const string UncategorizedFolderId = "uncategorized";

        /// <summary>The key a node's expanded state is saved under: its path of ids from the root.</summary>
        public static string GetTreeNodeStateKey(TreeNodeModel node)
        {
            return node.Parent == null ? node.ID : GetTreeNodeStateKey(node.Parent) + "/" + node.ID;
        }

        public IList<TreeNodeModel> BuildTreeView(IList<ISerSystem> systems, IList<ISerTag> tags, IList<ISerDataSource> dataSources,
            bool includeDataSourceWithNoTag = true, bool includeFoldersWithNoDataSources = true, bool addUncategorizedFolder = true,
            IDictionary<string, FolderTagState> savedFolderTagState = null)
        {
            var roots = new List<TreeNodeModel>();
            tags = tags ?? new List<ISerTag>();
            dataSources = dataSources ?? new List<ISerDataSource>();
            foreach (var system in systems ?? new List<ISerSystem>())
            {
                var systemNode = new SystemTreeNodeModel(system);
                var systemSources = dataSources.Where(d => d.SystemId == null || d.SystemId == system.ID).ToList();
                var tagged = new HashSet<string>();
                foreach (var tag in tags.Where(t => t.Folder && (string.IsNullOrEmpty(t.ParentId) || tags.All(p => p.ID != t.ParentId))))
                {
                    AddFolder(systemNode, tag, tags, systemSources, tagged, includeFoldersWithNoDataSources);
                }

                if (includeDataSourceWithNoTag)
                {
                    var untagged = systemSources.Where(d => !tagged.Contains(d.ID)).ToList();
                    TreeNodeModel parent = systemNode;
                    if (addUncategorizedFolder && untagged.Count > 0)
                    {
                        parent = new FolderTagTreeNodeModel(UncategorizedFolderId, "Uncategorized", systemNode);
                        systemNode.AddChild(parent);
                    }

                    foreach (var dataSource in untagged)
                    {
                        parent.AddChild(new DataSourceTreeNodeModel(dataSource, parent));
                    }
                }

                roots.Add(systemNode);
            }

            foreach (var root in roots)
            {
                RestoreState(root, savedFolderTagState);
            }

            return roots;
        }

        private static bool AddFolder(TreeNodeModel parent, ISerTag tag, IList<ISerTag> tags, IList<ISerDataSource> dataSources,
            ISet<string> tagged, bool includeFoldersWithNoDataSources)
        {
            var node = new FolderTagTreeNodeModel(tag, parent);
            var hasSources = false;
            foreach (var child in tags.Where(t => t.Folder && t.ParentId == tag.ID))
            {
                hasSources |= AddFolder(node, child, tags, dataSources, tagged, includeFoldersWithNoDataSources);
            }

            foreach (var dataSource in dataSources.Where(d => tag.LinkedResourceIds != null && tag.LinkedResourceIds.Contains(d.ID)))
            {
                tagged.Add(dataSource.ID);
                node.AddChild(new DataSourceTreeNodeModel(dataSource, node));
                hasSources = true;
            }

            if (hasSources || includeFoldersWithNoDataSources)
            {
                parent.AddChild(node);
            }

            return hasSources;
        }

        /// <summary>A node with a saved state gets it back; the others start expanded.</summary>
        private static void RestoreState(TreeNodeModel node, IDictionary<string, FolderTagState> savedFolderTagState)
        {
            if (!node.IsExpandable)
            {
                return;
            }

            FolderTagState state;
            node.IsExpanded = savedFolderTagState == null || !savedFolderTagState.TryGetValue(GetTreeNodeStateKey(node), out state) ||
                              state == FolderTagState.Expanded;
            foreach (var child in node.Children)
            {
                RestoreState(child, savedFolderTagState);
            }
        }
    }
}
