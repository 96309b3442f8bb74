/*
 * Edits, creates, deletes and reads users, roles, schedules, time tables, database backups and the
 * auth configuration on the selected VX site, through Serenity client objects. Most methods follow
 * the same path: obtain the server object (by user name, schedule name and id, time table id, role
 * id, or through GetSerSystem), copy fields from the DrareDor model onto it, then call SaveAsync
 * or DeleteAsync. The server's answer becomes a SerenityResponse, a bool, or one of the response
 * enums. Most failures are caught, logged (often with the address from _siteManager.SelectedSite)
 * and returned as a failure value rather than rethrown. Roles can be read in one call or page by
 * page, with results passed through a callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.DrareDor.Extensions;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using Dranetia.Phoenix.DrareDor.Tabs.User;
using Dranetia.Serenity;
using Dranetia.Serenity.Exceptions;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Resources;
using Dranetia.Serenity.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Dranetia.Phoenix.DrareDor.Services
{
    /// <summary>
    /// Invokes the HTTP requests to the VX servers.
    /// </summary>
    public abstract partial class SerenityClientService : ISerenityClientService, IClientService
    {
        /// <summary>
        /// Copies the editable profile and account fields of a DrareDor user onto the matching
        /// Serenity user and saves them. Returns Success only when both the account save (if one is
        /// done) and the user save succeed. Otherwise it returns UpdateFailure.
        /// </summary>
        public async Task<SerenityResponse> EditUser(DrareDorUserModel user)
        {
            var serSystemCancellationToken = SerSystemCancellationTokenSource;
            var response = new SerenityResponse();

            try
            {
                // A null model is looked up by an empty name. From here on, any exception,
                // including one from reading a null model, is caught below and reported as
                // UpdateFailure.
                var serUser = await GetUserByNameAsync(user?.Name ?? string.Empty);
                if (serUser != null)
                {
                    serUser.FirstName = user.FirstName;
                    serUser.LastName = user.LastName;
                    serUser.EmployeeId = user.EmployeeId;
                    serUser.Note = user.Notes;
                    serUser.Email = user.Email;

                    var phones = serUser.PhoneNumbers;
                    // Only the first phone number on the server is compared. The model holds a
                    // single number.
                    var currentPhoneNumber = phones?.FirstOrDefault()?.Number;
                    // The comparison is false only when the model has a non-null number that
                    // differs. A null model number yields null, so the server's phones stay
                    // untouched. For example, "555" against "555" keeps the list, and "123"
                    // against no current number replaces it.
                    if (user.PhoneNumber?.Equals(currentPhoneNumber) == false)
                    {
                        // An empty or whitespace number clears every phone on the server, for
                        // example "" against a current "555".
                        if (string.IsNullOrWhiteSpace(user.PhoneNumber))
                        {
                            serUser.PhoneNumbers = new List<SerPhoneNumber>();
                        }
                        else
                        {
                            var phoneNumber = new SerPhoneNumber { Number = user.PhoneNumber, PhoneType = PhoneType.Mobile };
                            // The whole list is replaced, so any further numbers the server had
                            // are dropped and the new one is stored as Mobile.
                            serUser.PhoneNumbers = new List<SerPhoneNumber>() { phoneNumber };
                        }
                    }

                    // Account flags are applied only when the account exists and reports CanEdit.
                    // Otherwise they are silently ignored and only the profile is saved.
                    if (serUser.UserAccount != null && serUser.UserAccount.CanEdit)
                    {
                        serUser.UserAccount.AllowRunAs = user.AllowRunAs;
                        serUser.UserAccount.BypassLdap = user.BypassLdap;
                        serUser.UserAccount.PasswordExpirationDisabled = user.PasswordExpirationDisabled;
                        serUser.UserAccount.Enabled = user.IsEnabled;
                        // The account is saved before the user. A failed account save returns at
                        // once, so the profile changes made above are never sent.
                        var accountStatus = await serUser.UserAccount.SaveAsync();
                        if (!accountStatus.IsSuccess)
                        {
                            Log.Error("Reason: Failed to save user account");
                            response.Code = SerenityCode.UpdateFailure;
                            return response;
                        }
                    }

                    var status = await serUser.SaveAsync();
                    if (status)
                    {
                        response.Code = SerenityCode.Success;
                    }
                    else
                    {
                        Log.Error("Reason: Failed to save user");
                        response.Code = SerenityCode.UpdateFailure;
                    }
                }
                else
                {
                    Log.Error("Reason: User doesn't exist in the Vx System");
                    response.Code = SerenityCode.UpdateFailure;
                }
            }
            catch (Exception ex)
            {
                Log.Error($"Reason:Failed to get users from the VX site with Ip address {_siteManager.SelectedSite.Address}", ex);
                response.Code = SerenityCode.UpdateFailure;
            }

            return response;
        }

        /// <summary>
        /// Returns the auth configuration of the selected system. It returns null when the
        /// configuration cannot be read or any call throws, so callers must handle null.
        /// </summary>
        public async Task<ISerConfigAuth> GetConfigAuthAsync()
        {
            try
            {
                var serSystemCancellationToken = SerSystemCancellationTokenSource;
                var systemDetails = GetSerSystem(serSystemCancellationToken);

                var serConfig = await systemDetails.GetConfigAsync();
                if (serConfig != null)
                {
                    return await serConfig.GetConfigAuthAsync();
                }
            }
            catch (Exception ex)
            {
                Log.Error("Reason: Failed to get Serenity authorization configuration", ex);
            }

            return null;
        }

        /// <summary>
        /// Writes the password expiration switch and day count from the global user settings view
        /// model into the auth configuration. Returns false when the configuration is missing or
        /// anything throws.
        /// </summary>
        public async Task<bool> UpdateConfigAuthAsync(GlobalUserSettingsWindowViewModel globalUserSettingsWindowViewModel)
        {
            try
            {
                var serSystemCancellationToken = SerSystemCancellationTokenSource;
                var systemDetails = GetSerSystem(serSystemCancellationToken);

                var serConfig = await systemDetails.GetConfigAsync();

                if (serConfig != null)
                {
                    var serConfigAuth = await serConfig.GetConfigAuthAsync();
                    // The auth config fetched here is not null-checked. A null value throws, and
                    // the catch turns that into a false result. The result of SaveAsync decides
                    // the returned value.
                    serConfigAuth.PasswordExpirationEnabled = globalUserSettingsWindowViewModel.IsPasswordExpirationEnabled;
                    serConfigAuth.PasswordExpirationDays = globalUserSettingsWindowViewModel.PasswordExpirationDays;
                    return await serConfigAuth.SaveAsync();
                }
                else
                {
                    Log.Debug("Failed to get Config.Auth details");
                }
            }
            catch (Exception ex)
            {
                Log.DebugException("Failed to save the Config.Auth details", ex);
            }

            return false;
        }

        /// <summary>
        /// The schedule is found by its current name together with its id. This lets the new name
        /// in the model differ from the one used for lookup, so a rename works.
        /// </summary>
        public async Task<bool> EditSchedule(ScheduleModel schedule, string currentScheduleName)
        {
            try
            {
                var serSchedule = await GetScheduleByNameAsync(currentScheduleName, schedule.Id);
                if (serSchedule != null)
                {
                    serSchedule.Name = schedule.Name;
                    serSchedule.AllDataSources = schedule.AllDataSources;
                    var status = await serSchedule.SaveAsync();
                    // The result of the server save is returned as is. A missing schedule or an
                    // exception yields false.
                    return status.IsSuccess;
                }
                else
                {
                    Log.Error("Reason:Schedule with Name " + currentScheduleName + " doesn't exist in the Vx System");
                }
            }
            catch (Exception ex)
            {
                Log.Error("Reason:Failed to get schedule with Name " + currentScheduleName + " from the Vx System ", ex);
            }

            return false;
        }

        /// <summary>
        /// Replaces the name, dates and weekly ranges of an existing time table and saves it.
        /// Returns false when the id is not found or anything throws.
        /// </summary>
        public async Task<bool> EditTimeTable(DrareDorTimeTableModel timeTableModel)
        {
            try
            {
                var serTimeTable = await GetTimeTableByIdAsync(timeTableModel.Id);
                if (serTimeTable != null)
                {
                    serTimeTable.Name = timeTableModel.Name;
                    // Model dates go through ConvertToSerTimeTableDateString because the Serenity
                    // time table stores dates as strings.
                    serTimeTable.StartDate = ConvertToSerTimeTableDateString(timeTableModel.StartDate);
                    serTimeTable.EndDate = ConvertToSerTimeTableDateString(timeTableModel.EndDate);

                    // The existing ranges are cleared first, so the saved table holds only the
                    // model's ranges and not a mix of old and new.
                    serTimeTable.WeeklyTimeRanges.Clear();
                    // MergedTimeTable transforms the model ranges before they are sent. Each
                    // resulting range is built by the Serenity time table itself through
                    // GetNewSerTimeRange.
                    foreach (var timeRange in timeTableModel.WeeklyTimeRanges.MergedTimeTable())
                    {
                        serTimeTable.WeeklyTimeRanges.Add(serTimeTable.GetNewSerTimeRange(timeRange.Day, timeRange.From, timeRange.To));
                    }

                    return await serTimeTable.SaveAsync();
                }
                else
                {
                    Log.Error("Reason:TimeTable with Id " + timeTableModel.Id + " doesn't exist in the Vx System");
                }
            }
            catch (Exception ex)
            {
                Log.Error("Reason:Failed to get timetable with Id " + timeTableModel.Id + " from the Vx System ", ex);
            }

            return false;
        }

        /// <summary>
        /// Returns NOT_FOUND when no schedule matches the name and id, and DELETED when the server
        /// confirms. A delete that returns false falls through to FAILED, as does any exception.
        /// </summary>
        public async Task<DeleteScheduleResponseType> DeleteSchedule(string scheduleName, string scheduleId)
        {
            try
            {
                var serSchedule = await GetScheduleByNameAsync(scheduleName, scheduleId);
                if (serSchedule != null)
                {
                    var status = await serSchedule.DeleteAsync();
                    if (status == true)
                    {
                        return DeleteScheduleResponseType.DELETED;
                    }
                }
                else
                {
                    Log.Error("Reason:The schedule with Name " + scheduleName + " not found in Vx System");
                    return DeleteScheduleResponseType.NOT_FOUND;
                }
            }
            catch (Exception ex)
            {
                Log.Error("Reason:Failed to delete schedule with Name " + scheduleName + " from the Vx System with Ip address " + _siteManager.SelectedSite.Address, ex);
            }

            return DeleteScheduleResponseType.FAILED;
        }

        /// <summary>
        /// Returns the server's response to the password change only when the user exists and
        /// CanChangePassword is true. In every other case, including a missing user or an
        /// exception, it returns null. The changePassword flag is passed on unchanged.
        /// </summary>
        public async Task<SerenityResponse> ChangeUserPassword(string currentUserName, string password, bool changePassword)
        {
            var serSystemCancellationToken = SerSystemCancellationTokenSource;

            SerenityResponse serResponse = null;

            try
            {
                var serUser = await GetUserByNameAsync(currentUserName);
                if (serUser != null && serUser.CanChangePassword() == true)
                {
                    return await serUser.ChangePassword(password, changePassword);
                }
                else
                {
                    Log.Error("Reason:User doesn't have the permission to change password");
                }
            }
            catch (Exception ex)
            {
                Log.Error($"Reason:Failed to get users from the VX site with Ip address {_siteManager.SelectedSite.Address}", ex);
            }

            return serResponse;
        }

        /// <summary>
        /// Same outcome mapping as DeleteSchedule: a missing user gives NOT_FOUND, a confirmed
        /// delete gives DELETED, and anything else gives FAILED.
        /// </summary>
        public async Task<DeleteUserResponseType> DeleteUser(string userName)
        {
            var serSystemCancellationToken = SerSystemCancellationTokenSource;
            try
            {
                var serUser = await GetUserByNameAsync(userName);
                if (serUser != null)
                {
                    var status = await serUser.DeleteAsync();
                    if (status == true)
                    {
                        return DeleteUserResponseType.DELETED;
                    }
                }
                else
                {
                    Log.Error("Reason:The user not found in Vx System");
                    return DeleteUserResponseType.NOT_FOUND;
                }
            }
            catch (Exception ex)
            {
                Log.Error($"Reason:Failed to delete user from the VX site with Ip address {_siteManager.SelectedSite.Address}", ex);
            }

            return DeleteUserResponseType.FAILED;
        }

        /// <summary>
        /// A null backup is rejected before any request is made.
        /// </summary>
        public async Task<DeleteDbBackupResponseType> DeleteDbBackup(DbBackupModel dbBackup)
        {
            if (dbBackup == null)
            {
                return DeleteDbBackupResponseType.FAILED;
            }

            var signOffCancellationToken = SerSystemCancellationTokenSource;

            try
            {

                var systemDetails = GetSerSystem(signOffCancellationToken);

                var serConfig = await systemDetails.GetConfigAsync();

                if (serConfig != null)
                {
                    // Backups are listed from the configuration and matched by Id. There is no
                    // direct lookup by id here.
                    var databaseBackups = await serConfig.GetDbBackupsAsync();

                    if (databaseBackups != null)
                    {
                        // An empty or null backup list gives FAILED, not a distinct not-found
                        // value. A null configuration or a null backups result falls through to
                        // FAILED without a log entry.
                        if (databaseBackups.Backups != null && databaseBackups.Backups.Count > 0)
                        {
                            var dbBackupToDelete = databaseBackups.Backups.Find(backup => backup.Id == dbBackup.Id);
                            // The && short-circuits, so DeleteAsync runs only when a backup with
                            // the same Id was found. No match and a refused delete both end in
                            // FAILED.
                            var deleted = dbBackupToDelete != null && await dbBackupToDelete.DeleteAsync();

                            if (deleted)
                            {
                                return DeleteDbBackupResponseType.DELETED;
                            }

                            Log.Error("Unable to delete database backup.");
                            return DeleteDbBackupResponseType.FAILED;
                        }
                        else
                        {
                            Log.Error("Unable to delete database backup. Backup not found.");
                            return DeleteDbBackupResponseType.FAILED;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error($"Reason:Failed to delete role from the VX site with Ip address {_siteManager.SelectedSite.Address}", ex);
            }

            return DeleteDbBackupResponseType.FAILED;
        }

        /// <summary>
        /// The role is fetched by the Id in the model, so renaming a role does not affect deletion.
        /// The outcomes map to NOT_FOUND, DELETED and FAILED as in DeleteUser.
        /// </summary>
        public async Task<DeleteRoleResponseType> DeleteRole(DrareDorRoleModel roleDetails)
        {
            var serSystemCancellationToken = SerSystemCancellationTokenSource;

            try
            {
                var systemDetails = GetSerSystem(serSystemCancellationToken);
                var role = await systemDetails.GetRoleById(roleDetails.Id);
                if (role != null)
                {
                    var status = await role.DeleteAsync();
                    if (status == true)
                    {
                        return DeleteRoleResponseType.DELETED;
                    }
                }
                else
                {
                    Log.Error("Reason:The role not found in Vx System");
                    return DeleteRoleResponseType.NOT_FOUND;
                }
            }
            catch (Exception ex)
            {
                Log.Error($"Reason:Failed to delete role from the VX site with Ip address {_siteManager.SelectedSite.Address}", ex);
            }

            return DeleteRoleResponseType.FAILED;
        }

        /// <summary>
        /// Creates a role with only a name. Returns null when the roles link is missing, when
        /// HasAddRolePermission is not true, or when an exception occurs. Otherwise it returns the
        /// server's response, which may itself report failure.
        /// </summary>
        public async Task<SerenityResponse> AddRole(DrareDorRoleModel newRole)
        {
            var serSystemCancellationToken = SerSystemCancellationTokenSource;

            SerenityResponse serResponse = null;

            try
            {
                var serSecurity = await GetSerSystem(serSystemCancellationToken).GetRolesLinksAsync();
                if (serSecurity != null && serSecurity.HasAddRolePermission == true)
                {
                    var role = new SerNewRole();
                    role.Name = newRole.Name;
                    serResponse = await serSecurity.AddRole(role);
                }
                else
                {
                    Log.Error("Reason:User doesn't have the permission to create a new role.");
                }
            }
            catch (Exception ex)
            {
                Log.Error($"Reason:Failed to add roles to the VX site with Ip address {_siteManager.SelectedSite.Address}", ex);
            }

            return serResponse;
        }

        /// <summary>
        /// Creates a role, applies its privileges and returns the reloaded role. Unlike AddRole, it
        /// does not check HasAddRolePermission first and relies on the server's answer.
        /// </summary>
        public async Task<RoleResponseModel> AddRoleDetails(DrareDorRoleModel newRole, IList<DrareDorPermissionSchemaModel> permissions)
        {
            var serSystemCancellationToken = SerSystemCancellationTokenSource;

            var response = new RoleResponseModel();

            try
            {
                var systemDetails = GetSerSystem(serSystemCancellationToken);

                var serSecurity = await systemDetails.GetRolesLinksAsync();
                var role = new SerNewRole();
                role.Name = newRole.Name;
                var result = await serSecurity.AddRole(role);
                // CREATED is set as soon as the role exists. If a later step throws, the catch
                // changes the status to FAILED even though the role remains on the server.
                response.ResponseStatus = result.IsSuccess ? RoleResponseStatus.CREATED : RoleResponseStatus.FAILED;

                if (result.IsSuccess)
                {
                    // The new role is read back by name to get its Id, which is needed for the
                    // privilege update and the reload.
                    var roleDetails = await systemDetails.GetRoleByNameAsync(newRole.Name);

                    // The list of permissions that failed to update is not kept here, so
                    // RoleResponseModel.FailedPermissions stays unset for a new role.
                    await UpdateRolePrivileges(roleDetails, permissions);
                    response.RoleDetails = await GetRoleByIdWithPrivilegeDetails(roleDetails.Id);
                }
                else
                {
                    // SerenityCode.DuplicateName code is deprecated since Serenity v3.4
                    if (result.Code == SerenityCode.Conflict)
                    {
                        // Only a Conflict code gets a user-facing message. Other failures leave
                        // Message empty.
                        response.Message = PhoenixStrings.RoleAddStatusConflict;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("Failed to add the role details.", ex);
                response.ResponseStatus = RoleResponseStatus.FAILED;
            }

            return response;
        }

        /// <summary>
        /// The status starts as UPDATED and is lowered only by a failed rename, a missing role or
        /// an exception. A call that changes nothing therefore still reports UPDATED.
        /// </summary>
        public async Task<RoleResponseModel> UpdateRoleDetails(DrareDorRoleModel role, IList<DrareDorPermissionSchemaModel> permissions)
        {
            var serSystemCancellationToken = SerSystemCancellationTokenSource;

            var response = new RoleResponseModel();
            response.ResponseStatus = RoleResponseStatus.UPDATED;

            try
            {
                // Fetches the role by Id together with its privileges. Only the first result is
                // used.
                var roleWithRequiredFields = await GetSerSystem(serSystemCancellationToken).GetRolesWithPrivilegesAsync(null, role.Id);
                var roleDetails = roleWithRequiredFields.FirstOrDefault();
                if (roleDetails != null)
                {
                    // The comparison is case-sensitive, so a change in letter case alone also
                    // triggers a rename and a save.
                    if (!roleDetails.Name.Equals(role.Name))
                    {
                        roleDetails.Name = role.Name;
                        var result = await roleDetails.SaveAsync();
                        response.ResponseStatus = result.IsSuccess ? RoleResponseStatus.UPDATED : RoleResponseStatus.FAILED;
                        // Do not proceed if failed to save role with the new name
                    }

                    // Privileges are updated only when the rename, if one was done, succeeded. A
                    // failed rename leaves them unchanged.
                    if (response.ResponseStatus == RoleResponseStatus.UPDATED)
                    {
                        // Update privileges, if needed
                        response.FailedPermissions = await UpdateRolePrivileges(roleDetails, permissions);
                    }

                    // The role is reloaded even after a failed rename, so the caller receives the
                    // server's current state rather than the requested one.
                    response.RoleDetails = await GetRoleByIdWithPrivilegeDetails(role.Id);
                }
                else
                {
                    Log.Debug("Role doesn't exist in the Vx System.");
                    response.ResponseStatus = RoleResponseStatus.NOT_FOUND;
                }
            }
            catch (Exception ex)
            {
                Log.DebugException("Error occurred while updating the role's details.", ex);
                response.ResponseStatus = RoleResponseStatus.FAILED;
            }

            return response;
        }

        /// <summary>
        /// When embedUserDetails is true, the request asks the server to embed
        /// EMBED_PRIVILEGE_USERS through an "embed" entry. When it is false, an empty dictionary is
        /// sent.
        /// </summary>
        public async Task<IList<DrareDorRoleModel>> GetRolesAsync(bool embedUserDetails = true)
        {
            var serSystemCancellationToken = SerSystemCancellationTokenSource;

            var rolesCollection = new List<DrareDorRoleModel>();
            try
            {
                IDictionary<string, string> embedPropertiesDictionary = new Dictionary<string, string>();
                if (embedUserDetails)
                {
                    embedPropertiesDictionary.Add("embed", EMBED_PRIVILEGE_USERS);
                }

                var roles = await GetSerSystem(serSystemCancellationToken).GetRolesAsync(embedPropertiesDictionary);
                // Each Serenity role is wrapped in a DrareDorRoleModel. If anything throws, the
                // list built so far is returned, which may be empty or partial.
                roles.ForEach((item) => rolesCollection.Add(new DrareDorRoleModel(item)));
            }
            catch (Exception ex)
            {
                Log.Error($"Reason:Failed to get roles from the VX site with Ip address {_siteManager.SelectedSite.Address}", ex);
            }

            return rolesCollection;
        }

        /// <inheritdoc/>
        public async Task<IList<DrareDorRoleModel>> GetRolesWithPrivilegeDetailsAsync(Action<IList<DrareDorRoleModel>> pageCallback,CancellationToken roleLoadingCancellationRequest)
        {
            // The whole fetch runs through Task.Run, so paging and model construction happen off
            // the calling thread. PageCallbackHelper uses _dispatcher to hand batches of up to
            // DISPLAY_PAGE_SIZE items to pageCallback.
            return await Task.Run(async () =>
            { 
                using (var pageCallbackHelper = new PageCallbackHelper<DrareDorRoleModel>(_dispatcher, pageCallback, DISPLAY_PAGE_SIZE))
                {
                    var serSystemCancellationToken = SerSystemCancellationTokenSource;
                    var isCancellationRequested = false;

                    try
                    {
                       
                            // This delegate is called once per page of roles. Returning true asks
                            // for the next page, and returning false stops paging.
                            var updateRolesCollectionMethod = new Func<Dranetia.Serenity.Utils.PageData<Dranetia.Serenity.Interfaces.ISerRole>, bool>(
                                        (Dranetia.Serenity.Utils.PageData<Dranetia.Serenity.Interfaces.ISerRole> pageData) =>
                                        {
                                            foreach (var dataItem in pageData.Data)
                                            {
                                                // In the case that task is canceled while we are fetching items, we
                                                // stop fetching and stop adding new items to our collection.
                                                isCancellationRequested = serSystemCancellationToken.IsCancellationRequested || roleLoadingCancellationRequest.IsCancellationRequested;
                                                if (isCancellationRequested)
                                                {
                                                    return false;
                                                }

                                                var roleModel = new DrareDorRoleModel(dataItem);
                                                pageCallbackHelper.Add(roleModel);
                                            }

                                            // Continue fetching
                                            return true;
                                        });

                        // Paging is driven entirely by the Serenity call through the delegate
                        // above. Exceptions from it are logged, and whatever was collected so far
                        // is still returned.
                        await GetSerSystem(serSystemCancellationToken).GetRolesWithPrivilegesAsync(updateRolesCollectionMethod);
                        
                    }
                    catch (Exception ex)
                    {
                        Log.Error($"Reason:Failed to get roles from the VX site with Ip address {_siteManager.SelectedSite.Address}", ex);
                    }

                    // Done is called inside the using block, so the result is taken before the
                    // helper is disposed. It returns the roles gathered up to cancellation or
                    // failure.
                    return pageCallbackHelper.Done();
                }
            });
        }
    }
}
