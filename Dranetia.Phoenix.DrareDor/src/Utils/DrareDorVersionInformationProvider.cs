using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using Microsoft.Win32;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;

namespace Dranetia.Phoenix.DrareDor.Utils
{
    /// <summary>
    /// Provider for VxToolbox version information
    /// </summary>
    public class DrareDorVersionInformationProvider : IVersionInformationProvider
    {
        #region Fields

        // Version information of the application's executable
        private FileVersionInfo _fileVersionInfo;

        #endregion

        #region Constructors

        /// <summary>
        /// Reads the file version once at construction so the fallback needs no further file
        /// access.
        /// </summary>
        public DrareDorVersionInformationProvider()
        {
            _fileVersionInfo = GetFileVersionInfo();
        }

        #endregion

        #region Private Helpers

        /// <summary>
        /// Get the application's VersionInformation via reflection
        /// </summary>
        private FileVersionInfo GetFileVersionInfo()
        {
            return FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Format the application's version for displaying
        /// </summary>
        public string GetFormattedVersionForDisplay()
        {
            var displayVersion = string.Empty;

            try
            {
                // fetch version from registry stored by the installer
                displayVersion = Convert.ToString(Registry.LocalMachine.OpenSubKey("SOFTWARE\\Dranetia\\VxToolbox").GetValue("CurrentVersion"));
            }
            catch (Exception exception)
            {
                Log.DebugException("Exception occured while receiving VxToolbox current version from registry", 
                    exception);

                // Falls back to the executable's own file version, e.g. "4.2.17 r(3)" for file
                // version 4.2.17.3.
                displayVersion = string.Format("{0}.{1}.{2} r({3})",
                    _fileVersionInfo.FileMajorPart,
                    _fileVersionInfo.FileMinorPart,
                    _fileVersionInfo.FileBuildPart,
                    _fileVersionInfo.FilePrivatePart);
            }

            return displayVersion;
        }

        /// <summary>
        /// Format the application's version for Serenity.
        /// </summary>
        public string GetFormattedVersionForSerenity()
        {
            return GetFormattedVersionForDisplay();
        }
        #endregion
    }
}
