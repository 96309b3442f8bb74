using Dranetia.Phoenix.Interfaces.Streaming;

namespace Dranetia.Phoenix.Interfaces.Plugins
{
    /// <summary>A plug-in to start in a cell, with the data source an overlay plug-in draws on.</summary>
    public interface IPluginStartInfo : ICellStartInfo
    {
        string Key { get; }

        string Args { get; }

        PluginType Type { get; }

        IDataSourceStartInfo DataSourceStartInfo { get; }
    }
}
