/*
 * Describes what fires a rule: a situation type, how its source is chosen and the resources it
 * refers to. The JSON attributes put situation type, source type, source device id and resource
 * refs in the serialized form, and leave out the situation name and the opposite situation type.
 * The server constructor rebuilds a trigger from an ISerRuleTrigger and works out SourceType from
 * its refs, while the copy constructor deep-copies another model. IsTriggerDifferent compares two
 * triggers for RuleModel.IsTriggersDifferent.
 */
using Newtonsoft.Json;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Tabs.Rules.Triggers;
using Dranetia.Serenity.Interfaces;
using System.Collections.ObjectModel;
using System.Linq;

namespace Dranetia.Phoenix.DrareDor.Models
{
    public class RuleTriggerModel : SeObservableObject
    {

        private string _situationType = string.Empty;
        [JsonProperty("situation_type")]
        public string SituationType { get => _situationType; set => Set(ref _situationType, value); }

        /// <summary>
        /// Source types computed by client code. This does not directly
        /// align with json fields.
        /// </summary>
        private EventSourceType _sourceType;
        [JsonProperty("source_type")]
        public EventSourceType SourceType { get => _sourceType; set => Set(ref _sourceType, value); }

        /// <summary>
        /// Name of the rule, could be device (model) name, tag name, or OPC name
        /// </summary>
        private string _situationName = string.Empty;
        [JsonIgnore]
        public string SituationName { get => _situationName; set => Set(ref _situationName, value); }

        private string _oppositeSituationType = string.Empty;

        [JsonIgnore]
        public string OppositeSituationType { get => _oppositeSituationType; set => Set(ref _oppositeSituationType, value); }

        /// <summary>
        /// Required to preserve device identifier when situation is a device sensor
        /// </summary>
        private string _sourceDeviceId = string.Empty;
        [JsonProperty("source_device_id")]
        public string SourceDeviceId { get => _sourceDeviceId; set => Set(ref _sourceDeviceId, value); }

        [JsonProperty("resource_refs")]
        public ObservableCollection<ResourceRefModel> ResourceRefs { get; private set; } = new ObservableCollection<ResourceRefModel>();

        public RuleTriggerModel()
        {
        }

        /// <summary>
        /// Each resource ref is rebuilt as a new ResourceRefModel, name included, so the copy's
        /// list can change without touching the original.
        /// </summary>
        public RuleTriggerModel(RuleTriggerModel ruleTrigger)
        {
            SituationType = ruleTrigger.SituationType;
            OppositeSituationType = ruleTrigger.OppositeSituationType;
            SituationName = ruleTrigger.SituationName;
            SourceType = ruleTrigger.SourceType;
            SourceDeviceId = ruleTrigger.SourceDeviceId;
            foreach (var resource in ruleTrigger.ResourceRefs)
            {
                ResourceRefs.Add(new ResourceRefModel(resource.Id, resource.Type, resource.Name));
            }
        }

        public RuleTriggerModel(ISerRuleTrigger serRuleTrigger)
        {
            // Situation name, source device id and resource ref names are not set here and stay
            // empty.
            SituationType = serRuleTrigger.SituationType;
            OppositeSituationType = string.Empty;

            foreach (var resourceRef in serRuleTrigger.ResourceRefs)
            {
                ResourceRefs.Add(new ResourceRefModel(resourceRef.Id,
                                                             resourceRef.Type,
                                                             string.Empty));
            }

            // Only the first ref decides the source type, and the match is case-sensitive. No refs
            // gives AnySource, a first ref of type "Tag" gives AnyTagged, and any other type,
            // "tag" included, gives SelectedSource.
            if (ResourceRefs.Count == 0)
            {
                SourceType = EventSourceType.AnySource;
            }
            else
            {
                if (ResourceRefs[0].Type.Equals(ResourceRefModel.TYPE_TAG))
                {
                    SourceType = EventSourceType.AnyTagged;
                }
                else
                {
                    SourceType = EventSourceType.SelectedSource;
                }
            }
        }

        public bool IsTriggerDifferent(RuleTriggerModel other, bool ignoreNonSerenityFields = true)
        {

            if (other is null)
            {
                return true;
            }

            // SituationType is always compared, while SourceType and SituationName are compared
            // only when ignoreNonSerenityFields is false. SourceDeviceId and OppositeSituationType
            // are never compared.
            if (!string.Equals(SituationType, other.SituationType))
            {
                return true;
            }

            if (!ignoreNonSerenityFields)
            {
                if (SourceType != other.SourceType)
                {
                    return true;
                }

                if (!string.Equals(SituationName, other.SituationName))
                {
                    return true;
                }
            }
            

            bool isDifferent = false;

            var thisResourceRefs = ResourceRefs?.ToList();
            var otherResourceRefs = other.ResourceRefs?.ToList();
            if (thisResourceRefs != null || otherResourceRefs != null)
            {
                isDifferent = thisResourceRefs == null ||
                          otherResourceRefs == null ||
                          !(thisResourceRefs.Count == otherResourceRefs.Count);

                if (!isDifferent)
                {
                    // Refs are matched by position, and ignoreNonSerenityFields is passed on, so
                    // their names are compared only when it is false.
                    for (int i = 0; i < thisResourceRefs.Count; i++)
                    {
                        var thisResourcedRef = thisResourceRefs[i];
                        var otherResourcedRef = otherResourceRefs[i];
                        isDifferent = thisResourcedRef.IsResourceRefDifferent(otherResourcedRef, ignoreNonSerenityFields);
                        if (isDifferent)
                        {
                            break;
                        }
                    }
                }
            }

            return isDifferent;
        }
    }
}
