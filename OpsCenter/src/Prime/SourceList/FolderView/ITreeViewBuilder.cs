/*
 * Builds a list of tree node models from systems, tags and data sources.
 */
using System.Collections.Generic;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Enums;

namespace Dranetia.Phoenix.UI.Prime.SourceList.FolderView
{
    public interface ITreeViewBuilder
    {
        /// <summary>
        /// All three flags default to true; savedFolderTagState, when given, maps string keys to
        /// FolderTagState values, and defaults to null.
        /// </summary>
        IList<TreeNodeModel> BuildTreeView(IList<ISerSystem> systems, IList<ISerTag> tags, IList<ISerDataSource> dataSources,
            bool includeDataSourceWithNoTag = true, bool includeFoldersWithNoDataSources = true, bool addUncategorizedFolder = true,
            IDictionary<string, FolderTagState> savedFolderTagState = null);
    }
}
