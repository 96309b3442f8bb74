/*
 * Keeps the application's ConfigurationModel in an XML file in the common app-data folder,
 * encrypting the admin, shared-mode and per-site credentials on write and decrypting them on read.
 * LoadConfiguration deserializes the file with DataContractSerializer, decrypts it, drops
 * duplicate sites and caches the result in a static field. SaveConfiguration encrypts a copy,
 * overwrites the file and replaces that cache. The cipher lives in a static field that
 * SetEncryptionForConfigVersion switches by ConfigVersion, so it must be set before any
 * EncryptData or DecryptData call. A file at version 2.0 is rewritten at 2.1 right after it is
 * read, and values that failed to decrypt are kept in a static list that EncryptData consults.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using Dranetia.Phoenix.Common.Constants;
using static Dranetia.Phoenix.Common.Encryption.SymmetricEncryption;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Encryption;
using Dranetia.Phoenix.UI.Tucson;
using static Dranetia.Phoenix.Common.Encryption.SymmetricEncryption;

namespace Dranetia.Phoenix.UI.Login
{
    public static class ConfigurationFileHelper
    {
        /// <summary>
        /// File name under the common app-data folder that LoadConfiguration reads and
        /// SaveConfiguration overwrites.
        /// </summary>
        public const string STORED_FILE_NAME = "Configuration.xml";

        public const string STORED_SHARED_DISPLAY_FILE_NAME = "SharedDisplay.xml";

        /// <summary>
        /// Version stamped on every file written by EncryptConfiguration; any non-empty version
        /// other than DES_CONFIG_VERSION is read with AES.
        /// </summary>
        private const string CURRENT_CONFIG_VERSION = "2.1";

        /// <summary>
        /// Files at this version are decrypted with DES and cause LoadConfiguration to rewrite them
        /// at once.
        /// </summary>
        private const string DES_CONFIG_VERSION = "2.0";

        #region Fields
        /// <summary>
        /// Cipher used by EncryptData and DecryptData; shared by load and save and changed on each
        /// call of SetEncryptionForConfigVersion, so it reflects the last version seen.
        /// </summary>
        private static EncryptionType EncryptionType = EncryptionType.AesManaged;

        /// <summary>
        /// Plaintext cache returned by LoadConfiguration; stays null until a load or save succeeds.
        /// </summary>
        private static ConfigurationModel _configurationModel = null;

        /// <summary>
        /// Ciphertexts that failed to decrypt in the last DecryptConfiguration; cleared at the
        /// start of each decrypt.
        /// </summary>
        private static List<string> _corruptedConfigData = new List<string>();
        #endregion

        #region Public Methods
        /// <summary>
        /// Returns the cache unless forceReadFromDisc is set. Any failure, such as a missing file
        /// or folder, a DTD in the XML or a serializer error, is logged, and the previous cache,
        /// possibly null, is returned instead of an exception.
        /// </summary>
        public static ConfigurationModel LoadConfiguration(bool forceReadFromDisc = false)
        {
            if (_configurationModel != null && !forceReadFromDisc)
            {
                return _configurationModel;
            }

            try
            {
                // Taken before the file is opened, so the DES rewrite below doesn't move
                // LastModified to the time of the rewrite.
                DateTime lastModified = File.GetLastWriteTimeUtc(CommonDirectories.CommonAppDataFolder.IncludeTrailingBackslash() + STORED_FILE_NAME);
                using(Stream stream = GetConfigurationFileStream(STORED_FILE_NAME, FileMode.Open, FileAccess.Read))
                {
                    using (var xmlTextReader = new XmlTextReader(stream))
                    {
                        xmlTextReader.DtdProcessing = DtdProcessing.Prohibit;
                        var serializer = new DataContractSerializer(typeof(ConfigurationModel));
                        // The true argument makes the serializer check that the root element
                        // matches the ConfigurationModel contract.
                        var configurationModel = (ConfigurationModel)serializer.ReadObject(xmlTextReader, true);
                        xmlTextReader.Close();
                        stream.Close();

                        // DecryptConfiguration also sets EncryptionType from ConfigVersion, which
                        // the DES check below depends on.
                        DecryptConfiguration(configurationModel);
                        EliminateDuplicateSystems(configurationModel);

                        // Example: a file at 2.0 is decrypted with DES; SaveConfiguration then
                        // stamps 2.1 on the copy, switches to AesManaged and overwrites the file.
                        if(EncryptionType == EncryptionType.Des)
                        {
                            //we did just load up configuration to read
                            //in configuration with old encryption,
                            //we need to save it to file with new encryption
                            SaveConfiguration(configurationModel);
                        }

                        // SaveConfiguration has already set the cache to this same instance; the
                        // assignment also covers loads that skip the rewrite.
                        _configurationModel = configurationModel;
                        _configurationModel.LastModified = lastModified;
                    }
                }
            }
            catch(Exception ex)
            {
                Log.DebugException(ex);
            }

            return _configurationModel;
        }

        /// <summary>
        /// Builds the path in the common app-data folder. The folder is created only for write
        /// access, so a read with no folder throws and LoadConfiguration logs it.
        /// </summary>
        private static Stream GetConfigurationFileStream(string fileName, FileMode mode, FileAccess access)
        {
            var fileInfo = new FileInfo(CommonDirectories.CommonAppDataFolder.IncludeTrailingBackslash() + fileName);
            if(!fileInfo.Directory.Exists)
            {
                if(access == FileAccess.ReadWrite || access == FileAccess.Write)
                {
                    fileInfo.Directory.Create();
                }
            }
            return fileInfo.Open(mode, access);
        }

        /// <summary>
        /// Encryption is applied to a fresh ConfigurationModel filled by CopyFrom, and
        /// newConfiguration becomes the cache. File errors aren't caught here and reach the caller;
        /// otherwise the result is always true.
        /// </summary>
        public static bool SaveConfiguration(ConfigurationModel newConfiguration)
        {
            var configurationToEncrypt = new ConfigurationModel();
            configurationToEncrypt.CopyFrom(newConfiguration);

            EncryptConfiguration(configurationToEncrypt);
            SaveXmlConfiguration(configurationToEncrypt, STORED_FILE_NAME);

            _configurationModel = newConfiguration;

            return true;
        }
        #endregion

        #region Utility Methods
        /// <summary>
        /// The version is stamped before the cipher is chosen, so every save writes AES no matter
        /// which version was loaded.
        /// </summary>
        private static void EncryptConfiguration(ConfigurationModel config)
        {
            UpdateConfigVersion(config);
            SetEncryptionForConfigVersion(config.ConfigVersion);

            config.AdminUsername = EncryptData(config.AdminUsername);
            config.AdminPassword = EncryptData(config.AdminPassword);
            config.SharedModeUsername = EncryptData(config.SharedModeUsername);
            config.SharedModePassword = EncryptData(config.SharedModePassword);

            foreach(var site in config.Sites)
            {
                EncryptSiteModel(site);
            }
        }

        private static void UpdateConfigVersion(ConfigurationModel config)
        {
            if(!config.ConfigVersion.Equals(CURRENT_CONFIG_VERSION))
            {
                config.ConfigVersion = CURRENT_CONFIG_VERSION;
            }
        }

        private static void EncryptSiteModel(SystemConfigurationModel siteModel)
        {
            // Null or empty site credentials are stored as null, whereas EncryptData turns a null
            // top-level credential into an empty string.
            siteModel.UserName = !String.IsNullOrEmpty(siteModel.UserName) ? EncryptData(siteModel.UserName) : null;
            siteModel.UserPassword = !String.IsNullOrEmpty(siteModel.UserPassword) ? EncryptData(siteModel.UserPassword) : null;
        }

        private static void DecryptSiteModel(SystemConfigurationModel siteModel)
        {
            siteModel.UserName = !String.IsNullOrEmpty(siteModel.UserName) ? DecryptData(siteModel.UserName) : null;
            siteModel.UserPassword = !String.IsNullOrEmpty(siteModel.UserPassword) ? DecryptData(siteModel.UserPassword) : null;
        }

        private static void DecryptConfiguration(ConfigurationModel config)
        {
            // Without a version nothing is decrypted and EncryptionType is left unchanged, so the
            // values stay as read from the file.
            if (String.IsNullOrEmpty(config.ConfigVersion))
            {
                return;
            }

            SetEncryptionForConfigVersion(config.ConfigVersion);
            _corruptedConfigData.Clear();

            config.AdminUsername = DecryptData(config.AdminUsername);
            config.AdminPassword = DecryptData(config.AdminPassword);
            config.SharedModeUsername = DecryptData(config.SharedModeUsername);
            config.SharedModePassword = DecryptData(config.SharedModePassword);

            foreach(var site in config.Sites)
            {
                DecryptSiteModel(site);
            }
        }

        private static void EliminateDuplicateSystems(ConfigurationModel configurationModel)
        {
            // Distinct uses the default equality of SystemConfigurationModel; the list is rebuilt
            // in place only when something was removed, so the same Sites collection instance is
            // kept.
            List<SystemConfigurationModel> distinctSystems = configurationModel.Sites.Distinct().ToList();

            //remove all systems from sites and add only distinct systems
            if (distinctSystems.Count != configurationModel.Sites.Count)
            {
                configurationModel.Sites.Clear();
                distinctSystems.ForEach(s => configurationModel.Sites.Add(s));
            }
        }

        /// <summary>
        /// Null becomes an empty string. A value equal to one that failed decryption in the last
        /// load is written back unchanged, and an encryption exception is logged and yields an
        /// empty string.
        /// </summary>
        private static string EncryptData(string data)
        {
            var encryptedData = string.Empty;
            if(data == null)
            {
                return string.Empty;
            }
            
            try
            {
                //We don't want to re-encrypt data that didn't get decrypted because of a bad decryption
                if (!_corruptedConfigData.Contains(data))
                {
                    encryptedData = data.Encrypt(EncryptionType);
                }
                else
                {
                    encryptedData = data;
                }
            }
            catch(Exception ex)
            {
                Log.DebugException(ex);
            }
            return encryptedData;
        }

        /// <summary>
        /// Null or empty input, and any value that fails to decrypt, come back as an empty string;
        /// the failing ciphertext is recorded by HandleBadDecryption.
        /// </summary>
        private static string DecryptData(string data)
        {
            var decryptedData = string.Empty;

            if(string.IsNullOrEmpty(data))
            {
                return decryptedData;
            }

            try
            {
                decryptedData = data.Decrypt(EncryptionType);
            }
            catch(Exception ex)
            {
                HandleBadDecryption(data, ex);
            }

            return decryptedData;
        }

        private static void HandleBadDecryption(string data, Exception ex)
        {
            _corruptedConfigData.Add(data);
            Log.DebugException(ex);
        }

        /// <summary>
        /// FileMode.Create creates the file or truncates an existing one, and the folder is created
        /// when missing; the output is indented UTF-8 XML.
        /// </summary>
        private static void SaveXmlConfiguration<T>(T config, string fileName)
        {
            using(Stream stream = GetConfigurationFileStream(fileName, FileMode.Create, FileAccess.ReadWrite))
            {
                using (var xmlTextWriter = new XmlTextWriter(stream, Encoding.UTF8))
                {
                    xmlTextWriter.Formatting = Formatting.Indented;
                    var serializer = new DataContractSerializer(typeof(T));
                    serializer.WriteObject(xmlTextWriter, config);
                    xmlTextWriter.Close();
                }
                stream.Close();
            }
            Log.Debug(string.Format("Saved {0}", fileName));
        }

        /// <summary>
        /// Example: "2.0" selects Des, "2.1" or any other non-empty value selects AesManaged, and
        /// null or empty leaves the current choice.
        /// </summary>
        private static void SetEncryptionForConfigVersion(string version)
        {
            if (string.IsNullOrEmpty(version))
            {
                return;
            }

            if (version.Equals(DES_CONFIG_VERSION))
            {
                EncryptionType = EncryptionType.Des;
            }
            else
            {
                EncryptionType = EncryptionType.AesManaged;
            }
        }
        #endregion
    }
}
