using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.Common.Components.TagSelector
{
    /// <summary>
    /// A server tag as the tag selector shows it. A tag with no owner is public; one owned by someone else is marked so.
    /// </summary>
    public class TagModel : SeObservableObject, ISortableTag, ITagModel
    {
        public string ID { get; set; }

        public string Id => ID;

        public string Name { get; set; }

        public string OwnerUPN { get; set; }

        public bool IsFolderTag { get; set; }

        public bool IsNotFolderTag => !IsFolderTag;

        public bool IsPublic { get; set; }

        public bool IsPrivate => !IsPublic;

        public bool IsOwner { get; set; }

        public bool IsOwnedByAnotherUser => !IsPublic && !IsOwner;

        public override string ToString() => Name;

        /// <summary>The owner to show beside the tag: none for a public tag.</summary>
        public string ViewOwnerName => IsPublic ? string.Empty : OwnerUPN ?? string.Empty;

        /// <summary>The tag's name, with its owner when it has one.</summary>
        public string ToolTip => string.IsNullOrEmpty(ViewOwnerName) ? Name : $"{Name} ({ViewOwnerName})";
    }
}
