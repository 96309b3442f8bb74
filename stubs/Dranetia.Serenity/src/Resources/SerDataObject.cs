// Stand-in for the video server's client SDK (Dranetia.Serenity): a data object, a piece of client state kept on the server.
namespace Dranetia.Serenity.Resources
{
    using Dranetia.Serenity.Resources.Custom;
    using System.Collections.Generic;
    using Dranetia.Serenity.Interfaces;
    using Newtonsoft.Json;

    public class SerDataObject : ModifiableResource, ISerDataObject
    {
        protected string _owner;

        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "client_type")]
        public string ClientType { get; set; }

        [JsonProperty(PropertyName = "data")]
        public string Data { get; set; }

        internal override bool SaveToStore() => Store.Save(this, Store.DataObjectList, null, Id, new Dictionary<string, object>());

        internal override bool DeleteFromStore() => Store.Delete(this, Store.DataObjectList, null, Id);

        [JsonProperty(PropertyName = "owner")]
        public virtual string Owner
        {
            get { return _owner; }
            set { _owner = value; }
        }

        /// <summary>The client settings this data object carries as JSON (none yet: empty settings); saving them writes this object.</summary>
        public ISerClientDataObject GetClientDataObject()
        {
            var settings = Data.DeserializeSerDataObject<SerClientDataObject>() ?? new SerClientDataObject(null, System.Guid.TryParse(ClientType, out var clientId) ? clientId : default);
            settings.DataObject = this;
            return settings;
        }
    }
}
