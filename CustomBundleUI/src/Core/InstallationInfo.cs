/*
 * Data contracts for the record of installed products: a version plus a list of products, each
 * with its type, version and install date, serialized under the InstallationInfo contract name.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace CustomBundleUI.Core
{
    [DataContract(Name = "InstallationInfo", Namespace = "http://www.dranetia.org/installer/vxpro/info")]
    public class InstallationData
    {
        /// <summary>
        /// DataContractSerializer does not run constructors, so Installed can be null after reading
        /// XML.
        /// </summary>
        public InstallationData() { Installed = new Collection<InstalledProduct>(); }

        [DataMember]
        public string Version { get; set; }

        [DataMember]
        public Collection<InstalledProduct> Installed { get; set; }
    }

    [DataContract(Name = "Product", Namespace = "http://www.dranetia.org/installer/vxpro/info")]
    public class InstalledProduct
    {
        [DataMember]
        public ProductType Product { get; set; }

        [DataMember]
        public string Version { get; set; }

        [DataMember]
        public DateTime InstallDate { get; set; }
    }
}
