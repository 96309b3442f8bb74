using Dranetia.Phoenix.Interfaces.Plugins;
using Dranetia.Phoenix.Interfaces.Streaming;

namespace Dranetia.Phoenix.DataTypes.Plugins
{
    public class PluginStartInfo : IPluginStartInfo
    {
        public PluginStartInfo(string id, string key, string args, PluginType type, IDataSourceStartInfo dataSourceStartInfo)
        {
            ID = id;
            Key = key;
            Args = args;
            Type = type;
            DataSourceStartInfo = dataSourceStartInfo;
        }

        public string ID { get; }

        public string Key { get; }

        public string Args { get; }

        public PluginType Type { get; }

        public IDataSourceStartInfo DataSourceStartInfo { get; }
    }
}
