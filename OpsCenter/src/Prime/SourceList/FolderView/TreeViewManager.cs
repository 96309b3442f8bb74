namespace Dranetia.Phoenix.UI.Prime.SourceList.FolderView
{
    /// <summary>
    /// Hands out the registered tree builder.
    /// </summary>
    public class TreeViewManager : ITreeViewManager
    {
        public TreeViewManager(ITreeViewBuilder treeViewBuilder)
        {
            TreeViewBuilder = treeViewBuilder;
        }

        public ITreeViewBuilder TreeViewBuilder { get; }
    }
}
