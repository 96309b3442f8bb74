namespace Dranetia.Phoenix.DataTypes.Streaming
{
    /// <summary>A data source that is shown in a cell on this workstation.</summary>
    public class OnScreenDataSource
    {
        public OnScreenDataSource(string dataSourceId)
        {
            DataSourceID = dataSourceId;
        }

        public string DataSourceID { get; }

        public override bool Equals(object obj)
        {
            return obj is OnScreenDataSource other && other.DataSourceID == DataSourceID;
        }

        public override int GetHashCode()
        {
            return DataSourceID?.GetHashCode() ?? 0;
        }
    }
}
