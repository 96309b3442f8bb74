using System.IO;
using System.Runtime.Serialization;
using System.Xml;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Disk;
using Dranetia.Phoenix.Common.Encryption;
using Dranetia.Phoenix.DataTypes.Enum;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Util;
using Xunit;

namespace OpsCenter.Tests
{
    // The start's configuration steps (App.RunApplication): load Configuration.xml, upgrade it, save it again.
    public class ConfigurationFileTests
    {
        private static readonly string ConfigFile = Path.Combine(CommonDirectories.CommonAppDataFolder, ConfigurationFileHelper.STORED_FILE_NAME);
        private static readonly string DeviceIdFile = Path.Combine(CommonDirectories.CommonAppDataFolder, "DeviceId.config");

        [Fact]
        public void An_old_DES_file_loads_upgrades_and_is_saved_again_with_AES_and_no_plain_credentials()
        {
            // A version 2.0 file as the older client wrote it: DES credentials, the display name of shared mode,
            // no GPU setting, and the workstation id still in DeviceId.config.
            var old = new ConfigurationModel
            {
                AdminUsername = "admin".Encrypt(SymmetricEncryption.EncryptionType.Des),
                AdminPassword = "admin-secret".Encrypt(SymmetricEncryption.EncryptionType.Des),
                WorkstationMode = WorkstationModeOption.SharedDisplayMode,
                SharedDisplayModeDisplayName = "Wall 3",
            };
            old.Sites.Add(new SystemConfigurationModel("HQ", "hq.example", 443, true, ServerConnectionBandwidth.Kbits10000)
            {
                UserName = "operator".Encrypt(SymmetricEncryption.EncryptionType.Des),
                UserPassword = "site-secret".Encrypt(SymmetricEncryption.EncryptionType.Des),
            });
            Directory.CreateDirectory(CommonDirectories.CommonAppDataFolder);
            using (var writer = XmlWriter.Create(ConfigFile))
            {
                new DataContractSerializer(typeof(ConfigurationModel)).WriteObject(writer, old);
            }
            File.WriteAllText(DeviceIdFile, "ws-42");
            try
            {
                var loaded = ConfigurationFileHelper.LoadConfiguration(true);
                Assert.Equal("admin-secret", loaded.AdminPassword);
                Assert.Equal("site-secret", loaded.CurrentSite.UserPassword);
                // The DES file has been written back at once, in the current version.
                string text = File.ReadAllText(ConfigFile);
                Assert.Contains(">2.1<", text);
                Assert.DoesNotContain("secret", text);
                Assert.DoesNotContain(">operator<", text);

                ConfigurationUpgradeManager.UpgradeIfNeeded(new FileIO(), loaded);

                var reloaded = ConfigurationFileHelper.LoadConfiguration(true);
                Assert.Equal("admin", reloaded.AdminUsername);
                Assert.Equal("admin-secret", reloaded.AdminPassword);
                Assert.Equal("operator", reloaded.CurrentSite.UserName);
                Assert.Equal("site-secret", reloaded.CurrentSite.UserPassword);
                Assert.Equal("ws-42", reloaded.WorkstationId);
                Assert.Equal("Wall 3", reloaded.WorkstationName);
                Assert.Null(reloaded.SharedDisplayModeDisplayName);
                Assert.True(reloaded.EnableGpuDecoding);
                // Saving encrypts a copy: the model the program holds keeps its plain credentials.
                Assert.Equal("admin-secret", loaded.AdminPassword);
            }
            finally
            {
                File.Delete(ConfigFile);
                File.Delete(DeviceIdFile);
            }
        }
    }
}
