using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Prime.SourceList.FolderView
{
    /// <summary>
    /// A data source (camera) in the source tree.
    /// </summary>
    public class DataSourceTreeNodeModel : TreeNodeModel
    {
        public DataSourceTreeNodeModel(ISerDataSource dataSource, TreeNodeModel parent) : base(dataSource.ID, dataSource.Name, parent)
        {
            DataSource = dataSource;
        }

        public ISerDataSource DataSource { get; }

        public override bool CanAcceptChildren => false;
    }
}
