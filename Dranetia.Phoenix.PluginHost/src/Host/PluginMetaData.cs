using System;
using Dranetia.Phoenix.Interfaces.Plugins;
using Dranetia.Phoenix.Interfaces.Streaming;

namespace Dranetia.Phoenix.PluginHost.Host
{
    /// <summary>A plug-in that the client found installed and can start in a cell.</summary>
    public class PluginMetaData : ICloneable, IPluginStartInfo
    {
        public string ID { get; set; }

        public string Key { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string Version { get; set; }

        public PluginType Type { get; set; }

        /// <summary>Under which key the plug-in's saved credentials are kept.</summary>
        public string PasswordKey => $"{ID}:{Key}";

        public override string ToString()
        {
            return $"{Name} {Version}";
        }

        /// <summary>The plug-in's assembly, which the plug-in host process loads.</summary>
        public string AssemblyPath { get; set; }

        public string Args { get; set; }

        public IDataSourceStartInfo DataSourceStartInfo { get; set; }

        public object Clone() => MemberwiseClone();
    }
}
