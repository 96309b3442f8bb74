using System;
using Microsoft.Deployment.WindowsInstaller;
using System.IO;

namespace Installer.UI.CA.Services
{
    public static class MigrationService
    {
        /// <summary>
        /// Static fields initialize in textual order, so the folder must come before the paths
        /// built from it.
        /// </summary>
        private static readonly string _commonAppDataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Dranetia\\VxOpsCenter");
        private static readonly string _backupPath = Path.Combine(_commonAppDataFolder, "backup");
        /// <summary>
        /// Both files sit under the backup subfolder, not directly in the shared application data
        /// folder.
        /// </summary>
        private static readonly string _deviceIdConfigPath = Path.Combine(_backupPath, "DeviceId.config");
        private static readonly string _configFilePath = Path.Combine(_backupPath, "Configuration.xml");

        public static void MoveDeviceIdToConfigurationFile(Session session)
        {

        }


    }
}
