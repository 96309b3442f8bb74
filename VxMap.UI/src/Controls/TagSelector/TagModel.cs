using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Serenity.Interfaces;

namespace VxMap.UI.Controls.TagSelector
{
    /// <summary>
    /// Used to contain TagSelectorItem for MapTag
    /// </summary>
    public class TagModel : SeObservableObject, ISortableTag, ITagModel
    {
        /// <summary>
        /// Both flags are set to false here; the properties are get-only, so no instance can change
        /// them later.
        /// </summary>
        public TagModel()
        {
            IsFolderTag = false;
            IsOwnedByAnotherUser = false;
        }

        /// <summary>
        /// Copies only the tag's ID and Name; the folder and ownership flags keep their false
        /// defaults.
        /// </summary>
        public TagModel(ISerTag tag) : this()
        {
            Id = tag.ID;
            Name = tag.Name;
        }
        #region Properties

        /// <summary>
        /// Id of the tag
        /// </summary>
        public string Id { get; }
             
        /// <summary>
        /// True if this tag is actually a folder.
        /// </summary>
        public bool IsFolderTag { get; }

        /// <summary>
        /// True if the tag is a non-resource tag that was created by a different account.
        /// </summary>
        public bool IsOwnedByAnotherUser { get; }

        //
        // Summary:
        //     Gets the name of the tag
        public string Name { get; }

        #endregion

        public override string ToString()
        {
            // Returns Name, so a model built with the parameterless constructor displays as null.
            return Name;
        }
    }
}
