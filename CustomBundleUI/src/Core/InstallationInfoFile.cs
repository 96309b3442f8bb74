using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;

namespace CustomBundleUI.Core
{
    /// <summary>
    /// The products already installed, read from the InstallationInfo.xml that the packages keep
    /// under the common application data folder (BundleModel.VxProInstallationInfoFile). A missing
    /// or unreadable file means nothing is installed.
    /// </summary>
    public class InstallationInfo
    {
        public static string DefaultFile
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Dranetia", "VxPro", "InstallationInfo.xml"); }
        }

        private readonly InstallationData _data;

        public InstallationInfo() : this(DefaultFile) { }

        public InstallationInfo(string file)
        {
            try
            {
                using (var reader = XmlReader.Create(file, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit }))
                {
                    _data = (InstallationData)new DataContractSerializer(typeof(InstallationData)).ReadObject(reader);
                }
            }
            catch (Exception)
            {
                _data = null;
            }
        }

        public bool IsOpsCenterInstalled { get { return Find(ProductType.OpsCenter) != null; } }
        public bool IsVxProServerInstalled { get { return Find(ProductType.ProServer) != null; } }
        public bool IsVxToolboxInstalled { get { return Find(ProductType.Toolbox) != null; } }

        public Version GetOpsCenterVersion() { return GetVersion(ProductType.OpsCenter); }
        public Version GetVxProServerVersion() { return GetVersion(ProductType.ProServer); }
        public Version GetVxToolboxVersion() { return GetVersion(ProductType.Toolbox); }

        /// <summary>
        /// Null when the product is not installed; an unreadable version string gives the empty
        /// Version (0.0), which callers treat as unknown.
        /// </summary>
        private Version GetVersion(ProductType product)
        {
            var installed = Find(product);
            if (installed == null)
            {
                return null;
            }

            Version version;
            return Version.TryParse(installed.Version, out version) ? version : new Version();
        }

        private InstalledProduct Find(ProductType product)
        {
            return _data?.Installed?.FirstOrDefault(p => p != null && p.Product == product);
        }
    }
}
