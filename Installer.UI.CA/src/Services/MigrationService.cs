using System;
using Microsoft.Deployment.WindowsInstaller;
using System.IO;
using System.Linq;
using System.Xml.Linq;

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
            session.Log($"Moving the device id from {_deviceIdConfigPath} into {_configFilePath}");

            var moved = MoveDeviceId(_deviceIdConfigPath, _configFilePath);

            session.Log(moved ? "Device id moved into the configuration file" : "No device id to move");
        }

        /// <summary>
        /// The client's own upgrade step, done on the backed-up files: an empty WorkstationId in
        /// Configuration.xml takes the id from DeviceId.config; a set one stays.
        /// </summary>
        internal static bool MoveDeviceId(string deviceIdConfigPath, string configFilePath)
        {
            if (!File.Exists(deviceIdConfigPath) || !File.Exists(configFilePath))
            {
                return false;
            }

            var deviceId = File.ReadAllText(deviceIdConfigPath);
            if (string.IsNullOrEmpty(deviceId))
            {
                return false;
            }

            var document = XDocument.Load(configFilePath);
            var root = document.Root;
            var name = root.Name.Namespace + "WorkstationId";
            var element = root.Element(name);
            if (element != null && !string.IsNullOrEmpty(element.Value))
            {
                return false;
            }

            if (element == null)
            {
                // The client reads the file with a DataContractSerializer, which takes the members
                // in name order.
                element = new XElement(name);
                var next = root.Elements().FirstOrDefault(e => string.CompareOrdinal(e.Name.LocalName, name.LocalName) > 0);
                if (next != null)
                {
                    next.AddBeforeSelf(element);
                }
                else
                {
                    root.Add(element);
                }
            }

            // A null id is written as i:nil="true", which would hide the value.
            element.Attributes().Where(a => a.Name.LocalName == "nil").Remove();
            element.Value = deviceId;
            document.Save(configFilePath);

            return true;
        }


    }
}
