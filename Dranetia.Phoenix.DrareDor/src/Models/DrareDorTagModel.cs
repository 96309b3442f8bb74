/*
 * Copies a tag's name, id, owner and folder flag into the selector's tag model; a tag with a null
 * or empty owner is marked public.
 */
using Dranetia.Serenity.Interfaces;
using Dranetia.Phoenix.Common.Components.TagSelector;

namespace Dranetia.Phoenix.DrareDor.Models
{
    public class DrareDorTagModel : TagModel
    {
        public DrareDorTagModel(ISerTag tag)
        {
            Name = tag.Name;
            ID = tag.ID;
            OwnerUPN = tag.OwnerUPN;
            IsFolderTag = tag.Folder;
            IsPublic = string.IsNullOrEmpty(OwnerUPN);
        }
    }

}
