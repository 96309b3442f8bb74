using System;
using System.IO;
using System.Reflection;

namespace Dranetia.Phoenix.Common.Constants
{
    /// <summary>
    /// The folders the client keeps its files in: configuration, logs and caches under CommonAppData.
    /// </summary>
    public static class CommonDirectories
    {
        private static readonly string ProgramData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

        /// <summary>&lt;CommonAppData&gt;\Dranetia\OpsCenter: Configuration.xml, Logs and the local data files.</summary>
        public static readonly string CommonAppDataFolder = Path.Combine(ProgramData, "Dranetia", "OpsCenter");

        /// <summary>The same folder in the Windows.old copy that an in-place Windows upgrade leaves on that drive.</summary>
        public static string WindowsOldAppDataFolder =>
            Path.Combine(Path.GetPathRoot(ProgramData) ?? string.Empty, "Windows.old", "ProgramData", "Dranetia", "OpsCenter");

        /// <summary>The folder of the running program.</summary>
        public static readonly string AppDirectory = Path.GetDirectoryName((Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).Location);
    }
}
