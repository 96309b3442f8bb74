namespace Dranetia.Phoenix.UI.Tags
{
    /// <summary>
    /// Flags used to filter the tag list by visibility and owner.
    /// </summary>
    public interface IFilterableTag
    {
        /// <summary>
        /// Gets a value determining if this tag is public.
        /// </summary>
        /// <value><c>true</c> if this tag is public.</value>
        bool IsPublic { get; }

        /// <summary>
        /// Gets a value determining if this tag is private.
        /// </summary>
        /// <value><c>true</c> if this tag is private.</value>
        bool IsPrivate { get; }

        /// <summary>
        /// Gets a value determining if the workstation names are equal.
        /// </summary>
        /// <value>
        /// <c>true</c> if the local workstation is the same as the tag workstation.
        /// </value>
        bool IsOwner { get; }

        /// <summary>
        /// Gets a value determining if this tag is a <see cref="FolderTagViewModel"/>.
        /// </summary>
        bool IsFolderTag { get; }
    }
}
