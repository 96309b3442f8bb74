using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Prime.SourceList.FolderView
{
    /// <summary>
    /// The root node of one system in the source tree.
    /// </summary>
    public class SystemTreeNodeModel : TreeNodeModel
    {
        public SystemTreeNodeModel(ISerSystem system) : base(system.ID, system.Name, null)
        {
            System = system;
        }

        public ISerSystem System { get; }
    }
}
