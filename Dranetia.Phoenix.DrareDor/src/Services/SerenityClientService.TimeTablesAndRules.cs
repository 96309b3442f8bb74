/*
 * Reads and changes users, schedules, timetables, rules and situations on the selected site's
 * server system, mapping between the app's models and the server's objects. Each operation gets
 * the server system through GetSerSystem with the shared SerSystemCancellationTokenSource, loads a
 * fresh server object, copies model fields onto it and then calls SaveAsync, DeleteAsync or a
 * create method. Most methods catch exceptions, log them and return false, null or a FAILED value
 * instead of throwing. Deleting a timetable also removes schedule triggers that use it. Editing or
 * deleting a rule removes situations that are no longer referenced, without waiting for that to
 * finish, and AddRule creates a bare rule and then relies on EditRule to fill in its content.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Documents;
using System.Windows.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Serialization;
using Dranetia.Phoenix.Common.Services;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.DataTypes;
using Dranetia.Phoenix.DrareDor.Extensions;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Tabs.User;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Resources;
using Dranetia.Serenity.Utils;
using File = System.IO.File;

namespace Dranetia.Phoenix.DrareDor.Services
{
    public abstract partial class SerenityClientService : ISerenityClientService, IClientService
    {
        #region Users

        /// <summary>
        /// Streams users page by page: each server user becomes a DrareDorUserModel and is handed
        /// to PageCallbackHelper, which delivers batches of DISPLAY_PAGE_SIZE to pageCallback
        /// through the dispatcher at Background priority. Done() is called on both the success path
        /// and the error path, so users added before a failure still reach it.
        /// </summary>
        public async Task<IList<DrareDorUserModel>> GetUsersAsync(Action<IList<DrareDorUserModel>> pageCallback,
            CancellationToken userLoadingCancellationRequest = new CancellationToken())
        {
            // The token source is read once and used both to get the system and in the per-user
            // cancellation check below.
            var cts = SerSystemCancellationTokenSource;
            using (var pageCallbackHelper = new PageCallbackHelper<DrareDorUserModel>(_dispatcher, pageCallback, DISPLAY_PAGE_SIZE, DispatcherPriority.Background, true))
            {
                try
                {
                    var serSystem = GetSerSystem(cts);
                    await serSystem.GetUsersWithUserAccountandRolesEmbeddedAsync(pageData =>
                    {
                        foreach (var serUser in pageData.Data)
                        {
                            var rawUser = new DrareDorUserModel(serUser);
                            // Either token stops the loop here; the user built on this pass is not
                            // added, and the page callback returns false to the paging call
                            // instead of true.
                            if (cts.IsCancellationRequested || userLoadingCancellationRequest.IsCancellationRequested)
                                return false;
                            pageCallbackHelper.Add(rawUser);
                        }

                        return true;
                    });
                }
                catch (Exception ex)
                {
                    // The exception is only logged; execution continues to Done() below.
                    Log.Error($"Reason:Failed to get users from the VX site with Ip address {_siteManager.SelectedSite.Address}", ex);
                }
                return pageCallbackHelper.Done();
            }
        }

        /// <summary>
        /// The server's schedule with this id, or null when the system has none such.
        /// </summary>
        private async Task<ISerSchedule> GetScheduleByIdAsync(string scheduleId)
        {
            // No exception handling here or in the two trigger methods that call this, so a failed
            // fetch reaches their callers as an exception.
            var serSchedules = await GetSerSystem(SerSystemCancellationTokenSource).GetSchedulesAsync();
            // Gives null when the collection, its schedule list or a matching id is missing.
            return serSchedules?.Schedules?.FirstOrDefault(s => s.Id == scheduleId);
        }

        /// <summary>
        /// Adds a trigger by loading the current server schedule, creating a trigger from it,
        /// copying the model onto it with UpdateModel and saving the whole schedule. Returns false
        /// without saving on null input or an unknown schedule id; otherwise returns what SaveAsync
        /// reports.
        /// </summary>
        public async Task<bool> AddScheduleTrigger(DrareDorScheduleModel schedule, DrareDorScheduleTriggerModel trigger)
        {
            if (schedule == null || trigger == null)
            {
                Log.Error($"Reason:provided parameter is null");
                return false;
            }

            var serSchedule = await GetScheduleByIdAsync(schedule.Id);
            if (serSchedule == null)
            {
                Log.Error($"Reason:failed to get schedule from the api Id = {schedule.Id}");
                return false;
            }

            var newSerTrigger = serSchedule.GetNewSerScheduleTrigger();
            trigger.UpdateModel(newSerTrigger);

            //PushEvent
            List<SerScheduledEvent> pushEventList = null;

            // False for triggers that are not push-event models, and for a null or empty event
            // list, so in those cases the trigger keeps whatever events UpdateModel gave it.
            if ((trigger as DrareDorScheduleTriggerPushEventModel)?.Events?.Count > 0)
            {
                // The server trigger's event list is replaced, not merged: it is cleared and then
                // filled with copies of the model's events (expiration, metadata, name).
                pushEventList = new List<SerScheduledEvent>();
                foreach (var evenInfo in (trigger as DrareDorScheduleTriggerPushEventModel).Events)
                {
                    pushEventList.Add(new SerScheduledEvent()
                    {
                        ExpirationSeconds = evenInfo.ExpirationSeconds,
                        Metadata = evenInfo.Metadata,
                        Name = evenInfo.Name
                    });
                };
                (newSerTrigger as SerScheduleTriggerPushEvent).Events.Clear();
                (newSerTrigger as SerScheduleTriggerPushEvent).Events.AddRange(pushEventList);

            }

            // The trigger is added only to the loaded object; it reaches the server through the
            // SaveAsync call that follows.
            serSchedule.Triggers.Add(newSerTrigger);

            return await serSchedule.SaveAsync();
        }

        /// <summary>
        /// Works like AddScheduleTrigger, but changes the server trigger whose Id matches the
        /// model's in place instead of creating one.
        /// </summary>
        public async Task<bool> UpdateScheduleTrigger(DrareDorScheduleModel schedule, DrareDorScheduleTriggerModel trigger)
        {
            if (schedule == null || trigger == null)
            {
                Log.Error($"Reason:provided parameter is null");
                return false;
            }

            var serSchedule = await GetScheduleByIdAsync(schedule.Id);
            if (serSchedule == null)
            {
                Log.Error($"Reason:failed to get schedule from the api Id = {schedule.Id}");
                return false;
            }

            // An id that is not on the server schedule ends the call with false before anything is
            // saved.
            var existingTrigger = serSchedule.Triggers.FirstOrDefault(t => t.Id == trigger.Id);
            if (existingTrigger == null)
            {
                Log.Error($"Reason:failed to get scheduletriggger from the api Id = {trigger.Id}");
                return false;
            }

            trigger.UpdateModel(existingTrigger);

            //PushEvent
            List<SerScheduledEvent> pushEventList = null;

            if ((trigger as DrareDorScheduleTriggerPushEventModel)?.Events?.Count > 0)
            {
                pushEventList = new List<SerScheduledEvent>();
                foreach (var evenInfo in (trigger as DrareDorScheduleTriggerPushEventModel).Events)
                {
                    pushEventList.Add(new SerScheduledEvent()
                    {
                        ExpirationSeconds = evenInfo.ExpirationSeconds,
                        Metadata = evenInfo.Metadata,
                        Name = evenInfo.Name
                    });
                };


                (existingTrigger as SerScheduleTriggerPushEvent).Events.Clear();
                (existingTrigger as SerScheduleTriggerPushEvent).Events.AddRange(pushEventList);

            }

            return await serSchedule.SaveAsync();
        }

        /// <summary>
        /// Null when GetTimeTableByIdAsync finds no timetable.
        /// </summary>
        public async Task<DrareDorTimeTableModel> GetTimeTableAsync(string timeTableId)
        {
            DrareDorTimeTableModel timeTableModel = null;
            var serTimeTable = await GetTimeTableByIdAsync(timeTableId);
            if (serTimeTable != null)
            {
                timeTableModel = new DrareDorTimeTableModel(serTimeTable);
            }
            return timeTableModel;
        }

        /// <summary>
        /// Returns an empty list when the system reports no timetables, but null when the fetch
        /// throws, so callers can tell "none" from "failed".
        /// </summary>
        public async Task<IList<DrareDorTimeTableModel>> GetTimeTablesAsync()
        {
            var cts = SerSystemCancellationTokenSource;
            IList<DrareDorTimeTableModel> timeTableList = new List<DrareDorTimeTableModel>();
            try
            {
                var serTimeTables = await GetSerSystem(cts).GetTimeTablesAsync();
                serTimeTables?.TimeTables?.ForEach(timeTable => timeTableList.Add(new DrareDorTimeTableModel(timeTable)));
            }
            catch (Exception ex)
            {
                Log.Error($"Failed to get timetables from the Vx System", ex);
                timeTableList = null;
            }
            return timeTableList;
        }

        /// <summary>
        /// Converts to UTC first, so a local time is shifted by the machine's offset before
        /// formatting; a null date stays null and is written to the server as an absent date.
        /// </summary>
        private String ConvertToSerTimeTableDateString(DateTime? dateTime)
        {
            if (dateTime == null)
            {
                return null;
            }

            return dateTime?.ToUniversalTime().ToSerenityUTCString();
        }

        /// <summary>
        /// Creating needs both a reachable timetable collection and its add permission; without
        /// either the result is FAILED and nothing is sent.
        /// </summary>
        public async Task<AddTimeTableResponseType> AddTimeTable(DrareDorTimeTableModel newTimeTable)
        {
            var cts = SerSystemCancellationTokenSource;
            try
            {
                var serSystem = GetSerSystem(cts);

                var serTimeTables = await serSystem.GetTimeTablesLinksAsync();
                if (serTimeTables == null || !serTimeTables.HasAddTimeTablePermission)
                {
                    return AddTimeTableResponseType.FAILED;
                }

                // The name, dates and ranges are copied onto a new server object, and the server's
                // id is written back into the model only after creation succeeds.
                var newSerTimeTable = serTimeTables.GetSerNewTimeTable();
                newSerTimeTable.Name = newTimeTable.Name;
                newSerTimeTable.StartDate = ConvertToSerTimeTableDateString(newTimeTable.StartDate);
                newSerTimeTable.EndDate = ConvertToSerTimeTableDateString(newTimeTable.EndDate);
                // Cleared first so that the server object holds only the ranges produced from the
                // model below.
                newSerTimeTable.WeeklyTimeRanges.Clear();
                // Ranges go through TimeTableMapperExtensions.MergedTimeTable before mapping; each
                // result supplies Day, From and To for one server time range.
                var mergedTimeRanges = TimeTableMapperExtensions.MergedTimeTable(newTimeTable.WeeklyTimeRanges);
                foreach (var timeRange in mergedTimeRanges)
                {
                    newSerTimeTable.WeeklyTimeRanges.Add(newSerTimeTable.GetNewSerTimeRange(timeRange.Day, timeRange.From, timeRange.To));
                }

                var newTimeTableId = await serTimeTables.CreateNewTimeTable(newSerTimeTable);
                // A null or empty id from CreateNewTimeTable counts as failure and falls through
                // to FAILED.
                if (!String.IsNullOrEmpty(newTimeTableId))
                {
                    newTimeTable.Id = newTimeTableId;
                    return AddTimeTableResponseType.ADDED;
                }
            }
            catch (Exception ex)
            {
                Log.Error($"Failed to add timetable with Name " + newTimeTable.Name + " to the Vx System",ex);
            }

            return AddTimeTableResponseType.FAILED;
        }

        /// <summary>
        /// Overwrites name, dates and all weekly ranges of the existing server timetable with the
        /// model's values, using the same date conversion and range merge as AddTimeTable. Returns
        /// false when the id is unknown or an exception occurs.
        /// </summary>
        public async Task<bool> EditTimeTable(TimeTableModel timeTable)
        {
            try
            {
                var serTimeTable = await GetTimeTableByIdAsync(timeTable.Id);
                if (serTimeTable != null)
                {
                    serTimeTable.Name = timeTable.Name;
                    serTimeTable.StartDate = ConvertToSerTimeTableDateString(timeTable.StartDate);
                    serTimeTable.EndDate = ConvertToSerTimeTableDateString(timeTable.EndDate);
                    serTimeTable.WeeklyTimeRanges.Clear();
                    var mergedTimeRanges = TimeTableMapperExtensions.MergedTimeTable(timeTable.WeeklyTimeRanges);
                    foreach (var timeRange in mergedTimeRanges)
                    {
                        serTimeTable.WeeklyTimeRanges.Add(serTimeTable.GetNewSerTimeRange(timeRange.Day, timeRange.From, timeRange.To));
                    }

                    return await serTimeTable.SaveAsync();
                }
                else
                {
                    Log.Error($"Reason:TimeTable with Id {timeTable.Id} doesn't exist in the Vx System");
                }
            }
            catch (Exception ex)
            {
                Log.Error($"Reason:Failed to get timetable with Id {timeTable.Id} from the Vx System ", ex);
            }
            return false;
        }

        /// <summary>
        /// NOT_FOUND is returned only when the lookup gives null; a server refusal or an exception
        /// gives FAILED. After a successful delete, schedule triggers that reference the timetable
        /// are removed. The cleanup's result is not checked, so DELETED is returned whatever it
        /// reports.
        /// </summary>
        public async Task<DeleteTimeTableResponseType> DeleteTimeTable(string timeTableId)
        {
            try
            {
                var serTimeTable = await GetTimeTableByIdAsync(timeTableId);
                if (serTimeTable != null)
                {
                    bool deleted = await serTimeTable.DeleteAsync();
                    if (deleted)
                    {
                        await DeleteTimeTableCleanup(timeTableId);
                        return DeleteTimeTableResponseType.DELETED;
                    }
                }
                else
                {
                    Log.Error($"Reason:The timetable with Id {timeTableId} not found in Vx System");
                    return DeleteTimeTableResponseType.NOT_FOUND;
                }
            }
            catch (Exception ex)
            {
                Log.Error($"Reason:Failed to delete timetable with Id {timeTableId} from the Vx System with Ip address " + _siteManager.SelectedSite.Address, ex);
            }

            return DeleteTimeTableResponseType.FAILED;
        }

        /// <summary>
        /// Null when the driver fetch throws; the exception is only logged.
        /// </summary>
        public async Task<ISerDrivers> GetDriversAsync()
        {
            try
            {
                return await GetSerSystem(SerSystemCancellationTokenSource).GetSerDrivers();
            }
            catch (Exception ex)
            {
                Log.Error("Failed to get drivers from the VX System", ex);
            }
            return null;
        }

        /// <summary>
        /// Counts schedules with at least one trigger that references the timetable; a schedule
        /// counts once however many of its triggers match. The schedule whose Id equals
        /// selectedSchedule's is skipped. Example: three schedules each use the timetable and one
        /// of them is passed as selectedSchedule, giving 2.
        /// </summary>
        public async Task<int> NumberOfAssociatedRecordingGroups(DrareDorTimeTableModel timeTable, DrareDorScheduleModel selectedSchedule = null)
        {
            int recordingGroupAssociations = 0;
            var schedules = await GetSchedulesAsync();
            foreach (var schedule in schedules)
            {
                if ((selectedSchedule == null || (!(selectedSchedule.Id == schedule.Id))) && (schedule.Triggers.OfType<DrareDorScheduleTriggerModel>().Any(trigger => string.Equals(trigger.TimeTableId, timeTable.Id))))
                {
                    recordingGroupAssociations++;
                }
            }
            return recordingGroupAssociations;
        }

        /// <summary>
        /// Counts rules whose TimeTableIds contain the timetable's id; rules with a null list do
        /// not count, and each rule counts at most once.
        /// </summary>
        public async Task<int> NumberOfAssociatedRules(DrareDorTimeTableModel timeTable)
        {
            int rulesAssociations = 0;
            var rules = await GetRulesAsync();
            foreach (var rule in rules)
            {
                if (rule.TimeTableIds?.Any(id => string.Equals(id, timeTable.Id)) == true)
                {
                    rulesAssociations++;
                }
            }
            return rulesAssociations;
        }

        /// <summary>
        /// Asks every schedule to delete its triggers for this timetable and returns true only when
        /// all of them succeed without throwing.
        /// </summary>
        public async Task<bool> DeleteTimeTableCleanup(string timeTableId)
        {
            bool result = true;
            var schedules = await GetSchedulesAsync();
            foreach (var schedule in schedules)
            {
                try
                {
                    // Every schedule has DeleteTriggers called, even after one fails. The method
                    // then returns false, and the exceptions are still logged.
                    result = await schedule.DeleteTriggers(timeTableId) && result;
                }
                catch (Exception ex)
                {
                    Log.Error($"Failed to delete triggers for timetable with Id {timeTableId} from the Vx System with Ip address " + _siteManager.SelectedSite.Address, ex);
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// On an exception the list built so far is returned, possibly empty or partly filled with
        /// details, instead of null.
        /// </summary>
        public async Task<IList<DrareDorRuleModel>> GetRulesAsync(bool getTriggerDetails = false)
        {
            var cts = SerSystemCancellationTokenSource;
            IList<DrareDorRuleModel> ruleList = new List<DrareDorRuleModel>();
            try
            {
                var serRules = await GetSerSystem(cts).GetRulesAsync();
                serRules?.Rules?.ForEach(rule => ruleList.Add(new DrareDorRuleModel(rule)));

                if (getTriggerDetails)
                {
                    // The details of each rule are loaded one after another before the list is
                    // returned.
                    foreach (var ruleModel in ruleList)
                    {
                        await GetAllRuleDetails(ruleModel);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error($"Failed to get rules from the Vx System", ex);
            }

            return ruleList;
        }

        /// <summary>
        /// Null when the rule is not found or its fetch failed, since GetRuleByIdAsync logs errors
        /// and returns null.
        /// </summary>
        public async Task<DrareDorRuleModel> GetRuleAsync(string ruleId, bool getTriggerDetails = false)
        {
            DrareDorRuleModel ruleModel = null;
            var serRule = await GetRuleByIdAsync(ruleId);
            if (serRule != null)
            {
                ruleModel = new DrareDorRuleModel(serRule);
                if (getTriggerDetails)
                {
                    await GetAllRuleDetails(ruleModel);
                }
            }
            return ruleModel;
        }

        /// <summary>
        /// Exceptions from the fetch are logged and turned into null, so callers see a failure the
        /// same way as a missing rule.
        /// </summary>
        public async Task<ISerRule> GetRuleByIdAsync(string ruleId)
        {
            var cts = SerSystemCancellationTokenSource;
            try
            {
                return await GetSerSystem(cts).GetRuleByIdAsync(ruleId);
            }
            catch (Exception ex)
            {
                Log.Error($"Reason:Failed to get rule with Id {ruleId} from the Vx System", ex);
            }
            return null;
        }

        /// <summary>
        /// Creation takes two steps: the server rule is created with only name and enabled state,
        /// then EditRule, given the id the server returned, writes its responses, triggers and
        /// timetable ids. EditRule's result is not checked, so ADDED is returned once the id
        /// exists.
        /// </summary>
        public async Task<AddRuleResponseType> AddRule(DrareDorRuleModel newRule, bool getTriggerDetails = false)
        {
            var cts = SerSystemCancellationTokenSource;
            try
            {
                if (newRule == null)
                {
                    return AddRuleResponseType.FAILED;
                }
                var serSystem = GetSerSystem(cts);
                var serRules = await serSystem.GetRulesLinksAsync();
                if (serRules != null && serRules.HasAddRulePermission)
                {
                    var newSerRule = serRules.GetSerNewRule();
                    newSerRule.Name = newRule.Name;
                    newSerRule.Enabled = newRule.Enabled;

                    var newRuleId = await serRules.CreateNewRule(newSerRule);
                    if (!String.IsNullOrEmpty(newRuleId))
                    {
                        newRule.Id = newRuleId;
                        // The model's Id must be set before this call, because EditRule loads the
                        // server rule by that id.
                        await EditRule(newRule, newRule.Name);

                        if (getTriggerDetails)
                        {
                            await GetAllRuleDetails(newRule);
                        }

                        return AddRuleResponseType.ADDED;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error($"Failed to add rule with Name " + newRule.Name + " to the Vx System", ex);
            }

            return AddRuleResponseType.FAILED;
        }

        /// <summary>
        /// Deletes the situation of the given type if the lookup finds one; otherwise does nothing.
        /// </summary>
        private async Task DeleteSituationIfExists(string situationType)
        {
            var serSituation = await GetSituationByTypeAsync(situationType);
            if (serSituation != null)
            {
                await serSituation.DeleteAsync();
            }
        }

        /// <summary>
        /// Rebuilds the server rule's responses and triggers from the model, then saves. Any
        /// exception, including the null situation and unsupported response cases below, ends in
        /// false without saving. Situations used by the old responses but not by the new ones are
        /// deleted after a successful save.
        /// </summary>
        public async Task<bool> EditRule(RuleModel rule, string currentRuleName)
        {
            try
            {
                var cts = SerSystemCancellationTokenSource;
                var serRule = await GetRuleByIdAsync(rule.Id);
                if (serRule != null)
                {
                    // Records the situation types the rule uses now. Each type reused below is
                    // removed from this list, and what is left is deleted after saving. Example:
                    // old types A and B, new responses B and C, so only A is deleted.
                    var currentSituations = serRule.Responses.OfType<SerRuleResponseGenerateEvent>().Select(r => r.SituationType).ToList();

                    // All responses are replaced; none of the server's previous response objects
                    // are kept.
                    serRule.Responses.Clear();
                    foreach (var response in rule.Responses)
                    {
                        var scriptResponse = response as RuleResponseCustomScriptModel;
                        if (scriptResponse != null)
                        {
                            serRule.Responses.Add(new SerRuleResponseCustomScript
                            {
                                Script = scriptResponse.GenerateScriptText()
                            });
                        }
                        else
                        {
                            var generateEvent = response as RuleResponseGenerateEventModel;
                            if (generateEvent != null)
                            {
                                if (generateEvent.SituationModel == null)
                                {
                                    throw new ArgumentNullException(nameof(generateEvent.SituationModel));
                                }

                                try
                                {
                                    // A situation of the rule situation type takes the rule's
                                    // name, so renaming the rule renames it too.
                                    if (generateEvent.SituationModel.Type == SituationType.RuleSituationType)
                                    {
                                        generateEvent.SituationModel.Name = rule.Name;
                                    }

                                    // A situation that needs acknowledgement is always logged;
                                    // this line never turns Log off.
                                    generateEvent.SituationModel.Log |= generateEvent.SituationModel.AckNeeded;
                                    // Removed before the save attempt, so if AddOrUpdateSituation
                                    // fails the situation is skipped but still kept, not deleted.
                                    currentSituations.Remove(generateEvent.SituationType);
                                    await AddOrUpdateSituation(generateEvent.SituationModel, cts);
                                }
                                catch (Exception ex)
                                {
                                    Log.Error("Could not add or update situation for response. Response will not be saved.", ex);
                                    // Only this response is dropped; the remaining responses are
                                    // still processed and the rule is saved without it.
                                    continue;
                                }

                                var serGenerateEvent = new SerRuleResponseGenerateEvent
                                {
                                    SituationType = generateEvent.SituationType
                                };

                                // For email situations, "severity" is removed from the fields the
                                // new response takes from the source event.
                                if (generateEvent.SituationModel.Type == SituationType.EmailSituationType) // Email
                                {
                                    serGenerateEvent.UseSourceEventFields.Remove("severity");
                                }

                                serRule.Responses.Add(serGenerateEvent);
                            }
                            else
                            {
                                throw new NotSupportedException("Unsupported Rule.Response type " + response.GetType().Name);
                            }
                        }
                    }

                    serRule.Name = rule.Name;
                    serRule.Enabled = rule.Enabled;
                    // Copied into a new list, so later changes to the model's collection do not
                    // reach the server object; null stays null.
                    serRule.TimeTableIds = rule.TimeTableIds?.ToList();
                    serRule.Triggers.Clear();
                    foreach (var trigger in rule.Triggers)
                    {
                        var resourceRefs = new List<SerResourceRef>();
                        foreach (var resourceRef in trigger.ResourceRefs)
                        {
                            resourceRefs.Add(new SerResourceRef(resourceRef.Id, resourceRef.Type));
                        }
                        // Each trigger keeps its situation type and a fresh copy of its resource
                        // references (id and type).
                        serRule.Triggers.Add(serRule.GetNewSerRuleTrigger(trigger.SituationType, resourceRefs));
                    }

                    var editRuleResult = await serRule.SaveAsync();

                    if (editRuleResult)
                    {
                        foreach (var situationType in currentSituations)
                        {
                            // Started through RunAsync without awaiting, so true is returned
                            // before the deletions finish. A failed save skips this loop and
                            // leaves the old situations in place.
                            DeleteSituationIfExists(situationType).RunAsync();
                        }

                        return true;
                    }
                }
                else
                {
                    Log.Error($"Reason:Rule with Name {currentRuleName} doesn't exist in the Vx System");
                }
            }
            catch (Exception ex)
            {
                Log.Error($"Reason:Failed to get rule with Name {currentRuleName} from the Vx System ", ex);
            }

            return false;
        }

        /// <summary>
        /// Writes the situation's user and role recipients to the first notification of the server
        /// situation found by event type and source device. A null situation lookup throws inside
        /// the try and gives false.
        /// </summary>
        public async Task<bool> SaveNotificationPreferences(DrareDorSituationModel situation)
        {
            bool hasUsersOrRoles = situation.Users.Count > 0 || situation.Roles.Count > 0;
            try
            {
                var serSituation = await GetSituationByTypeAsync(situation.EventType, situation.SourceDeviceId, true);
                var serNotification = serSituation.Notifications.FirstOrDefault();

                // With no existing notification, one is created only when there are recipients;
                // with none, the method returns true without touching the server.
                if (serNotification == null)
                {
                    if (hasUsersOrRoles)
                    {
                        var notificationsCollection = await serSituation.GetSerNotificationsCollection();
                        serNotification = await notificationsCollection.CreateNotification();
                    }
                    else
                    {
                        return true;
                    }
                }
                // An existing notification is saved even with empty lists, so clearing all users
                // and roles in the model also clears them on the server.
                serNotification.UserIds = situation.Users;
                serNotification.RoleIds = situation.Roles;
                var result = await serNotification.SaveAsync();
                return result.IsSuccess;
            }
            catch (Exception e)
            {
                Log.Error("Failed to update notification details on the Vx system.", e);
            }

            return false;
        }

        /// <summary>
        /// New situations are created through the system's situations collection; existing ones are
        /// looked up by EventType. Then audio, notification preferences and the situation's own
        /// fields are written, in that order. Exceptions reach the caller, which in EditRule drops
        /// the response.
        /// </summary>
        private async Task AddOrUpdateSituation(DrareDorSituationModel situationModel, CancellationTokenSource cts)
        {
            ISerSituation serSituation;
            if (situationModel.IsNewSituation)
            {
                var serSituations = await GetSerSystem(cts).GetSerSituationsAsync();
                if (serSituations == null)
                {
                    throw new InvalidOperationException("Failed to get situations collection");
                }
                serSituation = await serSituations.AddSituation(situationModel.ToSerNewSituation());
                // Cleared right after creation, so a later call updates this situation instead of
                // creating it again, even if one of the steps below fails.
                situationModel.IsNewSituation = false;
            }
            else
            {
                serSituation = await GetSituationByTypeAsync(situationModel.EventType);
            }
            await AddOrUpdateSituationAudio(serSituation, situationModel.CustomAudioFileLocation, situationModel.CustomAudioBinary);
            await this.SaveNotificationPreferences(situationModel);
            await EditSituation(serSituation, situationModel);
        }

        /// <summary>
        /// Deletes the rule found by ruleId; ruleName is used only in log messages. After a
        /// successful delete, the situations its generate-event responses used are deleted in the
        /// background; a null response list is treated as empty.
        /// </summary>
        public async Task<DeleteRuleResponseType> DeleteRule(string ruleName, string ruleId)
        {
            try
            {
                var rule = await GetRuleByIdAsync(ruleId);
                if (rule != null)
                {
                    bool deleted = await rule.DeleteAsync();
                    if (deleted)
                    {
                        foreach (var response in rule.Responses?.OfType<SerRuleResponseGenerateEvent>() ?? new List<SerRuleResponseGenerateEvent>())
                        {
                            // Not awaited, so DELETED is returned before these deletions complete,
                            // and their failures do not change the result.
                            DeleteSituationIfExists(response.SituationType).RunAsync();
                        }
                        return DeleteRuleResponseType.DELETED;
                    }
                }
                else
                {
                    Log.Error($"Reason:The rule with Name {ruleName} not found in Vx System");
                    return DeleteRuleResponseType.NOT_FOUND;
                }
            }
            catch (Exception ex)
            {
                Log.Error($"Reason:Failed to delete rule with Name {ruleName} from the Vx System with Ip address " + _siteManager.SelectedSite.Address, ex);
            }

            return DeleteRuleResponseType.FAILED;
        }

        #endregion
    }
}
