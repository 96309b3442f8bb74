/*
 * Configuration model extended with a security ID and serialized under the contract name
 * Configuration.
 */
using System.Runtime.Serialization;

namespace Dranetia.Phoenix.UI.Login
{
    [DataContract(Name = "Configuration")]
    public class LoadConfigurationModel : ConfigurationModel
    {
        [DataMember]
        public string SecurityID { get; set; }        
    }
}
