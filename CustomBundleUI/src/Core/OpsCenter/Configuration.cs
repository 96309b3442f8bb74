/*
 * Serializable model of an OpsCenter configuration: server port, admin credentials, NTP choice,
 * sites, workstation mode and shared-display settings. Members without an explicit Name serialize
 * under their property names, so renaming a property changes the serialized form.
 */
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace CustomBundleUI.Core.OpsCenter
{
    // Namespace ensures this object shares the same type name and namespace found in OpsCenter.
    [DataContract(Name = "ConfigurationModel", Namespace = "http://schemas.datacontract.org/2004/07/Dranetia.Phoenix.UI.Login")]
    public class Configuration
    {
        [DataMember]
        public int ServerPort { get; set; }

        [DataMember]
        public string AdminUsername { get; set; }

        [DataMember]
        public string AdminPassword { get; set; }

        [DataMember]
        public string NtpServer { get; set; }

        [DataMember]
        public Collection<SiteConfiguration> Sites { get; set; }

        [DataMember]
        public WorkstationModeOption WorkstationMode { get; set; }

        [DataMember]
        public string WorkstationName { get; set; }

        [DataMember]
        public string WorkstationId { get; set; }

        [DataMember]
        public string SharedDisplayModeDisplayName { get; set; }

        /// <summary>
        /// Nullable, so an unset display number is written as null rather than 0.
        /// </summary>
        [DataMember]
        public int? SharedDisplayModeNumber { get; set; }

        [DataMember]
        public string SharedModeUsername { get; set; }

        [DataMember]
        public string SharedModePassword { get; set; }

        [DataMember]
        public bool SharedModeShowCameraName { get; set; }

        [DataMember]
        public string ConfigVersion { get; set; }

        [DataMember]
        public bool NtpUseComputerDefault { get; set; }

        [DataMember]
        public bool UseMultipleSites { get; set; }

        /// <summary>
        /// Three-valued: true, false, or null when left unset.
        /// </summary>
        [DataMember]
        public bool? EnableGpuDecoding { get; set; }

        /// <summary>
        /// Gives new objects an empty site list; DataContractSerializer does not run this
        /// constructor, so Sites may be null after deserializing.
        /// </summary>
        public Configuration()
        {
            Sites = new Collection<SiteConfiguration>();
        }
    }
}
