using System;
using Dranetia.Phoenix.Interfaces.Streaming;

namespace Dranetia.Phoenix.DataTypes.Streaming
{
    public class DataSourceStartInfo : IDataSourceStartInfo
    {
        public DataSourceStartInfo(string id)
            : this(id, TimeSpan.Zero, null)
        {
        }

        public DataSourceStartInfo(string id, TimeSpan loopDuration, PlayParameter playParameter)
        {
            ID = id;
            LoopDuration = loopDuration;
            PlayParameter = playParameter;
        }

        public string ID { get; }

        public TimeSpan LoopDuration { get; }

        /// <summary>Null when the data source is to start live.</summary>
        public PlayParameter PlayParameter { get; }
    }
}
