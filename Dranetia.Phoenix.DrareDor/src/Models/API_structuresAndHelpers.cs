/*
 * Holds the data models for schedule, time-table, device-assignment and device-update results, and
 * the rule model, which carries most of the logic. A rule model is built from a service rule DTO,
 * from another rule model, or as a duplicate. The DTO path starts the time-table load without
 * waiting for it, copies the scalar fields and triggers, and then turns each response into UI
 * response models, splitting custom scripts into the action definitions marked in their text.
 * GenerateScript goes the other way and concatenates each response's script text into Script. The
 * private Update routine serves the copy constructor, the public Update, Clone and Duplicate.
 */
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.DataTypes;
using Dranetia.Phoenix.DrareDor.Components.Dialogs;
using Dranetia.Phoenix.DrareDor.Models.Interface;
using Dranetia.Phoenix.DrareDor.Resources;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using Dranetia.Serenity.Enums;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace Dranetia.Phoenix.DrareDor.Models
{
    public class AddOrEditResponseModel
    {
        public AddScheduleResponseModel AddScheduleResponseModel { get; set; }

        public UpdateScheduleResponseType UpdateScheduleResponseType { get; set; }
    }

    public class AddTimeTableResponseModel
    {
        public string Name { get; set; }
        public string Id { get; set; }

        public AddTimeTableResponseType ResponseType { get; set; }
    }

    public class DrareDorDeviceAssignmentModel : DeviceAssignmentModel
    {
        /// <summary>
        /// Copies the data source ids, id and volume group id from the service assignment and wraps
        /// its embedded storage in a new DrareDorDataStorageModel; deviceAssignment is dereferenced
        /// without a null check, so it must not be null.
        /// </summary>
        public DrareDorDeviceAssignmentModel(ISerDeviceAssignment deviceAssignment)
        {
            DataSourceIds = deviceAssignment.DataSourceIds;
            Id = deviceAssignment.Id;
            VolumeGroupId = deviceAssignment.VolumeGroupId;
            EmbeddedDataStorage = new DrareDorDataStorageModel(deviceAssignment.EmbeddedDataStorage);
        }

        public DrareDorDataStorageModel EmbeddedDataStorage { get; set; }
    }

    public class DeviceUpdateResponseModel
    {
        /// <summary>
        /// Leaves DeviceId null and Result false until the caller sets them.
        /// </summary>
        public DeviceUpdateResponseModel() { }

        public DeviceUpdateResponseModel(string deviceId)
        {
            DeviceId = deviceId;
        }
        public string DeviceId { get; set; }

        public bool Result { get; set; }
        public string Message { get; set; }
    }

    public class DrareDorRuleModel : RuleModel, ICloneable
    {
        public const int MAX_RULE_NAME_LENGTH = 64;
        public static string DEFAULT_RULE_ID = string.Empty;
        private bool _hasTriggers;
        private bool _hasResponses;
        private bool _isNew;
        private bool _timeTablesLoading;
        /// <summary>
        /// Snapshots of Enabled and Name, taken when the model is loaded from a DTO or copied;
        /// editing Name or Enabled afterwards leaves these unchanged.
        /// </summary>
        private bool _originalEnabled;
        private string _originalName;
        /// <summary>
        /// Readonly: TimeTables exposes this same instance, so loading and copying clear and refill
        /// it instead of replacing it.
        /// </summary>
        private readonly List<DrareDorTimeTableModel> _timeTables = new List<DrareDorTimeTableModel>();

        public DrareDorRuleModel() { }

        /// <summary>
        /// Convenience constructor for converting back and forth between DTOs and UI objects
        /// </summary>
        public DrareDorRuleModel(ISerRule rule)
        {
            // A null DTO leaves every field at its default and starts no time-table load.
            if (rule == null) return;

            // The load starts before the other fields are set and is not awaited here, so
            // TimeTables may still be empty and TimeTablesLoading still true when the constructor
            // returns.
            LoadRuleTimeTables(rule).RunAsync();
            Id = rule.Id;
            Name = rule.Name;
            Enabled = rule.Enabled;
            // Takes the first non-empty script among the custom-script responses; other response
            // types yield null and are skipped, and Script stays null when nothing qualifies.
            Script = rule.Responses.Select(resp => (resp as SerRuleResponseCustomScript)?.Script).FirstOrDefault(s => !string.IsNullOrEmpty(s));
            TimeTableIds = rule.TimeTableIds?.ToList();
            Triggers.Clear();
            foreach (ISerRuleTrigger trigger in rule.Triggers)
            {
                Triggers.Add(new RuleTriggerModel(trigger));
            }

            HasTriggers = Triggers.Count > 0;
            OriginalName = rule.Name;
            OriginalEnabled = rule.Enabled;
            // Runs last so that Responses and HasResponses reflect the DTO; rule.Responses is read
            // without a null check here and in the Script step above.
            LoadResponses(rule.Responses);
        }

        /// <summary>
        /// Deep copy constructor
        /// </summary>
        public DrareDorRuleModel(DrareDorRuleModel rule)
        {
            // Copies with Clone semantics for responses (isDuplicating false); a null source
            // leaves the new model empty.
            Update(rule, false);
        }

        public bool HasTriggers
        {
            get => _hasTriggers;
            set => Set(ref _hasTriggers, value);
        }

        public bool HasResponses
        {
            get => _hasResponses;
            set => Set(ref _hasResponses, value);
        }

        public bool IsNew
        {
            get => _isNew;
            set => Set(ref _isNew, value);
        }

        public string OriginalName
        {
            get => _originalName;
            set => Set(ref _originalName, value);
        }
        public bool OriginalEnabled
        {
            get => _originalEnabled;
            set => Set(ref _originalEnabled, value);
        }

        public bool TimeTablesLoading
        {
            get => _timeTablesLoading;
            set => Set(ref _timeTablesLoading, value);
        }

        public List<DrareDorTimeTableModel> TimeTables
        {
            get => _timeTables;
        }

        /// <summary>
        /// Rebuilds Responses in list order. Custom scripts expand into one or more script
        /// responses, generate-event responses become event models numbered by their position among
        /// events only, and any other response type is dropped. For example, [script, event, event]
        /// gives the script's responses followed by two events with DisplayNumber 0 and 1.
        /// </summary>
        public void LoadResponses(List<SerResourceBase> responses)
        {
            Responses.Clear();
            int generateEventDisplayNum = 0;
            responses.ForEach(response =>
            {
                if (response is SerRuleResponseCustomScript customScript)
                {
                    LoadActionDefsFromCustomScript(customScript);
                }
                else if (response is SerRuleResponseGenerateEvent generateEvent)
                {
                    Responses.Add(new RuleResponseGenerateEventModel { SituationType=generateEvent.SituationType, DisplayNumber=generateEventDisplayNum++ });
                }
            });

            HasResponses = Responses.Count > 0;
        }

        /// <summary>
        /// Scans the script line by line for action-definition blocks: a line with the ACTION_DEF
        /// marker carries one definition's JSON, and the lines after it up to a line starting with
        /// the END_ACTION_DEF marker become that definition's ScriptData.
        /// </summary>
        private void LoadActionDefsFromCustomScript(SerRuleResponseCustomScript customScript)
        {
            bool foundActions = false;

            using (System.IO.StringReader reader = new System.IO.StringReader(customScript.Script))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    // Case-insensitive and not anchored, so the marker may follow other text; the
                    // group runs from the first opening brace to the end of the line, so a line
                    // ending in ACTION_DEF={"DisplayName":"A"} yields {"DisplayName":"A"}.
                    System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match(line, @"// ACTION_DEF=(\{.*?\}*$)", System.Text.RegularExpressions.RegexOptions.IgnoreCase);

                    if (match.Success)
                    {
                        try
                        {
                            System.Text.StringBuilder scriptBuilder = new System.Text.StringBuilder();
                            string jsonResult = match.Groups[1].Value;
                            // With type names ignored, the JSON is always read as a plain
                            // RuleResponseCustomScriptModel.
                            Newtonsoft.Json.JsonSerializerSettings settings = new Newtonsoft.Json.JsonSerializerSettings
                            {
                                TypeNameHandling = Newtonsoft.Json.TypeNameHandling.None
                            };
                            RuleResponseCustomScriptModel actionDef = Newtonsoft.Json.JsonConvert.DeserializeObject<RuleResponseCustomScriptModel>(jsonResult, settings);

                            // Shares the reader with the outer loop, so the block's body lines are
                            // consumed here and the outer scan resumes after the end marker;
                            // ScriptData is replaced only when that marker is reached, otherwise
                            // it keeps whatever the JSON held.
                            while ((line = reader.ReadLine()) != null)
                            {
                                if (line.StartsWith("// END_ACTION_DEF")) // cannot guarantee closing bracket
                                {
                                    actionDef.ScriptData = scriptBuilder.ToString();
                                    break;
                                }
                                scriptBuilder.AppendLine(line);
                            }

                            int displayNum = 0;
                            while (Responses.Any(resp => (resp as RuleResponseCustomScriptModel)?.DisplayName == actionDef.DisplayName)) // not unique
                            {
                                actionDef.DisplayNumber = displayNum++;
                            }

                            Responses.Add(new RuleResponseCustomScriptModel(actionDef));
                            foundActions = true;
                   
                        }
                        catch (Exception e)
                        {
                            // if there was a format issue, stop reading the action defs
                            Log.DebugException(e);
                            // Any failure, including unparsable JSON, ends the scan: responses
                            // already added stay, and because the method returns, the whole-script
                            // fallback below is skipped.
                            return;
                        }
                    }
                }

                // When a script has no action definitions, the whole script becomes a single
                // custom-script response. This uses this response's own script.
                if (!foundActions)
                {
                    RuleResponseCustomScriptModel ruleResponseScriptModel = new RuleResponseCustomScriptModel
                    {
                        ScriptData = customScript.Script,
                        ResponseType = Tabs.Rules.Responses.RuleResponseType.CustomScript
                    };
                    Responses.Add(new RuleResponseCustomScriptModel(ruleResponseScriptModel));
                }
            }
        }

        public enum DeleteRuleResultType
        {
            SUCCESS,
            FAILURE_UNAUTHORIZED,
            FAILURE_SERENITY_RULE_NULL,
            FAILURE_SERENITY_CALL_FAILED
        }

        /// <summary>
        /// Sets TimeTablesLoading for the duration and clears TimeTables before awaiting, so
        /// readers see an empty list while the request runs. Converted models are gathered locally
        /// and added in one AddRange, so a conversion failure leaves TimeTables empty. Errors are
        /// logged, not rethrown, and the flag is reset on every path.
        /// </summary>
        public async Task LoadRuleTimeTables(ISerRule serRule)
        {
            TimeTablesLoading = true;

            try
            {
                TimeTables.Clear();

                if (serRule == null)
                {
                    TimeTablesLoading = false;
                    return;
                }

                List<DrareDorTimeTableModel> ruleTimeTableModels = new List<DrareDorTimeTableModel>();
                List<ISerTimeTable> serTimeTables = await serRule.GetTimeTablesAsync();
                // A null or empty result leaves TimeTables empty without an error.
                if (serTimeTables?.Count > 0)
                {
                    foreach (ISerTimeTable serTimeTable in serTimeTables)
                    {
                        ruleTimeTableModels.Add(new DrareDorTimeTableModel(serTimeTable));
                    }

                    TimeTables.AddRange(ruleTimeTableModels);
                }
            }
            catch (Exception ex)
            {
                Log.Error("Reason:Failed to get time tables for rule from the Vx System", ex);
            }

            TimeTablesLoading = false;
        }

        /// <summary>
        /// Generate the js rule
        /// </summary>
        public void GenerateScript()
        {
            // Pieces are appended back to back with no separator added between them; a non-script
            // response contributes only a comment naming its runtime type.
            System.Text.StringBuilder scriptBuilder = new System.Text.StringBuilder();
            foreach (IRuleResponse resp in Responses)
            {
                RuleResponseCustomScriptModel customScriptModel = resp as RuleResponseCustomScriptModel;
                if (customScriptModel != null)
                {
                    scriptBuilder.Append(customScriptModel.GenerateScriptText());
                }
                else // otherwise provide a hint
                {
                    scriptBuilder.Append("// Non-script response here of type " + resp.GetType().Name);
                }
            }
            Script = scriptBuilder.ToString();
        }

        /// <summary>
        /// Falls back from Name to Id to an empty string; a whitespace-only Name counts as missing.
        /// </summary>
        public override string ToString()
        {
            string result = string.Empty;
            if (!string.IsNullOrWhiteSpace(Name))
            {
                result = Name;
            }
            else if (!string.IsNullOrWhiteSpace(Id))
            {
                result = Id;
            }

            return result;
        }

        /// <summary>
        /// Hides the base Update for callers that hold this type and always copies with Clone
        /// semantics; Duplicate is the only caller here that passes true.
        /// </summary>
        public new void Update(DrareDorRuleModel rule)
        {
            Update(rule, false);
        }

        /// <summary>
        /// Triggers and time tables are rebuilt as new model instances, and responses are copied
        /// one by one through Clone, or through Duplicate when isDuplicating is true. Id is copied
        /// in both cases. OriginalName and OriginalEnabled are reset to the source's current Name
        /// and Enabled, not to its originals.
        /// </summary>
        private void Update(DrareDorRuleModel rule, bool isDuplicating)
        {
            if (rule == null) return;

            Id = rule.Id;
            Name = rule.Name;
            Enabled = rule.Enabled;
            Script = rule.Script;
            TimeTableIds = rule.TimeTableIds?.ToList();

            Triggers.Clear();

            foreach (RuleTriggerModel trigger in rule.Triggers)
            {
                Triggers.Add(new RuleTriggerModel(trigger));
            }

            HasTriggers = Triggers.Count > 0;

            Responses.Clear();
            foreach (IRuleResponse response in rule.Responses)
            {
                IRuleResponse r = isDuplicating ? response.Duplicate() : response.Clone();

                Responses.Add(r);
            }
            HasResponses = Responses.Count > 0;

            TimeTables.Clear();
            // The loading flag is copied as is; a load still running on the source fills only the
            // source's own list, not this copy.
            TimeTablesLoading = rule.TimeTablesLoading;
            foreach (DrareDorTimeTableModel timeTableModel in rule.TimeTables)
            {
                TimeTables.Add(new DrareDorTimeTableModel(timeTableModel));
            }

            OriginalName = rule.Name;
            OriginalEnabled = rule.Enabled;
        }

        /// <summary>
        /// True only when there is at least one trigger and every trigger's OppositeSituationType
        /// has a value; an empty trigger list gives false instead of the true that All would
        /// return.
        /// </summary>
        public bool IsNextOppositeEventEnabled()
        {
            if (!Triggers.Any())
            {
                return false;
            }

            return Triggers.All(t => t.OppositeSituationType.HasValue());
        }

        public object Clone()
        {
            return new DrareDorRuleModel(this);
        }
        /// <summary>
        /// Copies this model into a fresh one with isDuplicating true, so responses go through
        /// their Duplicate method while Id and the other fields are copied unchanged.
        /// </summary>
        public DrareDorRuleModel Duplicate()
        {
            DrareDorRuleModel rule = new DrareDorRuleModel();
            rule.Update(this, true);
            return rule;
        }
    }
}
