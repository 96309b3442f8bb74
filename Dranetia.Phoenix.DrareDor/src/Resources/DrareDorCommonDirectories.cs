/*
 * Builds the application's file-system paths: its shared program-data folder, the matching folder
 * under Windows.old on the same drive root, and the directory of the entry executable.
 */
using System;
using System.IO;
using System.Reflection;

namespace Dranetia.Phoenix.DrareDor.Resources
{
    /// <summary>
    /// Class DrareDorCommonDirectories.
    /// </summary>
    public static class DrareDorCommonDirectories
    {
        /// <summary>
        /// The windows old application data folder
        /// </summary>
        public static string WindowsOldAppDataFolder
        {
            get
            {
                // Example: if common application data is C:\ProgramData, the root C:\ is combined
                // with the Windows.old subpath.
                return Path.Combine(Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)), "Windows.old\\ProgramData\\Dranetia\\VxToolbox");
            }
        }

        /// <summary>
        /// Computed once when the class is first used.
        /// </summary>
        public static readonly string CommonAppDataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Dranetia\\VxToolbox");

        /// <summary>
        /// The application directory
        /// </summary>
        public static readonly string AppDirectory = Assembly.GetEntryAssembly() != null ? Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location)) : Assembly.GetExecutingAssembly().Location;

    }
}
