/*
 * Holds a rule's id, name, enabled flag, script, time table ids, triggers and responses, and
 * decides whether two rules differ. IsRuleModelDifferent checks the simple fields first and
 * returns on the first difference. It then checks the responses, the time table ids and the
 * triggers, handing the last two to IsTimeTableIdsDifferent and IsTriggersDifferent. The trigger
 * comparison calls RuleTriggerModel.IsTriggerDifferent and, through it,
 * ResourceRefModel.IsResourceRefDifferent, passing ignoreNonSerenityFields down the chain.
 */
namespace Dranetia.Phoenix.DrareDor.Models
{
    using Newtonsoft.Json;
    using Dranetia.Phoenix.Common.ViewModel;
    using Dranetia.Phoenix.DrareDor.Models.Interface;
    using System.Collections.Generic;
    using System.Linq;

    public class RuleModel : SeObservableObject
    {
        /// <summary>
        /// Unlike the other collections this list starts null, and IsTimeTableIdsDifferent treats
        /// null as distinct from an empty list.
        /// </summary>
        private List<string> _timeTableIds;
        public RuleModel() { }

        private string _id = string.Empty;
        public string Id { get => _id; set => Set(ref _id, value); }

        private string _name = string.Empty;
        public string Name { get => _name; set => Set(ref _name, value); }

        private bool _enabled = true;
        public bool Enabled { get => _enabled; set => Set(ref _enabled, value); }

        private string _script = string.Empty;
        public string Script { get => _script; set => Set(ref _script, value); }
        public List<string> TimeTableIds { get => _timeTableIds; set => Set(ref _timeTableIds, value); }

        private readonly List<RuleTriggerModel> _triggers = new List<RuleTriggerModel>();
        public List<RuleTriggerModel> Triggers => _triggers;

        private readonly List<IRuleResponse> _responses = new List<IRuleResponse>();
        public List<IRuleResponse> Responses { get => _responses; }

        /// <summary>
        /// Compare all values except for the script.
        /// The script is used for building the model and should
        /// not indicated that the model has changed.
        /// </summary>
        public bool IsRuleModelDifferent(RuleModel other, bool ignoreIdField = false, bool ignoreNumberField = true, bool ignoreNonSerenityFields = true)
        {
            if (other is null)
            {
                return true;
            }


            // With ignoreIdField set, rules that differ only by id compare as equal.
            if (!ignoreIdField)
            {
                if (!string.Equals(Id, other.Id))
                {
                    return true;
                }
            }

            if (Enabled != other.Enabled)
            {
                return true;
            }

            if (!string.Equals(Name, other.Name))
            {
                return true;
            }

            // SequenceEqual is order-sensitive and uses each response's own Equals, so equal
            // responses in a different order count as a change.
            if (!Responses.SequenceEqual(other.Responses))
            {
                return true;
            }

            if (IsTimeTableIdsDifferent(other))
            {
                return true;
            }

            if (IsTriggersDifferent(other, ignoreNonSerenityFields))
            {
                return true;
            }

            return false;
        }

        public bool IsTimeTableIdsDifferent(RuleModel other)
        {
            if (other is null)
            {
                return true;
            }

            bool isDifferent = false;

            var thisTimeTableIds = TimeTableIds?.ToList();
            var otherTimeTableIds = other.TimeTableIds?.ToList();
            // Two null lists are equal, and a null list against any list, even an empty one, is
            // different.
            if (thisTimeTableIds != null || otherTimeTableIds != null)
            {
                isDifferent = thisTimeTableIds == null ||
                          otherTimeTableIds == null ||
                          !(thisTimeTableIds.Count == otherTimeTableIds.Count);

                if (!isDifferent)
                {
                    // Order is ignored, so ["a","b"] and ["b","a"] are equal. Containment is
                    // checked from this side only, so with duplicates ["a","a"] and ["a","b"] also
                    // compare as equal.
                    foreach (var timeTableId in thisTimeTableIds)
                    {
                        if (!otherTimeTableIds.Contains(timeTableId))
                        {
                            isDifferent = true;
                            break;
                        }
                    }
                }
            }

            return isDifferent;
        }

        public bool IsTriggersDifferent(RuleModel other, bool ignoreNonSerenityFields = true)
        {
            if (other is null)
            {
                return true;
            }

            bool isDifferent = false;

            var thisTriggers = Triggers?.ToList();
            var otherTriggers = other.Triggers?.ToList();
            if (thisTriggers != null || otherTriggers != null)
            {
                isDifferent = thisTriggers == null ||
                          otherTriggers == null ||
                          !(thisTriggers.Count == otherTriggers.Count);

                if (!isDifferent)
                {
                    // Triggers are matched by position, so the same triggers in another order
                    // count as different.
                    for (int i = 0; i < thisTriggers.Count; i++)
                    {
                        var thisTrigger = thisTriggers[i];
                        var otherTrigger = otherTriggers[i];

                        isDifferent = thisTrigger.IsTriggerDifferent(otherTrigger, ignoreNonSerenityFields);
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
