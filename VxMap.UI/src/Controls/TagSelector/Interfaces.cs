/*
 * Contracts a tag selector reads from tags: name, ownership, folder status and unlink rights.
 */
namespace VxMap.UI.Controls.TagSelector
{
    public interface ITagModel
    {
        string Name { get; }
        bool IsOwnedByAnotherUser { get; }
        bool IsFolderTag { get;  }
    }

    public interface IManageTagModel
    {
        bool CanUnlink { get; }
        bool IsNotFolderTag { get; }
    }
}
