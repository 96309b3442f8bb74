using System;
using System.IO;

namespace VxMap.UI.Utilities
{
    /// <summary>
    /// Where the map UI runs from and the name its log files take.
    /// </summary>
    public class Utils
    {
        public static Utils Instance { get; } = new Utils();

        public string CurrentDir => Path.GetDirectoryName(typeof(Utils).Assembly.Location);

        public string AppName => "VxMaps";
    }
}
