/*
 * Presents a group of tags as one tag. ToolTip and ViewOwnerName join the values of every member
 * with commas. Name, ownership, visibility and folder flags are taken from the first tag only.
 */
using System.Collections.Generic;
using System.Linq;
using Dranetia.Phoenix.Common.Components.TagSelector;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.Filter
{
    public class CollapsedTagsModel : ISortableTag, ITagModel
    {
        private IList<TagModel> _tags;

        public CollapsedTagsModel()
        {
            _tags = new List<TagModel>();
        }

        public IList<TagModel> Tags
        {
            get { return _tags; }
            // The list is stored as given. The single-tag properties read index 0, so they throw
            // if the list is empty when they are read.
            set { _tags = value; }
        }

        public string ToolTip
        {
            get
            {
                IList<string> toolTipsList = _tags.Select(t => t.ToolTip).ToList();
                // Tooltips "a" and "b" give "a,b" with no space, and an empty list gives an empty
                // string.
                return string.Join(",", toolTipsList); 
            }
        }

        public bool IsOwnedByAnotherUser
        {
            get { return Tags[0].IsOwnedByAnotherUser; }
        }

        public bool IsPublic
        {
            get { return Tags[0].IsPublic; }
        }

        public bool IsPrivate
        {
            get { return Tags[0].IsPrivate; }
        }

        public bool IsOwner
        {
            get { return Tags[0].IsOwner; }
        }

        public bool IsFolderTag
        {
            get { return Tags[0].IsFolderTag; }
        }

        public bool IsNotFolderTag
        {
            get { return Tags[0].IsNotFolderTag; }
        }

        public string Name
        {
            get { return Tags[0].Name; }
        }

        /// <summary>
        /// Text displays show the whole group under the first tag's name.
        /// </summary>
        public override string ToString() => Name;

        public string ViewOwnerName
        {
            get
            {
                IList<string> ownersList = _tags.Select(t => t.ViewOwnerName).ToList();
                return string.Join(",", ownersList);
            }
        }
    }
}   
