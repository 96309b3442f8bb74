/*
 * Exposes the ITreeViewBuilder used for the folder tree.
 */
namespace Dranetia.Phoenix.UI.Prime.SourceList.FolderView
{
    public interface ITreeViewManager
    {
        ITreeViewBuilder TreeViewBuilder { get; }
    }
}
