using Dranetia.Phoenix.Common.Components.TagSelector;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Tags
{
    /// <summary>
    /// A server tag as the client lists it. A tag with no owner is public; the server only returns the private tags
    /// of the logged-in user, so a private tag it returns is the user's own.
    /// </summary>
    public class OCCTagModel : TagModel, IFilterableTag
    {
        public OCCTagModel()
        {
        }

        public OCCTagModel(ISerTag tag)
        {
            ID = tag.ID;
            Name = tag.Name;
            OwnerUPN = tag.OwnerUPN;
            IsFolderTag = tag.Folder;
            IsPublic = tag.Owner == null;
            IsOwner = tag.Owner != null;
            IsOwnedByAnotherUser = !IsPublic && !IsOwner;
        }

        /// <summary>Set by the lists that show a placeholder entry.</summary>
        public new bool IsOwnedByAnotherUser { get; set; }
    }
}
