using System;
using Dranetia.Phoenix.DataTypes.Streaming;

namespace Dranetia.Phoenix.Interfaces.Streaming
{
    /// <summary>What a cell is started with: a data source or a plug-in, by its id.</summary>
    public interface ICellStartInfo
    {
        string ID { get; }
    }

    /// <summary>A data source to show in a cell, how to play it and how long to loop it.</summary>
    public interface IDataSourceStartInfo : ICellStartInfo
    {
        PlayParameter PlayParameter { get; }

        TimeSpan LoopDuration { get; }
    }
}
