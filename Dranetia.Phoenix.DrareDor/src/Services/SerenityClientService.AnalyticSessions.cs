/*
 * Connects the client service to the Serenity system for PTZ presets, analytic sessions, schedules
 * and users, converting Serenity objects to DrareDor models and back. Each method reads
 * SerSystemCancellationTokenSource and passes it to GetSerSystem. It then queries either the whole
 * system or, when a device id is given, the device returned by GetDeviceAsync. Most methods catch
 * and log failures and report them as null, false, an empty list or a FAILED value instead of
 * throwing. Edit and delete first load the session with GetAnalyticSessionByIdAsync and check its
 * CanEdit or CanDelete flag. The add paths check a permission flag on the links or collection
 * object before creating anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Analytics;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.DrareDor.Messages;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Tabs.User;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Analytics.DNN;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using Dranetia.Phoenix.Shared;
using Dranetia.Serenity;
using Dranetia.Serenity.Enums;
using Dranetia.Serenity.Exceptions;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Resources;
using Dranetia.Serenity.Utils;
using ClientConstants = Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.Components.ObjectDetectionDesignerControl.ShapeModels;

namespace Dranetia.Phoenix.DrareDor.Services
{
    public abstract partial class SerenityClientService : ISerenityClientService, IClientService
    {
        #region Ptz Presets

        /// <summary>
        /// Finds the device's video data source, reads its PTZ controller and triggers the preset
        /// whose Name equals presetId. It returns false when the device has no such source, the
        /// source has no PTZ controller, the controller cannot be fetched, or any step throws.
        /// </summary>
        public async Task<bool> TriggerPtzPreset(string deviceId, string presetId)
        {
            try
            {
                var system = SerSystemCancellationTokenSource;
                // Only sources of type video that belong to this device are searched. If several
                // match, the first one returned is used.
                var serSearchFilter = new Dictionary<string, string> { { "device_id", deviceId }, { "type", "video" } };
                var serDataSource = (await GetSerSystem(system).GetDataSourcesByParams(serSearchFilter)).FirstOrDefault();
                if (serDataSource == null || !serDataSource.HasPtzController)
                {
                    return false;
                }

                var ptzController = await (serDataSource?.GetPtzControllerFromServer());
                if (ptzController == null)
                {
                    Log.Error($"Failed to get ptz controller from the Vx System for device {deviceId}");
                    return false;
                }

                // The full preset list is read from the controller before matching.
                var ptzPresets = await ptzController.GetPtzPresetsAsync();
                
                // The match uses string.Equals, so it is ordinal and case-sensitive; "Home" does
                // not match "home". A preset with a null Name throws here, and the catch then
                // returns false.
                var preset = ptzPresets.Items.FirstOrDefault(p => p.Name.Equals(presetId));
                preset?.Trigger();
                // Once the preset list was read, the result is true whether or not any name
                // matched.
                return true;
            }
            catch (Exception e)
            {
                Log.Error($"Failed to trigger ptz preset {presetId} for device {deviceId}", e);
            }
            // Reached only after an exception, which has already been logged.
            return false;
        }

        /// <summary>
        /// Uses the same data source and controller lookup as TriggerPtzPreset, then adds a preset
        /// and returns the server's result.
        /// </summary>
        public async Task<bool> CreatePtzPreset(string deviceId)
        {
            try
            {
                var system = SerSystemCancellationTokenSource;
                var serSearchFilter = new Dictionary<string, string> { { "device_id", deviceId }, { "type", "video" } };
                var serDataSource = (await GetSerSystem(system).GetDataSourcesByParams(serSearchFilter)).FirstOrDefault();
                if (serDataSource == null || !serDataSource.HasPtzController)
                {
                    return false;
                }

                var ptzController = await (serDataSource?.GetPtzControllerFromServer());
                if (ptzController == null)
                {
                    Log.Error($"Failed to get ptz controller from the Vx System for device {deviceId}");
                    return false;
                }

                var ptzPresets = await ptzController.GetPtzPresetsAsync();
                // The current number of presets is the argument for the new preset. For example,
                // with three existing presets the call is AddPreset(3).
                var presetCount = ptzPresets.Items.Count;

                // The boolean from AddPreset is returned unchanged, so a server refusal comes back
                // as false without logging.
                var resultPreset = await ptzPresets.AddPreset(presetCount);
                
                return resultPreset;
            }
            catch (Exception e)
            {
                Log.Error($"Failed to create ptz preset for device {deviceId}", e);
            }
            return false;
        }

        #endregion
        
        #region Analytic Session

        /// <summary>
        /// Returns Serenity analytic sessions as IAnalyticSession models, optionally narrowed to
        /// one device, one data source and one behavior type. Any exception, including a device
        /// that cannot be found, is logged and the method returns null. When nothing matches, it
        /// returns an empty list.
        /// </summary>
        public async Task<IList<IAnalyticSession>> GetAnalyticSessionsAsync(string deviceId = null, string dataSourceId = null, AnalyticBehaviorType? behaviorType = null)
        {
            try
            {
                var analyticSessionModelsList = new List<IAnalyticSession>();

                var cancellationTokenSource = SerSystemCancellationTokenSource;

                var serAnalyticSessionsList = new List<ISerAnalyticSession>();
                // With no device id, sessions come from the system as a whole. Otherwise they come
                // from that device alone.
                if (deviceId.IsNullOrEmpty())
                {
                    // A null result leaves serAnalyticSessionsList as the empty list created
                    // above.
                    var serAnalyticSessions = await GetSerSystem(cancellationTokenSource).GetAnalyticSessionsAsync();
                    if (serAnalyticSessions != null)
                    {                        
                        serAnalyticSessionsList = serAnalyticSessions.ToList();
                    }

                    // This pre-filter calls Equals on each session's DataSourceId, so a session
                    // with a null DataSourceId throws here and the whole call returns null.
                    if (!(dataSourceId is null))
                    {
                        serAnalyticSessionsList = serAnalyticSessionsList.Where(x => x.DataSourceId.Equals(dataSourceId)).ToList();
                    }

                    if (behaviorType != null)
                    {
                        serAnalyticSessionsList = serAnalyticSessionsList.Where(x => x.SerAnalyticConfig != null && (x.SerAnalyticConfig.AnalyticBehaviors.Where(b => b.BehaviorType == behaviorType) != null)).ToList();
                    }
                }
                else
                {
                    // A missing device is turned into an exception so that the shared catch logs
                    // it and returns null.
                    var device = await GetDeviceAsync(deviceId);
                    if (device == null)
                    {
                        throw new Exception("GetDeviceAsync() returned null.");
                    }
                    var serAnalyticSessions = await device.GetAnalyticSessionsAsync();
                    if (serAnalyticSessions != null)
                    {
                        serAnalyticSessionsList = serAnalyticSessions.ToList();
                    }
                }

                // Both branches pass through this filter, so the device path is also narrowed by
                // dataSourceId and behaviorType. A session is kept only if its config has at least
                // one behavior of the requested type. For example, if three sessions on a device
                // have a data source and behavior type that match only one of them, one model is
                // returned.
                serAnalyticSessionsList?.ForEach(serAnalyticSession =>
                {
                    if ((dataSourceId is null || string.Equals(serAnalyticSession.DataSourceId, dataSourceId)) &&
                        (behaviorType == null || (serAnalyticSession.SerAnalyticConfig != null && serAnalyticSession.SerAnalyticConfig.AnalyticBehaviors.Any(b => b.BehaviorType == behaviorType))))
                    {
                        // Every session that is kept is converted to a model in the order the
                        // server returned it.
                        var analyticSessionModel = serAnalyticSession.ToAnalyticSessionModel();
                        analyticSessionModelsList.Add(analyticSessionModel);
                    }
                });
                return analyticSessionModelsList;
            }
            catch (Exception e)
            {
                Log.Error($"Failed to get analytic sessions from the Vx System", e);
            }
            return null;
        }

        /// <summary>
        /// A model-returning wrapper over GetAnalyticSessionByIdAsync. It has no catch of its own;
        /// failures arrive from that method as null, and this method returns null as well.
        /// </summary>
        public async Task<IAnalyticSession> GetAnalyticSessionAsync(string analyticSessionId, string deviceId = null)
        {
            IAnalyticSession analyticSessionModel = null;
            var serAnalyticSession = await GetAnalyticSessionByIdAsync(analyticSessionId, deviceId);

            if (serAnalyticSession != null)
            {
                analyticSessionModel = serAnalyticSession.ToAnalyticSessionModel();
            }
            return analyticSessionModel;
        }

        /// <summary>
        /// Looks up one session by id, either system-wide or, when deviceId is set, through that
        /// device. Failures are logged and the method returns null.
        /// </summary>
        public async Task<ISerAnalyticSession> GetAnalyticSessionByIdAsync(string analyticSessionId, string deviceId = null)
        {
            try
            {
                ISerAnalyticSession serAnalyticSession = null;

                var cancellationTokenSource = SerSystemCancellationTokenSource;
                // An empty or null device id selects the system-wide lookup.
                if (deviceId.IsNullOrEmpty())
                {
                    serAnalyticSession = await GetSerSystem(cancellationTokenSource).GetAnalyticSessionByIdAsync(analyticSessionId);
                }
                else
                {
                    var device = await GetDeviceAsync(deviceId);
                    if (device == null)
                    {
                        throw new Exception("GetDeviceAsync() returned null.");
                    }

                    serAnalyticSession = await device.GetAnalyticSessionByIdAsync(analyticSessionId);
                }
                return serAnalyticSession;
            }
            catch (Exception e)
            {
                Log.Error($"Reason: Failed to get analytic session with Id {analyticSessionId} from the Vx System", e);
            }
            return null;
        }

        /// <summary>
        /// Creates a session on the server through the device's analytic sessions links. On success
        /// it writes the new server id back into newAnalyticSession.Id. The result is FAILED when
        /// input is missing, the links are unavailable, permission is absent, the returned id is
        /// empty, or any step throws.
        /// </summary>
        public async Task<AddAnalyticSessionResponseType> AddAnalyticSession(IAnalyticSession newAnalyticSession)
        {
            try
            {
                // A device id and a data source id are both required, because the links are read
                // per device and the new session is tied to a data source.
                if (newAnalyticSession == null || newAnalyticSession.DeviceId.IsNullOrEmpty() || newAnalyticSession.DataSourceId.IsNullOrEmpty())
                {
                    return AddAnalyticSessionResponseType.FAILED;
                }

                // The links object carries the add permission flag and the create call. A null
                // result means the lookup failed and was already logged as a warning.
                var serAnalyticSessions = await GetSerAnalyticSessionsLinksAsync(newAnalyticSession.DeviceId);
                if (serAnalyticSessions != null && serAnalyticSessions.HasAddAnalyticSessionPermission)
                {
                    var serNewAnalyticSession = newAnalyticSession.ToSerNewAnalyticSession();
                    var newAnalyticSessionId = await serAnalyticSessions.CreateNewAnalyticSession(serNewAnalyticSession);
                    
                    // A null or empty id from the server counts as failure, and the model's Id is
                    // left unchanged.
                    if (newAnalyticSessionId.HasValue())
                    {
                        newAnalyticSession.Id = newAnalyticSessionId;
                        return AddAnalyticSessionResponseType.ADDED;
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error($"Failed to add analytic session for data source {newAnalyticSession.DataSourceId} to the Vx System", e);
            }
            return AddAnalyticSessionResponseType.FAILED;
        }

        /// <summary>
        /// Reports whether the current connection may manage analytic sessions, either system-wide
        /// or for one device. Any exception, including a missing device, is swallowed and reported
        /// as false.
        /// </summary>
        public async Task<bool> CanManageAnalyticSessionsAsync(string deviceId = null)
        {
            try
            {
                bool result = false;

                var CancellationTokenSource = SerSystemCancellationTokenSource;
                if (deviceId.IsNullOrEmpty())
                {
                    result = GetSerSystem(CancellationTokenSource).HasManageAnalyticSessionsPermission;
                }
                else
                {
                    var device = await GetDeviceAsync(deviceId);
                    if (device == null)
                    {
                        throw new Exception("GetDeviceAsync() returned null.");
                    }

                    result = device.HasManageAnalyticSessionsPermission;
                }
                return result;
            }
            catch
            {
                // intentionally left empty
            }
            // Reached only when the lookup threw.
            return false;
        }

        /// <summary>
        /// Reports the add permission from the links object. A null links object, or an exception,
        /// gives false.
        /// </summary>
        public async Task<bool> CanAddAnalyticSessionsAsync(string deviceId = null)
        {
            bool result = false;
            try
            {
                var serAnalyticSessions = await GetSerAnalyticSessionsLinksAsync(deviceId);
                result = serAnalyticSessions?.HasAddAnalyticSessionPermission ?? false;
            }
            catch
            {
                // intentionally left empty
            }
            return result;
        }

        /// <summary>
        /// Fetches the analytic sessions links object from the system or from one device. Callers
        /// use it for the add permission flag and for creating sessions. Errors are logged as a
        /// warning and the method returns null.
        /// </summary>
        public async Task<ISerAnalyticSessions> GetSerAnalyticSessionsLinksAsync(string deviceId = null)
        {
            try
            {
                ISerAnalyticSessions serAnalyticSessions = null;

                var cancellationTokenSource = SerSystemCancellationTokenSource;
                if (deviceId.IsNullOrEmpty())
                {
                    serAnalyticSessions = await GetSerSystem(cancellationTokenSource).GetAnalyticSessionsLinksAsync();
                }
                else
                {
                    var device = await GetDeviceAsync(deviceId);
                    if (device == null)
                    {
                        throw new Exception("GetDeviceAsync() returned null.");
                    }

                    serAnalyticSessions = await device.GetAnalyticSessionsLinksAsync();
                }
                return serAnalyticSessions;
            }
            catch (Exception e)
            {
                Log.WarnException("Failed to get serenity analytic sessions links", e);
            }
            return null;
        }

        /// <summary>
        /// Pushes the model's state onto the server copy of the session. It deletes server
        /// behaviors that are missing from the model, saves changed ones, creates new ones, updates
        /// the designer size and finally saves the session. When behaviorType is given, only
        /// behaviors of that type are touched.
        /// </summary>
        public async Task<bool> EditAnalyticSession(IAnalyticSession analyticSession, AnalyticBehaviorType? behaviorType = null)
        {
            try
            {
                // The lookup passes no device id, so it always goes through the system-wide path.
                var serAnalyticSession = await GetAnalyticSessionByIdAsync(analyticSession.Id);
                if ((serAnalyticSession != null) && serAnalyticSession.CanEdit)
                {
                    // These two fields are copied onto the server object here but reach the server
                    // only through the SaveAsync call at the end.
                    serAnalyticSession.DataEncodingId = analyticSession.DataEncodingId;
                    serAnalyticSession.Source = analyticSession.Source;

                    var serAnalyticConfig = serAnalyticSession.SerAnalyticConfig;
                    var analyticBehaviors = serAnalyticConfig?.AnalyticBehaviors;
                    if (analyticBehaviors != null)
                    {
                        // A worked case: the server has behaviors A and B, and the model has A
                        // with edits plus C without an id. B is deleted, A is saved, and C is
                        // created in the second loop.
                        foreach (var serBehavior in analyticBehaviors)
                        {
                            // If behavior type is specified along with the request, only perform action on the specified type without caring about other types
                            if (behaviorType.HasValue && serBehavior.BehaviorType != behaviorType.Value)
                            {
                                continue;
                            }

                            // Detele non exist existing behavior(s) in the Vx System
                            var behavior = analyticSession.AnalyticBehaviors.FirstOrDefault(b => string.Equals(b.Id, serBehavior.Id));
                            // Behaviors are matched by Id only. A model behavior whose Id is not
                            // on the server counts as new.
                            if (behavior == null)
                            {
                                await serBehavior.DeleteAsync();
                            }
                            else if (!behavior.Equals(serBehavior.ToAnalyticBehaviorModel()))
                            {
                                // A model behavior that differs from the server behavior is merged
                                // into the existing server behavior and saved at once, before the
                                // session itself is saved.
                                var newSerBehavior = analyticSession.ToSerAnalyticBehavior(behavior, serBehavior);
                                await newSerBehavior.SaveAsync();
                            }
                        }

                        // Create new behavior(s) on the Vx System
                        foreach (var behavior in analyticSession.AnalyticBehaviors)
                        {
                            // If behavior type is specified along with the request, only perform action on the specified type without caring about other types
                            if (behaviorType.HasValue && behavior.ObjectShapeType.ToAnalyticBehaviorType() != behaviorType.Value)
                            {
                                continue;
                            }

                            // The existence check uses analyticBehaviors, the list read before any
                            // deletes, so ids removed in the first loop are still found here.
                            if (serAnalyticConfig?.AnalyticBehaviors != null && (analyticBehaviors.FirstOrDefault(b => string.Equals(b.Id, behavior.Id)) == null))
                            {
                                if (await serAnalyticConfig.CreateNewAnalyticBehavior(analyticSession.ToSerNewAnalyticBehavior(behavior)) is ISerAnalyticBehavior serAnalyticBehavior)
                                {
                                    // The server-assigned id is written back into the model. A
                                    // later edit then matches this behavior instead of creating it
                                    // again.
                                    behavior.Id = serAnalyticBehavior.Id;
                                }
                            }
                        }
                    }

                    if (serAnalyticConfig != null)
                    {
                        // The config stores the designer's X and Y resolution so that shape
                        // coordinates can be read against the size they were drawn at.
                        serAnalyticConfig.Size = new SerResolution(analyticSession.DesignerXResolution, analyticSession.DesignerYResolution);
                    }
                    // Behavior deletes, saves and creates have already reached the server at this
                    // point. A failed session save does not undo them.
                    var result = await serAnalyticSession.SaveAsync();
                    return result.IsSuccess;
                }

                // Logged when the session is missing or CanEdit is false.
                Log.Error($"Reason: Analytic session with Id {analyticSession.Id} doesn't exist in the Vx System");
            }
            catch (Exception e)
            {
                Log.WarnException(e);
            }
            return false;
        }

        /// <summary>
        /// Deletes a session after looking it up by id, with an optional device id. It returns
        /// DELETED on success, NOT_FOUND when the lookup fails or the session cannot be deleted,
        /// and FAILED when the delete returns false or anything throws.
        /// </summary>
        public async Task<DeleteAnalyticSessionResponseType> DeleteAnalyticSession(string analyticSessionId, string deviceId = null)
        {
            try
            {
                var serAnalyticSession = await GetAnalyticSessionByIdAsync(analyticSessionId, deviceId);
                // A session that exists but has CanDelete set to false also lands in the NOT_FOUND
                // branch.
                if ((serAnalyticSession != null) && serAnalyticSession.CanDelete)
                {
                    var isDeleted = await serAnalyticSession.DeleteAsync();
                    if (isDeleted)
                    {
                        return DeleteAnalyticSessionResponseType.DELETED;
                    }
                }
                else
                {
                    Log.Error($"Reason: The analytic session with Id {analyticSessionId} not found in Vx System");
                    return DeleteAnalyticSessionResponseType.NOT_FOUND;
                }
                // Reached when DeleteAsync returned false.
                return DeleteAnalyticSessionResponseType.FAILED;
            }
            catch (Exception e)
            {
                Log.Error($"Reason: Failed to delete analytic session with Id {analyticSessionId} from the Vx System with Ip address {_siteManager.SelectedSite.Address}", e);
            }
            return DeleteAnalyticSessionResponseType.FAILED;
        }
        #endregion

        #region Schedules
        /// <summary>
        /// Returns every system schedule wrapped in a DrareDorScheduleModel. On failure it logs and
        /// returns the list built so far, which is empty when the fetch threw, so the result is
        /// never null.
        /// </summary>
        public async Task<IList<DrareDorScheduleModel>> GetSchedulesAsync()
        {
            var cancellationTokenSource = SerSystemCancellationTokenSource;
            var scheduleList = new List<DrareDorScheduleModel>();
            try
            {
                var serSchedules = await GetSerSystem(cancellationTokenSource).GetSchedulesAsync();

                // A null schedules object leaves the list empty.
                serSchedules?.Schedules.ForEach(schedule =>
                {
                    scheduleList.Add(new DrareDorScheduleModel(schedule));
                });
            }
            catch (Exception e)
            {
                Log.Error($"Failed to get schedules from the Vx System", e);
            }
            return scheduleList;
        }

        /// <summary>
        /// A model-returning wrapper over GetScheduleByNameAsync. It returns null when that lookup
        /// fails or finds nothing.
        /// </summary>
        public async Task<DrareDorScheduleModel> GetScheduleAsync(string scheduleName, string scheduleId)
        {
            DrareDorScheduleModel scheduleModel = null;
            var schedule = await GetScheduleByNameAsync(scheduleName, scheduleId);

            if (schedule != null)
            {
                scheduleModel = new DrareDorScheduleModel(schedule);
            }
            return scheduleModel;
        }

        /// <summary>
        /// Passes both the name and the id to the system lookup. Errors are logged and the method
        /// returns null.
        /// </summary>
        public async Task<ISerSchedule> GetScheduleByNameAsync(string scheduleName, string scheduleId)
        {
            var cancellationTokenSource = SerSystemCancellationTokenSource;
            try
            {
                return await GetSerSystem(cancellationTokenSource).GetScheduleByNameAsync(scheduleName, scheduleId);
            }
            catch (Exception e)
            {
                Log.Error($"Reason:Failed to get schedule with Name {scheduleName} from the Vx System", e);
            }
            return null;
        }

        /// <summary>
        /// Reads one timetable by id from the system. Errors are logged and the method returns
        /// null.
        /// </summary>
        public async Task<ISerTimeTable> GetTimeTableByIdAsync(string timeTableId)
        {
            var cancellationTokenSource = SerSystemCancellationTokenSource;
            try
            {
                return await GetSerSystem(cancellationTokenSource).GetTimeTableByIdAsync(timeTableId);
            }
            catch (Exception e)
            {
                Log.Error($"Reason:Failed to get timetable with Id {timeTableId} from the Vx System", e);
            }
            return null;
        }
        #endregion

        #region Users
        /// <summary>
        /// Returns the raw Serenity user without roles. A call with a single string argument
        /// resolves to this overload, because C# prefers a candidate that needs no default
        /// parameter values.
        /// </summary>
        public async Task<ISerUser> GetUserByNameAsync(string userName)
        {
            var cancellationTokenSource = SerSystemCancellationTokenSource;
            try
            {
                return await GetSerSystem(cancellationTokenSource).GetUsersByNameAsync(userName, false);
            }
            catch (Exception e)
            {
                Log.Error($"Reason:Failed to get users from the VX site with Ip address {_siteManager.SelectedSite.Address}", e);
            }
            return null;
        }

        /// <summary>
        /// Returns a DrareDorUserModel and can request roles. This overload has no catch, so a
        /// failed system call throws to the caller, while a user that is not found gives null.
        /// </summary>
        public async Task<DrareDorUserModel> GetUserByNameAsync(string userName, bool isRolesRequired = false)
        {
            var cancellationTokenSource = SerSystemCancellationTokenSource;
            var user = await GetSerSystem(cancellationTokenSource).GetUsersByNameAsync(userName, isRolesRequired);
            if (user != null)
            {
                return new DrareDorUserModel(user);
            }
            return null;
        }

        /// <summary>
        /// Creates a user on the selected site when the users collection grants add permission. The
        /// result is the server response. It is null when the collection is missing, permission is
        /// absent, or an exception occurred.
        /// </summary>
        public async Task<SerenityResponse> AddUser(DrareDorUserModel newUser, string password)
        {
            var cancellationTokenSource = SerSystemCancellationTokenSource;
            SerenityResponse serResponse = null;
            try
            {
                var serUsers = await GetSerSystem(cancellationTokenSource).GetSerUsersAsync();
                if (serUsers != null && serUsers.HasAddUserPermission)
                {
                    SerNewUser serNewUser = new SerNewUser();
                    // Surrounding whitespace is removed from the login name only. The other text
                    // fields are sent as entered.
                    serNewUser.Name = newUser.Name.Trim();                    
                    serNewUser.FirstName = newUser.FirstName;
                    serNewUser.LastName = newUser.LastName;
                    serNewUser.EmployeeId = newUser.EmployeeId;
                    serNewUser.Email = newUser.Email;
                    serNewUser.Notes = newUser.Notes;
                    serNewUser.ChangePassword = newUser.ChangePassword;
                    serNewUser.AllowRunAs = newUser.AllowRunAs;
                    serNewUser.BypassLdap = newUser.BypassLdap;
                    serNewUser.PasswordExpirationDisabled = newUser.PasswordExpirationDisabled;
                    serNewUser.Password = password;
                    // A phone number is sent only when one was entered, and it is always tagged as
                    // PhoneType.Other.
                    if (!string.IsNullOrEmpty(newUser.PhoneNumber))
                    {
                        SerPhoneNumber phoneNumber = new SerPhoneNumber();
                        phoneNumber.Number = newUser.PhoneNumber;
                        phoneNumber.PhoneType = PhoneType.Other;
                        serNewUser.PhoneNumbers = new List<ISerPhoneNumber>() { phoneNumber };
                    }
                    serResponse = await serUsers.AddUser(serNewUser);
                    // The new id is read from serNewUser after AddUser returns and is copied to
                    // the model only when the response reports success.
                    if (serResponse.IsSuccess)
                    {
                        newUser.Id = serNewUser.NewUserId;
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error($"Reason:Failed to add user to the VX site with Ip address {_siteManager.SelectedSite.Address}", e);
            }
            return serResponse;
        }

        /// <summary>
        /// Creates a schedule by name after a duplicate check. It returns DUPLICATE when a schedule
        /// with that name exists, ADDED after creation, and FAILED for null input, missing
        /// schedules, missing permission or any exception.
        /// </summary>
        public async Task<AddScheduleResponseType> AddSchedule(DrareDorScheduleModel newSchedule)
        {
            try
            {
                if(newSchedule == null)
                {
                    return AddScheduleResponseType.FAILED;
                }

                var cancelationToken = SerSystemCancellationTokenSource;
                ISerSchedules schedules = await GetSerSystem(cancelationToken).GetSchedulesAsync();
                ISerSchedule createdSchedule = null;

                // A null schedules collection is treated as a user without access to schedules.
                if (schedules != null)
                {
                    //Schedule existence check
                    Log.Info($"Checking schedule {newSchedule.Name}");
                    var schedule = await schedules.GetSchedules(newSchedule.Name);

                    // Any schedule found under the same name blocks creation, even though the
                    // model may carry a different id.
                    if (schedule != null && schedule.Schedules.Count > 0)
                    {
                        Log.Error($"Reason: Schedule {newSchedule.Name} already exists in the Vx System {_siteManager.SelectedSite.Address}");
                        return AddScheduleResponseType.DUPLICATE;

                    }

                    // Without create permission, control falls through to the FAILED result at the
                    // end of the method.
                    if (schedules.HasCreateSchedulePermission)
                    {
                        Log.Info($"Adding schedule {newSchedule.Name}");
                        // The schedule is created with the model's AlwaysOn flag and false as the
                        // third argument. Its server id is then copied into the model.
                        createdSchedule = await schedules.CreateNewSchedule(newSchedule.Name, newSchedule.AlwaysOn, false);
                        newSchedule.Id = createdSchedule.Id;

                        return AddScheduleResponseType.ADDED;
                    }
                }
                else
                {
                    Log.Info($"Access permission not granted for schedules on this User");

                    return AddScheduleResponseType.FAILED;
                }
            }
            catch (Exception e)
            {
                Log.Error($"Reason:Failed to add Schedule to the VX site with Ip address {_siteManager.SelectedSite.Address}", e);

                var message = e.Message;

                // A permission message only adds a second log entry. The result is FAILED either
                // way.
                if (message.Contains("This operation requires the following permission"))
                {
                    Log.Error($"Reason:Failed to add Schedule since User has no permission {_siteManager.SelectedSite.Address}", e);

                    return AddScheduleResponseType.FAILED;
                }

            }

            // The shared FAILED result for the no-permission path and for all exceptions.
            return AddScheduleResponseType.FAILED;
        }

        #endregion
    }
}
