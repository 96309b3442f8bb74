/*
 * Reads and changes Serenity system settings, and keeps a role's privileges in line with a
 * requested permission list. Each settings helper gets the system through GetSerSystem with the
 * shared SerSystemCancellationTokenSource, then asks the config (or the cluster config) for one
 * part: VxConnection, Twilio, time, bookmark, export or resource meta. Where a helper catches an
 * exception, it logs it and returns null or false. The public methods turn those parts into
 * DrareDor models, copy model values back and save, or pass connect and enable calls through. The
 * privilege methods run in a chain: UpdateRolePrivileges deletes, adds and then updates each
 * privilege, UpdatePrivilegeDetails saves flags and priority, and UpdatePrivilegeResources unlinks
 * and relinks resources, collecting the permission ids that failed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Net.Http;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Grpc.Core;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Serialization;
using Dranetia.Phoenix.Maps;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Resources;
using Dranetia.Phoenix.DrareDor.Tabs.Config;
using Dranetia.Phoenix.DrareDor.Tabs.User;
using Dranetia.Phoenix.DrareDor.Tabs.VxElevate.Models;
using Dranetia.Serenity.Enums;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Resources;
using Dranetia.Serenity.Utils;

// Breaking up into partial classes so we don't get one massive class
namespace Dranetia.Phoenix.DrareDor.Services
{
    public abstract partial class SerenityClientService : ISerenityClientService, IClientService
    {
        #region Private Methods

        /// <summary>
        /// Copies the SMTP model's host, credentials, security, timeout and port onto the given
        /// config object, then has that object validate the server by mailing mailTo. The config
        /// object is changed in place, and no save method is called here. The result is false when
        /// either argument is null or when any step throws.
        /// </summary>
        private async Task<bool> TestSmtpConnection(ISerConfigSmtp configSmtp, SmtpModel smtpModel, string mailTo)
        {
            var testConnectionResult = false;
            try
            {
                // If either argument is null, nothing is copied and the method falls through to
                // the false result.
                if (configSmtp != null && smtpModel != null)
                {

                    configSmtp.FromAddress = smtpModel.FromAddress;
                    configSmtp.Host        = smtpModel.Host;
                    configSmtp.Password    = smtpModel.Password;
                    configSmtp.Username    = smtpModel.Username;
                    
                    configSmtp.IsSmtpsEnabled = smtpModel.IsSmtpsEnabled;
                    configSmtp.ValidateCert   = smtpModel.ValidateCert;                    
                    configSmtp.Timeout        = smtpModel.Timeout;
                    configSmtp.Port           = smtpModel.Port;
                    // The validation result is returned directly, so testConnectionResult is only
                    // reached on the null or exception paths.
                    return await configSmtp.ValidateSmtpServer(mailTo);
                }
            }
            catch (Exception e)
            {
                Log.Error("Reason: Failed to validate smtp test connection", e);
            }

            return testConnectionResult;
        }

        /// <summary>
        /// Gets the system config first and then its VxConnection part. Returns null when the
        /// config is null or when either call throws; the error is logged.
        /// </summary>
        private async Task<ISerConfigVxConnection> GetSerVxConnectionConfigAsync()
        {
            // The shared token source is read once and handed to GetSerSystem; every helper in
            // this class does the same.
            var cts = SerSystemCancellationTokenSource;
            try
            {
                var config = await GetSerSystem(cts).GetConfigAsync();
                if (config != null)
                {
                    return await config.GetConfigVxConnectionAsync();
                }
            }
            catch (Exception e)
            {
                Log.Error("Reason: Failed to get a Serenity VxConnection configuration", e);
            }
            return null;
        }

        /// <see cref="IClientService.GetVxConnectionConfigAsync"/>
        public async Task<DrareDorConfigVxConnectionModel> GetVxConnectionConfigAsync()
        {
            // Both start as null so a model can still be built when the lookup fails; the method
            // never returns null, even on error.
            ISerConfigVxConnection serVxConn = null;
            ISerOrganization serOrganization = null;

            try
            {
                serVxConn = await GetSerVxConnectionConfigAsync();

                // The null-conditional lets a null connection skip this step without throwing. The
                // organization is only requested while connected or connecting.
                if (serVxConn?.Status == ConnectionStatus.Connected ||
                    serVxConn?.Status == ConnectionStatus.Connecting)
                {
                    serOrganization = await serVxConn.GetConnectedOrganization();
                }
            }
            catch (Exception e)
            {
                Log.Error($"Reason: Failed to get Config VxConnection", e);
            }

            // For example, with status Disconnected the model gets the connection config and a
            // null organization.
            return new DrareDorConfigVxConnectionModel(serVxConn, serOrganization);
        }

        /// <see cref="IClientService.VxConnectionConfigConnectAsync"/>
        public async Task<bool> VxConnectionConfigConnectAsync(string token)
        {
            // Unlike GetVxConnectionConfigAsync, the connect, disconnect, enable and disable
            // methods have no catch. A null from the helper therefore shows up as an exception to
            // the caller instead of a false result.
            var serVxConn = await GetSerVxConnectionConfigAsync();

            return await serVxConn.Connect(token);
        }

        /// <see cref="IClientService.VxConnectionConfigDisconnectAsync"/>
        public async Task VxConnectionConfigDisconnectAsync()
        {
            // Same pattern as connect: look up the VxConnection config, then forward the call to
            // it.
            var serVxConn = await GetSerVxConnectionConfigAsync();

            await serVxConn.Disconnect();
        }

        /// <see cref="IClientService.VxConnectionConfigEnableAsync"/>
        public async Task VxConnectionConfigEnableAsync()
        {
            var serVxConn = await GetSerVxConnectionConfigAsync();

            await serVxConn.Enable();
        }

        /// <see cref="IClientService.VxConnectionConfigDisableAsync"/>
        public async Task VxConnectionConfigDisableAsync()
        {
            var serVxConn = await GetSerVxConnectionConfigAsync();

            await serVxConn.Disable();
        }

        /// <see cref="IClientService.SetTwilioConfigAsync"/>
        public async Task<bool> SetTwilioConfigAsync(DrareDorTwilioModel twilioModel)
        {
            // Stays false when the Twilio config can't be fetched or when anything throws,
            // including a null twilioModel.
            var blRslt = false;

            try
            {
                var serConfigVxTwilioConn = await GetSerTwilioConfigAsync();
                if (serConfigVxTwilioConn != null)
                {
                    // The model's values are written onto the fetched Serenity object before
                    // saving. If twilioModel is null, the first access throws and the catch
                    // returns false.
                    serConfigVxTwilioConn.FromNumber   = twilioModel.FromNumber;
                    serConfigVxTwilioConn.ActSID       = twilioModel.AccountSID;
                    serConfigVxTwilioConn.AuthToken    = twilioModel.AuthToken;
                    serConfigVxTwilioConn.IsSmsEnabled = twilioModel.IsSmsEnabled;


                    // The save result becomes the method's result; no other check is made.
                    var serRslt = await serConfigVxTwilioConn.SaveAsync();

                    blRslt = serRslt;
                }
            }
            catch (Exception e)
            {
                Log.Error(
                          $"Reason:" +
                          $"Failed to set Twilio config", e);

            }
            return blRslt;
        }

        /// <see cref="IClientService.GetTwilioConfigAsync"/>
        public async Task<DrareDorTwilioModel> GetTwilioConfigAsync()
        {
            // Returns null when the config is unavailable or on error, so callers must handle a
            // null model.
            DrareDorTwilioModel twilioModel = null;

            try
            {
                var serTwilioConfig = await GetSerTwilioConfigAsync();
                if (serTwilioConfig != null)
                {
                    twilioModel = new DrareDorTwilioModel();
                    // Update fills the new model from the Serenity Twilio config.
                    twilioModel.Update(serTwilioConfig);
                }
            }
            catch (Exception e)
            {
                Log.Error($"Reason: Failed to get twilio configuration", e);
            }
           
            return twilioModel;
        }

        /// <summary>
        /// Same lookup as the VxConnection helper, but for the Twilio part; returns null on a null
        /// config or on an exception.
        /// </summary>
        private async Task<ISerConfigTwilio> GetSerTwilioConfigAsync()
        {
            var cts = SerSystemCancellationTokenSource;

            try
            {
                var serConfig = await GetSerSystem(cts).GetConfigAsync();
                if (serConfig != null)
                {
                    return await serConfig.GetConfigTwilioAsync();
                }
            }
            catch (Exception e)
            {
                Log.Error("Reason: Failed to get Serenity twilio configuration", e);
            }

            return null;
        }

        /// <summary>
        /// Fetches a fresh Twilio config and tests it with the values in sms, sending to smsTo.
        /// Returns false when the system config is null or when anything throws.
        /// </summary>
        public async Task<bool> CheckTwilioConfigurationAsync(TwilioModel sms, string smsTo)
        {
            var cts = SerSystemCancellationTokenSource;
            try
            {
                var serConfig = await GetSerSystem(cts).GetConfigAsync();
                if (serConfig != null)
                {
                    var configTwilio = await serConfig.GetConfigTwilioAsync();
                    // configTwilio may be null here, in which case TestSmsConnection returns
                    // false.
                    return await TestSmsConnection(configTwilio, sms, smsTo);
                }
            }
            catch (Exception e)
            {
                Log.Error("Reason: Failed to get Serenity Twilio configuration", e);
            }
            return false;
        }

        /// <summary>
        /// Works like TestSmtpConnection: copies the number, account id, token and SMS flag onto
        /// the config object in place, then validates by sending to smsTo. Returns false on null
        /// arguments or on an exception.
        /// </summary>
        private async Task<bool> TestSmsConnection(ISerConfigTwilio configTwilio, TwilioModel twilioModel,
                                                   string               smsTo)
        {
            var blRslt = false;
            try
            {
                if (configTwilio != null && twilioModel != null)
                {

                    configTwilio.FromNumber   = twilioModel.FromNumber;
                    configTwilio.ActSID       = twilioModel.AccountSID;
                    configTwilio.AuthToken    = twilioModel.AuthToken;
                    configTwilio.IsSmsEnabled = twilioModel.IsSmsEnabled;
                    
                    return await configTwilio.ValidateSmsServer(smsTo);
                }
            }
            catch (Exception e)
            {
                Log.Error("Reason: Failed to validate twilio test connection", e);
            }

            return blRslt;
        }

        /// <summary>
        /// Prefers the cluster's time config. The general system config is asked only when the
        /// cluster config is null.
        /// </summary>
        private async Task<ISerConfigTime> GetSerConfigTimeAsync()
        {
            var cts = SerSystemCancellationTokenSource;
            try
            {
                var serCluster = await GetSerSystem(cts).GetConfigVxClusterAsync();
                
                if (serCluster != null)
                {
                    return await serCluster.GetConfigTimeAsync();
                }
                
                // A second GetSerSystem call with the same token source is made for the fallback.
                var serConfig = await GetSerSystem(cts).GetConfigAsync();

                if (serConfig != null)
                {
                    return await serConfig.GetConfigTimeAsync();
                }
            }
            catch (Exception e)
            {
                Log.Error("Reason: Failed to get Serenity time configuration", e);
            }

            return null;
        }

        /// <summary>
        /// There is no null check on serConfig; a null config throws inside the try, and the catch
        /// turns that into a null result.
        /// </summary>
        private async Task<ISerConfigBookmark> GetSerConfigBookmarkAsync()
        {
            var cts = SerSystemCancellationTokenSource;
            try
            {
                var serConfig = await GetSerSystem(cts).GetConfigAsync();

                return await serConfig.GetConfigBookmarkAsync();
            }
            catch (Exception e)
            {
                Log.Error("Reason: Failed to get Serenity Config.Bookmark", e);
            }

            return null;
        }

        /// <summary>
        /// Export config is only requested when the config reports export links. A null config or a
        /// config without links is logged at info level and gives null.
        /// </summary>
        private async Task<ISerConfigExport> GetSerConfigExportAsync()
        {
            var cts = SerSystemCancellationTokenSource;
            try
            {
                var serConfig = await GetSerSystem(cts).GetConfigAsync();

                if (serConfig == null)
                {
                    Log.Info("SerConfig is null");
                }
                else if (serConfig.HasExportLinks)
                {
                    return await serConfig.GetConfigExportAsync();
                }
                else
                {
                    Log.Info("Config has no export links");
                }
            }
            catch (Exception e)
            {
                Log.Error("Reason: Failed to get Serenity Config.Export", e);
            }

            return null;
        }

        /// <summary>
        /// Exports come straight from the system object, not from the config, with the same
        /// catch-and-return-null handling.
        /// </summary>
        private async Task<ISerExports> GetExportSettingsAsync()
        {
            var cts = SerSystemCancellationTokenSource;
            try
            {
                return await GetSerSystem(cts).GetExportsAsync();
            }
            catch (Exception e)
            {
                Log.Error("Reason: Failed to get Serenity Exports", e);
            }

            return null;
        }

        /// <summary>
        /// Gated on HasResourceMetaLink the same way the export helper is gated on HasExportLinks;
        /// this catch logs without the exception object.
        /// </summary>
        private async Task<ISerConfigResourceMeta> GetSerConfigResourceMetaAsync()
        {
            var cts = SerSystemCancellationTokenSource;
            try
            {
                var serConfig = await GetSerSystem(cts).GetConfigAsync();

                if (serConfig == null)
                {
                    Log.Info("SerConfig is null");
                }
                else if (serConfig.HasResourceMetaLink)
                {
                    return await serConfig.GetConfigResourceMetaAsync();
                }
                else
                {
                    Log.Info("Config has no export links");
                }
            }
            catch
            {
                Log.Error("Reason: Failed to get Serenity Config.ResourceMeta");
            }

            return null;
        }

        /// <summary>
        /// This method is used to create certificate data content
        /// </summary>
        /// <param name="filePath">the certificate file path</param>
        /// <param name="password">the password of the certificate</param>
        /// <returns>certificate data content</returns>
        private MultipartFormDataContent GetCertDataContent(string filePath, string password)
        {
            // The result always has a password part. The certificate file part is added first, and
            // only when the path is not blank and the file exists; otherwise the content holds
            // only the password.
            var result = new MultipartFormDataContent();
            if (!string.IsNullOrWhiteSpace(filePath) && File.Exists(filePath))
            {
                // The whole certificate file is read into memory at once.
                var fileContent = new ByteArrayContent(File.ReadAllBytes(filePath));
                fileContent.Headers.Add(CONTENT_TYPE_KEY, CONTENT_TYPE_CERT);
                fileContent.Headers.Add(CONTENT_DISPOSITION, string.Format(CONTENT_DISPOSITION_FILE_FORMAT, Path.GetFileName(filePath)));
                // The part name is the bare file name wrapped in double quotes.
                result.Add(fileContent, $"\"{Path.GetFileName(filePath)}\"");
            }

            var passwordContent = new StringContent(password);
            // StringContent sets its own text Content-Type by default. Clearing the headers first
            // leaves the type and disposition added below as the only ones.
            passwordContent.Headers.Clear();
            passwordContent.Headers.Add(CONTENT_TYPE_KEY, CONTENT_TYPE_TEXT);
            passwordContent.Headers.Add(CONTENT_DISPOSITION, CONTENT_DISPOSITION_PASSWORD);
            result.Add(passwordContent);
            return result;
        }

        /// <summary>
        ///  This method is used to update the list of privileges.
        /// </summary>
        /// <param name="roleDetails">Role details to add the privilege.</param>
        /// <param name="permissions">List of permissions assigned to the user.</param>
        /// <returns>A list of <see cref="PermissionId"/> for which permissions were not assigned and unassigned.</returns>
        private async Task<IList<PermissionId>> UpdateRolePrivileges(ISerRole roleDetails, IList<DrareDorPermissionSchemaModel> permissions)
        {
            // Gathers the ids of every delete, add or update that fails. An id can appear twice,
            // because the update step still runs for a permission whose add failed.
            IList<PermissionId> failedPrivileges = new List<PermissionId>();

            var cts = SerSystemCancellationTokenSource;

            // Snapshot of the role's privileges before any changes. The add loop below checks
            // against this same list, not a fresh read.
            var existingPrivileges = roleDetails.Privileges;

            if(existingPrivileges != null)
            {
                // Deletions run in descending order of the permission id's name.
                var sortedPrivileges = existingPrivileges
                        .ToList()
                        .OrderByDescending(details => details.PermissionId.ToString())
                        .ToList();

                // Awaited before deletions begin; its return value is not used here.
                await GetAllPermissionSchemaAsync();

                foreach (var assignedPrivilege in sortedPrivileges)
                {
                    try
                    {
                        // A privilege is deleted when no requested permission's PrivilegeValue
                        // string parses to its PermissionId. For example, if the role has A and B
                        // and the request holds only A, B is deleted.
                        if (!permissions.Any(permision => permision.PrivilegeValue.GetEnumFromStringValue<PermissionId>().Equals(assignedPrivilege.PermissionId)))
                        {
                            // A failed or throwing delete is recorded and the loop goes on with
                            // the next privilege.
                            if (!await assignedPrivilege.DeleteAsync())
                            {
                                Log.Debug("Failed to delete the assigned privilege details.");
                                failedPrivileges.Add(assignedPrivilege.PermissionId);
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        Log.DebugException("Error occurred while deleting the assigned privilege details.", exception);
                        failedPrivileges.Add(assignedPrivilege.PermissionId);
                    }
                }
            }

            // The privilege links are fetched once and reused for every add below.
            var privileges = await roleDetails.GetPrivilegeLinksAsync();

            foreach (var permissionDetails in permissions)
            {
                // A privilege is added when the role had no privilege list or lacks this id. This
                // check compares Privilege.PermissionId, while the delete check above parses
                // PrivilegeValue.
                if (existingPrivileges is null || !existingPrivileges.Any(privilege => privilege.PermissionId.Equals(permissionDetails.Privilege.PermissionId)))
                {
                    try
                    {
                        //Add a new privilege
                        var serPriv = new SerNewPrivilege();

                        serPriv.PermissionId = permissionDetails.Privilege.PermissionId;
                        // New privileges start at priority 250. UpdatePrivilegeDetails then
                        // compares this with the requested priority and saves the requested value
                        // if they differ.
                        serPriv.Priority     = 250;

                        var privilegeResult = await privileges.AddPrivilege(serPriv);

                        if (!privilegeResult.IsSuccess)
                        {
                            Log.Debug("Failed to add the privilege details.");
                            failedPrivileges.Add(permissionDetails.Privilege.PermissionId);
                        }
                    }
                    catch (Exception e)
                    {
                        Log.DebugException("Error occurred while adding the privilege details.", e);
                        failedPrivileges.Add(permissionDetails.Privilege.PermissionId);
                    }
                }

                // Runs for every requested permission, new or already present, so flags, priority
                // and resources are applied after any add.
                if (!await UpdatePrivilegeDetails(roleDetails, permissionDetails))
                {
                    failedPrivileges.Add(permissionDetails.Privilege.PermissionId);
                }
            }

            return failedPrivileges;
        }

        /// <summary>
        /// This method is used to update the details of a privilege.
        /// </summary>
        /// <param name="role">Role details to update the privilege.</param>
        /// <param name=" permission">Details of the privilege to update.</param>
        /// <returns>true on success or false on any failure.</returns>
        private async Task<bool> UpdatePrivilegeDetails(ISerRole role, DrareDorPermissionSchemaModel permission)
        {
            // When the role has no privilege with this id, nothing is changed and the method
            // reports success.
            var updated = true; // prematurely set the status to true to succeed

            // The role's privileges are read fresh, with resource counts, and matched by
            // permission id.
            var assignedPrivilege = (await role.GetSerPrivilegesWithResourceCountAsync())
                                    .FirstOrDefault(privilege => privilege.PermissionId.Equals(permission.Privilege.PermissionId));

            if (assignedPrivilege != null)
            {
                // This early return fires only when neither side is restricted, neither excludes
                // restricted resources, and the priority is unchanged. In that case there is
                // nothing to save and resources are not touched.
                if (!permission.Privilege.Restricted && !assignedPrivilege.Restricted &&
                    !permission.Privilege.ExcludeRestricted && !assignedPrivilege.ExcludeRestricted && permission.Privilege.Priority == assignedPrivilege.Priority)
                {
                    return updated;
                }

                // All three values are copied even when only one of them differs.
                assignedPrivilege.Restricted = permission.Privilege.Restricted;
                assignedPrivilege.ExcludeRestricted = permission.Privilege.ExcludeRestricted;
                assignedPrivilege.Priority = permission.Privilege.Priority;

                // Resources are only touched when this save succeeds; otherwise false is returned.
                updated = (await assignedPrivilege.SaveAsync()).IsSuccess;

                if (updated)
                {
                    // Read again after saving so the resource step sees the saved Restricted flag,
                    // which decides whether existing resources are unlinked.
                    assignedPrivilege = (await role.GetSerPrivilegesWithResourceCountAsync()).FirstOrDefault(privilege => privilege.PermissionId.Equals(permission.Privilege.PermissionId));
                    updated = await UpdatePrivilegeResources(assignedPrivilege, permission);

                    if(!updated)
                    {
                        Log.Debug("Failed to update the resources of the privilege.");
                    }
                }
                else
                {
                    Log.Debug("Failed to update the privilege.");
                }
            }

            return updated;
        }

        /// <summary>
        /// This method is used to update the resources of a privilege.
        /// </summary>
        /// <param name="privilege">privilege to update.</param>
        /// <param name="permission">permission details to update the privilege resources.</param>
        /// <returns>true on success or false on any failure</returns>
        private async Task<bool> UpdatePrivilegeResources(ISerPrivilege privilege, DrareDorPermissionSchemaModel permission)
        {
            // Only the first restriction string is used. With no restrictions the privilege's
            // resources are left alone and the result is true.
            var updated = true;

            var restrictions = permission.Restrictions?.FirstOrDefault();

            if (restrictions != null)
            {
                updated = await UpdatePrivilegeResources(privilege, permission.Privilege.Resources, restrictions);
            }

            return updated;
        }

        /// <summary>
        /// This method is used to update the resources of a privilege.
        /// </summary>
        /// <param name="privilege">privilege to update.</param>
        /// <param name="updatedResources">list of sources to update.</param>
        /// <param name="restrictions">restrictions of the sources to update</param>
        /// <returns>true on success or false on any failure</returns>
        private async Task<bool> UpdatePrivilegeResources(ISerPrivilege privilege, IList<DrareDorResourceModel> updatedResources, string restrictions)
        {
            // Stays false if anything in the try throws.
            var updated = false;

            try
            {
                var unlinkedSources = new List<string>();
                bool isUnlinkedSuccessfully = true;
                bool isLinkedSuccessfully = true;
                var existingSources = new List<ISerResource>();

                // Existing resources are read only for a restricted privilege; for an unrestricted
                // one nothing is unlinked.
                if (privilege.Restricted)
                {
                    await privilege.GetResources(
                        page =>
                        {
                            existingSources.AddRange(page.Data);
                            return true;
                        }
                    );

                    foreach (var source in existingSources)
                    {
                        // An existing resource is unlinked when the updated list is null or holds
                        // no entry with its id. For example, existing {r1, r2} and updated {r2,
                        // r3} unlinks r1.
                        if (updatedResources == null || !updatedResources.Any(item => item?.ResourceId.Equals(source.ResourceId) ?? false))
                        {
                            unlinkedSources.Add(source.ResourceId);
                        }
                    }
                }

                if (unlinkedSources.Count > 0)
                {
                    //Unlink the resources of the privilege.
                    isUnlinkedSuccessfully = await privilege.UnLinkResource(unlinkedSources, restrictions);

                }

                // Null entries and empty ids are dropped; resourceIds is null when
                // updatedResources is null.
                var resourceIds = updatedResources?.Select(source => source?.ResourceId ?? string.Empty).Where(str => !str.IsNullOrEmpty()).ToList();

                // The count is taken on updatedResources, not resourceIds, so a list of only null
                // entries links an empty id list. Every requested id is linked, including ones
                // already linked: r2 and r3 in the example above.
                if (updatedResources?.Count > 0)
                {
                    //Link the new list of resources to the privilege.
                    isLinkedSuccessfully = await privilege.LinkResource(resourceIds, restrictions);

                }
                // Success needs both steps to succeed; a step that did not run counts as a
                // success.
                updated = (isLinkedSuccessfully && isUnlinkedSuccessfully);
            }
            catch (Exception exception)
            {
                Log.Error("Failed to update the resources of the privilege.", exception);
                updated = false;
            }

            return updated;
        }
        #endregion
    }
}
