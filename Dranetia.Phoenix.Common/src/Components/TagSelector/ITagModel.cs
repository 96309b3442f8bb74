namespace Dranetia.Phoenix.Common.Components.TagSelector
{
    /// <summary>
    /// An item the tag selector shows: its name and the ownership and folder facts that decide how it is drawn.
    /// </summary>
    public interface ITagModel
    {
        string Name { get; }

        bool IsFolderTag { get; }

        bool IsNotFolderTag { get; }

        bool IsOwnedByAnotherUser { get; }

        bool IsOwner { get; }

        bool IsPrivate { get; }

        bool IsPublic { get; }
    }
}
