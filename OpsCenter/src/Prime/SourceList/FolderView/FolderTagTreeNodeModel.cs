using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Prime.SourceList.FolderView
{
    /// <summary>
    /// A folder tag in the source tree; it holds sub-folders and data sources. A node without a tag is the
    /// "uncategorized" folder.
    /// </summary>
    public class FolderTagTreeNodeModel : TreeNodeModel
    {
        public FolderTagTreeNodeModel(ISerTag tag, TreeNodeModel parent) : base(tag.ID, tag.Name, parent)
        {
            Tag = tag;
        }

        public FolderTagTreeNodeModel(string id, string name, TreeNodeModel parent) : base(id, name, parent)
        {
        }

        public ISerTag Tag { get; }

        public override bool CanAcceptChildren => Tag != null;

        public override bool IsExpandable => true;
    }
}
