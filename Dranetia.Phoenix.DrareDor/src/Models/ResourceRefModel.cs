/*
 * Names one resource that a rule trigger refers to, by id and type string. Only id and type are
 * written to JSON, while Name is kept for display on the client. The TYPE_ constants hold the type
 * strings that code compares against, such as TYPE_TAG in RuleTriggerModel. IsResourceRefDifferent
 * compares two references field by field and treats a null other as different.
 */
using Newtonsoft.Json;
using Dranetia.Phoenix.Common.ViewModel;
using System;

namespace Dranetia.Phoenix.DrareDor.Models
{
    public class ResourceRefModel : SeObservableObject
    {
        public const String TYPE_ACCESSPOINT = "AccessPoint";
        public const String TYPE_ALARMINPUT = "AlarmInput";
        public const String TYPE_DEVICE = "Device";
        public const String TYPE_DATASOURCE = "DataSource";
        public const String TYPE_DATASTORAGE = "DataStorage";
        public const String TYPE_MONITOR = "Monitor";
        public const String TYPE_RELAYOUTPUT = "RelayOutput";
        public const String TYPE_TAG = "Tag";

        private string _id = string.Empty;
        [JsonProperty("id")]
        public string Id { get => _id; set => Set(ref _id, value); }

        private string _type = string.Empty;
        [JsonProperty("type")]
        public string Type { get => _type; set => Set(ref _type, value); }
        private string _name = string.Empty;

        [JsonIgnore]
        public string Name { get => _name; set => Set(ref _name, value); }

        public ResourceRefModel()
        {

        }

        public ResourceRefModel(string id, string type, string name)
        {
            Id = id;
            Type = type;
            Name = name;
        }

        /// <summary>
        /// Id and Type are compared case-sensitively. Name counts only when ignoreNonSerenityFields
        /// is false, so by default two references that differ only in name are equal.
        /// </summary>
        public bool IsResourceRefDifferent(ResourceRefModel other, bool ignoreNonSerenityFields = true)
        {
            if (other is null)
            {
                return true;
            }

            if (!string.Equals(Id, other.Id))
            {
                return true;
            }

            if (!string.Equals(Type, other.Type))
            {
                return true;
            }

            if (!ignoreNonSerenityFields)
            {
                if (!string.Equals(Name, other.Name))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
