using System;

namespace Dranetia.Phoenix.DataTypes.Video
{
    /// <summary>The data source a cell asked for is not (or no longer) on the system.</summary>
    public class DataSourceNotFoundException : Exception
    {
        public DataSourceNotFoundException()
        {
        }

        public DataSourceNotFoundException(string message) : base(message)
        {
        }
    }

    /// <summary>The data source has no stream interface the cell can play.</summary>
    public class DataInterfaceNotFoundException : Exception
    {
        public DataInterfaceNotFoundException(string message) : base(message)
        {
        }
    }
}
