using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using Google.Protobuf.Collections;
using Dranetia.Phoenix.Common.Analytics;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.DrareDor.Extensions;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Tabs;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Utils;
using Dranetia.Serenity.Resources;
using Dranetia.Serenity.Enums;

namespace Dranetia.Phoenix.DrareDor.Services {
    public abstract partial class SerenityClientService : ISerenityClientService, IClientService {
#if OTHER_VERSION // another version of AddSchedule in SerenityClientService.AnalyticSessions.cs; left out
        /// <summary>
        /// Adds a new schedule with the given parameters to the Vx System.
        /// The Ids of all IDs in the triggers of this schedule need not exist yet.
        /// </summary>
        /// <param name="newSchedule">The model of the schedule to be created.</param>
        /// <returns>Whether the schedule was successfully added to the Vx System.</returns>
        public async Task<AddScheduleResponseType> AddSchedule(Dranetia.Phoenix.DrareDor.Models.DrareDorScheduleModel newSchedule) {
            try {
                var schedules = await GetSerSystem(SerSystemCancellationTokenSource).GetSchedulesLinksAsync();
                // A null links result or a missing add permission both end as FAILED without a log
                // entry.
                if (schedules == null) return AddScheduleResponseType.FAILED;
                if (schedules.HasAddSchedulePermission) {
                    SerNewSchedule serNewSchedule = new SerNewSchedule();
                    serNewSchedule.Name = newSchedule.Name;
                    serNewSchedule.ScheduleTriggers = new List<ISerNewScheduleTrigger>();

                    foreach (var trigger in newSchedule.Triggers) {
                        // Important! If one of these is empty, the Rest API will reject the request!
                        serNewSchedule.ScheduleTriggers.Add(new SerNewScheduleTrigger {
                            Action = string.IsNullOrEmpty(trigger.Action) ? null : trigger.Action,
                            Event = string.IsNullOrEmpty(trigger.Event) ? null : trigger.Event,
                            EventInactive = string.IsNullOrEmpty(trigger.EventInactive) ? null : trigger.EventInactive,
                            Framerate = trigger.Framerate,
                            PostTrigger = trigger.PostTrigger,
                            PreTrigger = trigger.PreTrigger,
                            Timeout = trigger.Timeout,
                            TimeTableId = trigger.TimeTableId
                        });
                    }

                    // The ID is copied back onto the model only when creation reports success; on
                    // failure the model keeps its previous ID.
                    serNewSchedule.AllDataSources = newSchedule.AllDataSources;
                    if (await schedules.CreateNewSchedule(serNewSchedule)) {
                        newSchedule.Id = serNewSchedule.NewScheduleId;
                        return AddScheduleResponseType.ADDED;
                    }
                }
            } catch (Exception ex) {
                Log.Error($"Failed to add schedule with Name {newSchedule.Name} to the Vx System", ex);
            }

            return AddScheduleResponseType.FAILED;
        }
#endif

#if OTHER_VERSION // another version of AddScheduleTrigger in SerenityClientService.TimeTablesAndRules.cs; left out
        /// <summary>
        /// Adds a new schedule trigger with the given parameters to the indicated schedule on the Vx System.
        /// </summary>
        /// <param name="schedule">The model of the schedule.</param>
        /// <param name="trigger">The model of the schedule trigger to be added onto the schedule.</param>
        /// <returns>Whether the schedule trigger was successfully added to the schedule.</returns>
        public async Task<bool> AddScheduleTrigger(Dranetia.Phoenix.DrareDor.Models.DrareDorScheduleModel schedule, Dranetia.Phoenix.DrareDor.Models.DrareDorScheduleTriggerModel trigger) {
            bool result = false;
            try {
                // Looks the schedule up by both name and ID, so the model must already carry the
                // ID assigned when it was added.
                var serSchedule = await GetScheduleByNameAsync(schedule.Name, schedule.Id);
                if (serSchedule != null) {
                    ISerNewScheduleTrigger serTrigger = new SerNewScheduleTrigger {
                        Action = string.IsNullOrEmpty(trigger.Action) ? null : trigger.Action,
                        Event = string.IsNullOrEmpty(trigger.Event) ? null : trigger.Event,
                        EventInactive = string.IsNullOrEmpty(trigger.EventInactive) ? null : trigger.EventInactive,
                        Framerate = trigger.Framerate,
                        PostTrigger = trigger.PostTrigger,
                        PreTrigger = trigger.PreTrigger,
                        Timeout = trigger.Timeout,
                        TimeTableId = trigger.TimeTableId
                    };

                    // Stays false when the schedule is not found or the call throws, so both cases
                    // look alike to the caller.
                    result = await serSchedule.CreateNewScheduleTrigger(serTrigger);
                }
            } catch (Exception ex) {
                Log.Error($"Threw while adding a new schedule trigger", ex);
            }

            return result;
        }
#endif

        /// <summary>
        /// Deletes a feature from the Vx System by its given activation ID.
        /// </summary>
        /// <param name="activationId">Activation ID of the feature to be deleted.</param>
        /// <returns>Whether deletion was successful.</returns>
        public async Task<DeleteResponseType> DeleteFeatureById(string activationId) {
            try {
                var license = await GetSerSystem(SerSystemCancellationTokenSource).GetLicenseAsync();
                // A null license makes the awaited expression null, so the await throws and the
                // catch returns FAILED; First throws when no feature has this activation ID, which
                // the catch also turns into FAILED.
                return await license?.Features.Where(f => f.ActivationId.Equals(activationId)).First().DeleteAsync()
                    ? DeleteResponseType.DELETED
                    : DeleteResponseType.FAILED;
            } catch (Exception ex) {
                Log.WarnException($"Reason: Failed to delete license from Vx System.", ex);
            }
            return DeleteResponseType.FAILED;
        }

        #region Diagnostics

        /// <summary>
        /// Recieve and record diagnostic change messages from the server.
        /// </summary>
        /// <param name="pageCallback">supplies blocks of viewModels to the client as they become available.</param>
        /// <param name="cancellationToken">user can use this token to stop the DiagnosticRetireval when it is
        /// canceled by user action or change in application state.</param>
        public async Task<IList<DrareDorChangeModel>> SetDeviceChangesPageCallback(Action<IList<DrareDorChangeModel>> pageCallback, CancellationTokenSource cancellationToken) {
            // Nothing here awaits real work; the method returns at once with a list that keeps
            // growing as changes arrive after the return.
            await Task.CompletedTask;
            var list = new List<DrareDorChangeModel>();
            var observable = _deviceChangeService.Value
                .GetChangeStream(cancellationToken?.Token ?? CancellationToken.None)
                .ObserveOnDispatcher();
            IDisposable dsp = observable
                .Subscribe(changeModel => {
                    // Each change is passed on as a page of exactly one item, before it is
                    // appended to the returned list.
                    pageCallback?.Invoke(new DrareDorChangeModel[] {
                        changeModel
                    });
                    list.Add(changeModel);
                });
            // The subscription is disposed only when the token is cancelled; a null token source
            // leaves the stream subscribed for the life of the observable.
            cancellationToken?.Token.Register(dsp.Dispose);

            return list;
        }

        #endregion

        #region Analytics

        public async Task<IList<IAnalyticSession>> GetAnalyticSessionsAsync(
            AnalyticBehaviorType? behaviorType = null,
            string deviceId = null,
            string dataSourceId = null)
        {
            var cancellationTokenSource = SerSystemCancellationTokenSource;
            var analyticSessionList = new List<IAnalyticSession>();

            try {
                // get analytic sessions for device if deviceId or dataSourceId are provided
                List<ISerAnalyticSession> serAnalyticSessionList = null;

                // A device ID takes precedence: the data source ID then only narrows the device's
                // sessions and is never looked up on its own.
                if (!deviceId.IsNullOrEmpty()) {
                    var device = await GetDeviceAsync(deviceId);
                    if (device == null) {
                        // Thrown so the catch logs it and the method returns an empty list rather
                        // than all sessions of the system.
                        throw new Exception("GetDeviceAsync() returned null.");
                    }

                    serAnalyticSessionList = await device.GetAnalyticSessionsAsync(dataSourceId);
                } else {
                    if (!dataSourceId.IsNullOrEmpty()) {
                        var dataSource = await GetSerDataSource(dataSourceId, true);
                        if (dataSource != null) {
                            serAnalyticSessionList = await dataSource.GetAnalyticSessionsAsync();
                        }
                    }

                    // no device provided and no sessions found for the data source, get all analytic sessions
                    if (serAnalyticSessionList == null) {
                        serAnalyticSessionList = await GetSerSystem(cancellationTokenSource).GetAnalyticSessionsAsync(deviceId, dataSourceId);
                    }
                }

                // Only the device branch can leave this null, since the system-wide query ran
                // otherwise.
                if (serAnalyticSessionList == null) {
                    throw new Exception("GetAnalyticSessionsAsync() returned null.");
                }

                // convert each ISerAnalyticSession to IAnalyticSession
                serAnalyticSessionList?.ForEach(serAnalyticSession => {
                    // A null behaviour type keeps every session; otherwise only sessions with that
                    // exact behaviour are adapted.
                    if (behaviorType == null || serAnalyticSession.Behavior == behaviorType) {
                        var analyticSession = new SerAnalyticSessionAdapter(serAnalyticSession);
                        analyticSessionList.Add(analyticSession);
                    }
                });
            } catch (Exception ex) {
                // Any failure yields an empty list, never null, so callers cannot tell a failure
                // from a system without sessions.
                Log.Error("Failed to get analytic sessions from the Vx System", ex);
            }

            return analyticSessionList;
        }

        #endregion

        #region private serenityApi methods and classes

        /// <summary>
        /// Gets members
        /// </summary>
        /// <returns>list of present Vx System's members</returns>
        public async Task<List<DrareDorMemberModel>> GetMembersAsync() {
            var memberList = new List<DrareDorMemberModel>();
            try {
                (await GetSerSystem(SerSystemCancellationTokenSource).GetMembersAsync())?.ForEach(member => memberList.Add(new DrareDorMemberModel(member)));
            } catch (Exception ex) {
                Log.WarnException($"Reason: Unable to get members in Vx System.", ex);
                // Unlike the analytic session lookup, a failure here returns null, while a null
                // member result from the system returns an empty list.
                memberList = null;
            }
            return memberList;
        }

        #endregion
    }
}
