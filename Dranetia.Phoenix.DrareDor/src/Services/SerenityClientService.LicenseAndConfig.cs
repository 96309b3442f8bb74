/*
 * Wraps calls to the Serenity system object for roles, the permission schema, licenses, LDAP, SMTP
 * and server configuration, diagnostics, data storage names and the data sources linked to a
 * schedule. Most methods pass the shared SerSystemCancellationTokenSource to GetSerSystem, fetch a
 * Ser* object and either convert it into a DrareDor or Phoenix model or run an operation on it.
 * Every method catches exceptions, logs them and returns a fallback: null, false, an empty string
 * or list, or a failed SerenityResponse built from a SerenityException. The server-configuration
 * methods first check HasConfigPermission. SetRecorderConfiguration and
 * RenameDeviceDataStorageAsync both rename storage through RenameDataStorageAsync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Tabs.Config;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using Dranetia.Phoenix.DrareDor.Tabs.User;
using Dranetia.Serenity.Exceptions;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Serenity.Resources;
using Dranetia.Serenity.Utils;

namespace Dranetia.Phoenix.DrareDor.Services
{
    public abstract partial class SerenityClientService : ISerenityClientService, IClientService
    {
        /// <summary>
        /// Looks up roles by id through GetRolesWithPrivilegesAsync, passing null as the first
        /// argument, and wraps the first match in a DrareDorRoleModel. It then replaces that
        /// model's AssignedPrivileges with privileges fetched together with their resource counts.
        /// Returns null when no role comes back or the role lookup throws.
        /// </summary>
        public async System.Threading.Tasks.Task<DrareDorRoleModel> GetRoleByIdWithPrivilegeDetails(string roleId)
        {
            // Stays null when the lookup yields no roles or fails.
            DrareDorRoleModel roleDetails = null;

            var cancellationToken = SerSystemCancellationTokenSource;
            try
            {
                IList<ISerRole> iSerRoles = await GetSerSystem(cancellationToken).GetRolesWithPrivilegesAsync(null, roleId);
                // A null or empty list leaves roleDetails null.
                if (iSerRoles != null && iSerRoles.Any())
                {
                    // Only the first returned role is used.
                    ISerRole iSerRole = iSerRoles.FirstOrDefault();
                    roleDetails = new DrareDorRoleModel(iSerRole);
                    // The inner try keeps a privilege failure from discarding the role model built
                    // above. If the fetch throws, the constructor's privileges stay. If adding
                    // throws partway through, the list holds only the entries added so far.
                    try
                    {
                        var privileges = await iSerRole.GetSerPrivilegesWithResourceCountAsync();
                        // Cleared before adding so the fetched privileges replace whatever the
                        // model constructor put there instead of being appended to it.
                        roleDetails.AssignedPrivileges.Clear();
                        privileges.ForEach(privilege => { roleDetails.AssignedPrivileges.Add(new DrareDorPrivilege(privilege)); });
                    }
                    catch (Exception ex)
                    {
                        Log.DebugException($"Error occurred while getting privilege details.", ex);
                    }
                }
            }
            catch (Exception e)
            {
                // The message reads _siteManager.SelectedSite.Address, so a selected site has to
                // be set when this handler runs.
                Log.Error($"Reason:Failed to get roles from the VX site with Ip address {_siteManager.SelectedSite.Address}", e);
            }

            return roleDetails;
        }

        /// <summary>
        /// Reads the permission schema from the roles link and wraps it in a
        /// DrareDorPermissionSchemaModel, with -1, an empty string and null as the other
        /// constructor arguments. Returns null when the link is null or any call throws.
        /// </summary>
        public async System.Threading.Tasks.Task<DrareDorPermissionSchemaModel> GetAllPermissionSchemaAsync()
        {
            DrareDorPermissionSchemaModel permissionSchema = null;
            try
            {
                var cancellationToken = SerSystemCancellationTokenSource;
                ISerRoles roleLink = await GetSerSystem(cancellationToken).GetRolesLinksAsync();
                if (roleLink != null)
                {
                    var serverPermissionSchema = await roleLink.GetPermissionSchemaAsync();
                    permissionSchema = new DrareDorPermissionSchemaModel(serverPermissionSchema, -1, "", null);
                }
            }
            catch (Exception ex)
            {
                Log.Error($"Failed to get the permission schema from Vx System", ex);
            }

            return permissionSchema;
        }

        /// <summary>
        /// Adds the role to the user found by name. Returns true only when the user is found, the
        /// auth object is non-null and AddRole reports success. Returns false in every other case,
        /// including exceptions.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> AssignRole(string userName, string roleId)
        {
            var cancellationToken = SerSystemCancellationTokenSource;
            try
            {
                ISerUser iSerUser = await GetSerSystem(cancellationToken).GetUsersByNameAsync(userName);
                if (null != iSerUser)
                {
                    // Cast to the concrete SerUserAuth, unlike RemoveRole, which works through the
                    // interface. Any other ISerUserAuth implementation makes the cast throw
                    // InvalidCastException, which the catch logs before the method returns false.
                    var userAuth = (SerUserAuth) await iSerUser.GetUserAuthAsync();
                    // && short-circuits, so AddRole is never called on a null auth object.
                    return userAuth != null && await userAuth.AddRole(roleId);
                }
            }
            catch (Exception e)
            {
                Log.Error($"Reason:Failed to assign role to the user in the VX site with Ip address {_siteManager.SelectedSite.Address}", e);
            }
            return false;
        }

        /// <summary>
        /// Mirrors AssignRole: true only when the user and the auth object exist and RemoveRole
        /// succeeds; false otherwise.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> RemoveRole(string userName, string roleId)
        {
            var cancellationToken = SerSystemCancellationTokenSource;
            try
            {
                ISerUser iSerUser = await GetSerSystem(cancellationToken).GetUsersByNameAsync(userName);
                if (null != iSerUser)
                {
                    ISerUserAuth serUserAuth = await iSerUser.GetUserAuthAsync();
                    return serUserAuth != null && await serUserAuth.RemoveRole(roleId);
                }
            }
            catch (Exception e)
            {
                Log.Error($"Reason:Failed to remove role from the user in the VX site with Ip address {_siteManager.SelectedSite.Address}", e);
            }
            return false;
        }

        /// <summary>
        /// The null-conditional chain returns null when either the license or its LicenseSup is
        /// absent. ToModel converts whatever is present.
        /// </summary>
        public async System.Threading.Tasks.Task<LicenseSupModel> GetLicenseSupAsync()
        {
            var cancellationToken = SerSystemCancellationTokenSource;
            LicenseSupModel licenseSupModel = null;
            try
            {
                var iSerLicense = await GetSerSystem(cancellationToken).GetLicenseAsync();
                var licenseSup = iSerLicense?.LicenseSup;
                licenseSupModel = licenseSup?.ToModel();
            }
            catch (Exception e)
            {
                Log.Error($"Reason:Failed to get license details", e);
            }
            return licenseSupModel;
        }

        /// <summary>
        /// Never returns null. The list is empty when the license or its feature list is missing or
        /// empty, or when the license fetch throws. An exception in the middle of the loop keeps
        /// the features converted before it.
        /// </summary>
        public async System.Threading.Tasks.Task<IList<FeatureModel>> GetLicenseDetailsAsync()
        {
            var cancellationToken = SerSystemCancellationTokenSource;
            IList<FeatureModel> featureModelList = new List<FeatureModel>();
            try
            {
                var iSerLicense = await GetSerSystem(cancellationToken).GetLicenseAsync();
                if (iSerLicense?.Features != null && iSerLicense.Features.Count > 0)
                {
                    foreach (var feature in iSerLicense.Features)
                    {
                        var featureModel = feature.ToModel();
                        featureModelList.Add(featureModel);
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error($"Reason:Failed to get license details", e);
            }
            return featureModelList;
        }

        /// <summary>
        /// A SerenityException becomes a failed SerenityResponse that carries the server's code,
        /// HTTP code and message for the caller. Any other exception, including one from a null
        /// license object, returns null.
        /// </summary>
        public async System.Threading.Tasks.Task<SerenityResponse> UploadLicenseFile(string fileName)
        {
            var cancellationToken = SerSystemCancellationTokenSource;
            SerenityResponse response = null;
            try
            {
                var iSerLicense = await GetSerSystem(cancellationToken).GetLicenseAsync();
                response = await iSerLicense.UploadLicenseFile(fileName);
            }
            catch (SerenityException se)
            {
                Log.WarnException("Reason:Failed to upload license file", se);
                // Returning from inside the catch skips the final return, so callers get this
                // error response and never a null.
                return new SerenityResponse() { Code = se.Code, HttpCode = se.HttpCode, IsSuccess = false, Message = se.Message };
            }
            catch (Exception e)
            {
                Log.Error("Reason:Failed to upload license file", e);
            }
            return response;
        }

        /// <summary>
        /// GetSerLdapConfigAsync is called without the token, and ToModel converts the result.
        /// Returns null when no configuration exists or the call throws.
        /// </summary>
        public async System.Threading.Tasks.Task<LdapModel> GetLdapConfigAsync()
        {
            LdapModel ldapModel = null;
            var cancellationToken = SerSystemCancellationTokenSource;
            try
            {
                var iSerConfigLdap = await GetSerLdapConfigAsync();
                ldapModel = iSerConfigLdap?.ToModel();
            }
            catch (Exception e)
            {
                Log.Error("Reason: Failed to get LDAP configuration", e);
            }
            return ldapModel;
        }

        /// <summary>
        /// Copies the retention value and each load entry's type and percent from the device's
        /// Serenity diagnostic into plain models. Returns null when there is no diagnostic or when
        /// the fetch itself throws.
        /// </summary>
        public async System.Threading.Tasks.Task<DiagnosticModel> GetDiagnosticModelAsync(string deviceId)
        {
            DiagnosticModel diagnosticModel = null;
            try
            {
                var serDiagnostic = await GetSerDiagnostic(deviceId);
                if (serDiagnostic != null)
                {
                    diagnosticModel = new DiagnosticModel();
                    DiagnosticRetentionModel recentModel = new DiagnosticRetentionModel();
                    // DiagnosticRetention is read without a null check. The model has already been
                    // assigned above, so if this line or the loop throws, the method returns that
                    // model with its remaining properties unset.
                    recentModel.Retention = serDiagnostic.DiagnosticRetention.Retention;
                    diagnosticModel.DiagnosticRetention = recentModel;
                    List<DiagnosticLoadModel> loadModel = new List<DiagnosticLoadModel>();
                    foreach (var diagsLoad in serDiagnostic.DiagnosticLoad)
                    {
                        DiagnosticLoadModel load = new DiagnosticLoadModel();
                        load.LoadType = diagsLoad.LoadType;
                        load.Percent = diagsLoad.Percent;

                        loadModel.Add(load);
                    }
                    // Order is kept, so two server load entries produce a two-element list in the
                    // same sequence.
                    diagnosticModel.DiagnosticLoad = loadModel;
                }
            }
            catch (Exception e)
            {
                Log.Error("Reason: Failed to get diagnostic information", e);
            }
            return diagnosticModel;
        }

        public async System.Threading.Tasks.Task<DrareDorSmtpModel> GetSmtpConfigAsync()
        {
            DrareDorSmtpModel smtpModel = null;
            var cancellationToken = SerSystemCancellationTokenSource;
            try
            {
                var iSerConfigSmtp = await GetSerSmtpConfigAsync();
                // A new model is created and filled through Update only when a configuration is
                // returned; otherwise the method returns null.
                if (iSerConfigSmtp != null)
                {
                    smtpModel = new DrareDorSmtpModel();
                    smtpModel.Update(iSerConfigSmtp);
                }
            }
            catch (Exception e)
            {
                Log.Error("Reason: Failed to get smtp configuration", e);
            }
            return smtpModel;
        }

        /// <summary>
        /// Reads the server configuration only when the user has config permission. Lacking
        /// permission, or after an exception, it still returns a DrareDorConfigServerModel built
        /// from null, so callers never receive null.
        /// </summary>
        public async System.Threading.Tasks.Task<DrareDorConfigServerModel> GetConfigServerAsync()
        {
            DrareDorConfigServerModel configurationDetails = null;
            try
            {
                ISerConfigServer configServer = null;
                var cancellationToken = SerSystemCancellationTokenSource;
                var iSerSystem = GetSerSystem(cancellationToken);
                if (iSerSystem.HasConfigPermission)
                {
                    ISerConfig iSerConfig = await iSerSystem.GetConfigAsync();
                    configServer = await iSerConfig.GetConfigServerAsync();
                }
                // Runs even when permission is missing, in which case the model is built from a
                // null configServer.
                configurationDetails = new DrareDorConfigServerModel(configServer);
            }
            catch (Exception e)
            {
                Log.Error("Failed to get Config.Server details", e);
            }
            // The ?? operator covers the exception path, where configurationDetails is still null.
            return configurationDetails ?? new DrareDorConfigServerModel(null);
        }

        /// <summary>
        /// Copies the HTTP, HTTPS and RTSP ports and the reverse-DNS flag onto the server
        /// configuration, then saves it. Returns true only when SaveAsync does. Missing permission,
        /// a missing configuration and exceptions all return false and are logged only at debug
        /// level.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> UpdateConfigServerAsync(DrareDorConfigServerModel serverInfo)
        {
            try
            {
                var cancellationToken = SerSystemCancellationTokenSource;
                var iSerSystem = GetSerSystem(cancellationToken);
                if (iSerSystem.HasConfigPermission)
                {
                    ISerConfig iSerConfig = await iSerSystem.GetConfigAsync();
                    var iSerConfigServer = await iSerConfig.GetConfigServerAsync();
                    if (iSerConfigServer != null)
                    {
                        // serverInfo is not null-checked, so a null argument throws here and ends
                        // in the debug-logged false.
                        iSerConfigServer.HttpPort = serverInfo.HttpPort;
                        iSerConfigServer.HttpsPort = serverInfo.HttpsPort;
                        iSerConfigServer.RtspPort = serverInfo.RtspPort;
                        iSerConfigServer.ReverseDnsLookup = serverInfo.ReverseDnsLookup;
                        return await iSerConfigServer.SaveAsync();
                    }
                    Log.Debug("Failed to get Config.Server details");
                }
                else
                {
                    Log.Debug("User doesn't have access permission to get Config.Server details");
                }

            }
            catch (Exception e)
            {
                Log.DebugException("Failed to save the Config.Server details", e);
            }
            return false;
        }

        /// <summary>
        /// Follows the same permission check and configuration lookup as UpdateConfigServerAsync.
        /// The result is the IsSuccess flag of the restart response. It stays false when permission
        /// or the configuration is missing, or when a call throws.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> RestartServer()
        {
            var result = false;
            try
            {
                var cancellationToken = SerSystemCancellationTokenSource;
                var iSerSystem = GetSerSystem(cancellationToken);
                if (iSerSystem.HasConfigPermission)
                {
                    ISerConfig iSerConfig = await iSerSystem.GetConfigAsync();
                    var iSerConfigServer = await iSerConfig.GetConfigServerAsync();
                    if (iSerConfigServer != null)
                    {
                        result = (await iSerConfigServer.RestartServer()).IsSuccess;
                    }
                    else
                    {
                        Log.Debug("Failed to get Config.Server details");
                    }

                }
                else
                {
                    Log.Debug("User doesn't have access permission to get Config.Server details");
                }

            }
            catch (Exception e)
            {
                Log.Error("Failed to restart the server.", e);
            }
            return result;
        }

        /// <summary>
        /// Returns an empty string, never null, when the license is missing, the name is blank or
        /// whitespace, or the fetch throws.
        /// </summary>
        public async System.Threading.Tasks.Task<string> GetCompanyNameAsync()
        {
            var companyName = string.Empty;
            var cancellationToken = SerSystemCancellationTokenSource;
            try
            {
                ISerLicense iSerLicense = await GetSerSystem(cancellationToken).GetLicenseAsync();
                if (!string.IsNullOrWhiteSpace(iSerLicense?.Company_Name))
                {
                    companyName = iSerLicense.Company_Name;
                }
            }
            catch (Exception e)
            {
                Log.WarnException("Failed to get the company name", e);
            }
            return companyName;
        }

        /// <summary>
        /// Renames the system's own device and saves it. The result is SaveAsync's outcome. It is
        /// false when the device lookup returns null or an exception occurs.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> UpdateSystemDeviceNameAsync(string name)
        {
            var result = false;
            var cancellationToken = SerSystemCancellationTokenSource;
            try
            {
                var iSerSystem = GetSerSystem(cancellationToken);
                if (iSerSystem.HasDeviceLink)
                {
                    var iSerDevice = await iSerSystem.GetSystemDeviceAsync();
                    if (iSerDevice != null)
                    {
                        iSerDevice.Name = name;
                        result = (await iSerDevice.SaveAsync());
                        if (!result)
                        {
                            Log.Error("Reason: Failed to rename device name of system.");
                        }
                    }
                }
                else
                {
                    // A system without a device link has nothing to rename, so this counts as
                    // success.
                    result = true;
                }
            }
            catch (Exception e)
            {
                Log.WarnException("Failed to set device name to system.", e);
            }
            return result;
        }

        /// <summary>
        /// Finds the device's data storage and hands its ID to RenameDataStorageAsync. A null
        /// device or storage throws, and the catch returns false.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> RenameDeviceDataStorageAsync(string deviceId, string newName)
        {
            try
            {
                var device = await GetDeviceAsync(deviceId);
                ISerDataStorage dataStorage = await device.GetDataStorageAsync();
                return await RenameDataStorageAsync(dataStorage.ID, newName);
            }
            catch (Exception e)
            {
                Log.WarnException("Failed to rename Device DataStorage", e);
            }
            return false;
        }

        public async System.Threading.Tasks.Task<bool> RenameDataStorageAsync(string dataStorageId, string newName)
        {
            try
            {
                var iSerDataStorage = await GetDataStorage(dataStorageId);
                // A storage that is not found or cannot be edited falls through to return false
                // without any log entry.
                if (iSerDataStorage != null && iSerDataStorage.CanEdit)
                {
                    iSerDataStorage.Name = newName;
                    var serenityResponse = await iSerDataStorage.SaveAsync();
                    // The save result is logged when false and returned either way.
                    if (!serenityResponse)
                    {
                        Log.Error("Reason:Failed to rename DataStorage");
                    }

                    return serenityResponse;
                }
            }
            catch (Exception e)
            {
                Log.WarnException("Failed to rename DataStorage", e);
            }
            return false;
        }


        public async System.Threading.Tasks.Task<bool> SetRecorderConfiguration(ConfigVxStorageModel configVxStorage)
        {
            // A null model returns false at once, before any server call.
            if (configVxStorage == null)
            {
                return false;
            }
            try
            {
                // Rename DataStorage first and then sent configuration
                await RenameDataStorageAsync(configVxStorage.DataStorageId, configVxStorage.RecorderName);
                // The rename result is ignored, so the configuration is sent even if the rename
                // returned false.
                var device = await GetDeviceAsync(configVxStorage.DeviceId);
                // The return value reflects only the configuration call.
                return await device.SetConfigureVxStorageAsync(configVxStorage);
            }
            catch (Exception e)
            {
                Log.WarnException("Failed to configure VxStorage", e);
            }
            return false;
        }

        /// <summary>
        /// Calls auto-activation only when the license has a non-null feature list; otherwise the
        /// response stays null. A SerenityException becomes a failed response carrying the server's
        /// details. Other exceptions, including a null autoActivationModel, return null.
        /// </summary>
        public async System.Threading.Tasks.Task<SerenityResponse> AutoActivateLicenseAsync(AutoActivationModel autoActivationModel)
        {
            SerenityResponse response = null;
            var cancellationToken = SerSystemCancellationTokenSource;
            IList<FeatureModel> featureModelList = new List<FeatureModel>();
            try
            {
                var iSerLicense = await GetSerSystem(cancellationToken).GetLicenseAsync();
                if (iSerLicense?.Features != null)
                {
                    response = await iSerLicense.AutoActivateLicenseAsync(autoActivationModel.Count, autoActivationModel.ActivationId,autoActivationModel.LicenseServer);
                }
            }
            catch (SerenityException se)
            {
                Log.WarnException($"Reason:Failed to auto activate license", se);
                return new SerenityResponse() { Code = se.Code, HttpCode = se.HttpCode, IsSuccess = false, Message = se.Message };
            }
            catch (Exception e)
            {
                Log.Error($"Reason:Failed to auto activate license", e);
            }
            return response;
        }

        /// <summary>
        /// Manual activation with a count and an activation id. A SerenityException is mapped to a
        /// failed response the same way as in auto-activation. Other exceptions are logged at warn
        /// level and return null.
        /// </summary>
        public async System.Threading.Tasks.Task<SerenityResponse> ActivateLicenseAsync(LicenseActivationModel licenseActivation)
        {
            SerenityResponse response = null;
            var cancellationToken = SerSystemCancellationTokenSource;
            IList<FeatureModel> featureModelList = new List<FeatureModel>();
            try
            {
                var iSerLicense = await GetSerSystem(cancellationToken).GetLicenseAsync();
                response = await iSerLicense.ActivateLicenseAsync(licenseActivation.Count, licenseActivation.ActivationId);
            }
            catch (SerenityException se)
            {
                Log.WarnException($"Reason:Failed to activate manual license", se);

                return new SerenityResponse() { Code = se.Code, HttpCode = se.HttpCode, IsSuccess = false , Message = se.Message };
            }
            catch (Exception e)
            {
                Log.WarnException($"Reason:Failed to activate manual license", e);
            }
            return response;
        }

        /// <summary>
        /// Finds the first license feature whose ActivationId equals the argument and requests its
        /// manual license request file, passing the license in as well. Returns null when no
        /// feature matches or anything throws.
        /// </summary>
        public async System.Threading.Tasks.Task<ISerByteArray> GetManualLicenseRequestFileAsync(string activationId)
        {
            var cancellationToken = SerSystemCancellationTokenSource;
            IList<FeatureModel> featureModelList = new List<FeatureModel>();
            try
            {
                var iSerLicense = await GetSerSystem(cancellationToken).GetLicenseAsync();
                var iSerFeature = iSerLicense.Features.FirstOrDefault(feature => feature.ActivationId == activationId);
                if (iSerFeature != null)
                {
                    return await iSerFeature.GetManualLicenseRequestFileAsync(iSerLicense);
                }
            }
            catch (Exception e)
            {
                Log.WarnException("Reason:Failed to get manual license binary data", e);
            }
            return null;
        }

        /// <summary>
        /// Builds one model for each data source linked to the schedule found by name and id.
        /// Sources with an embedded device get a DrareDorDeviceModel for siteId plus a false flag;
        /// the others are built from the data source alone. Failures return the list as far as it
        /// got, which may be empty.
        /// </summary>
        public async System.Threading.Tasks.Task<IList<DrareDorDataSourceModel>> GetScheduleDataSources(string scheduleName, string scheduleId, string siteId)
        {
            var cancellationToken = SerSystemCancellationTokenSource;
            IList<DrareDorDataSourceModel> datasourceList = new List<DrareDorDataSourceModel>();
            try
            {
                ISerSchedule iSchedule = await GetSerSystem(cancellationToken).GetScheduleByNameAsync(scheduleName, scheduleId);
                // If no schedule is found, ?. produces a null task. Awaiting it throws
                // NullReferenceException, which the catch logs, and the method returns the
                // still-empty list.
                var dataSourceList = await iSchedule?.GetLinkedDataSources();
                foreach (ISerDataSource iSerDataSource in dataSourceList)
                {
                    DrareDorDeviceModel deviceModel = null;
                    if (iSerDataSource.EmbeddedDevice != null)
                    {
                        deviceModel = new DrareDorDeviceModel(siteId, iSerDataSource.EmbeddedDevice);                        
                        datasourceList.Add(new DrareDorDataSourceModel(iSerDataSource, deviceModel, false));
                    }
                    else
                    {
                        datasourceList.Add(new DrareDorDataSourceModel(iSerDataSource));
                    }
                    
                }
            }
            catch (Exception ex)
            {
                Log.Error($"Reason:Failed to get linked resources of the schedule", ex);
            }
            return datasourceList;
        }
                        
        /// <summary>
        /// Passes the id list to the schedule's LinkDataSource. Any exception, including one from a
        /// schedule that was not found, ends in false.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> LinkScheduleDataSources(string scheduleName, string scheduleId, List<string> dataSourceList)
        {
            var cancellationToken = SerSystemCancellationTokenSource;
            bool result = false;
            try
            {
                ISerSchedule iSchedule = await GetSerSystem(cancellationToken).GetScheduleByNameAsync(scheduleName, scheduleId);
                result = await iSchedule.LinkDataSource(dataSourceList);
            }
            catch (Exception ex)
            {
                Log.Error($"Reason:Failed to get link resources to the schedule", ex);
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Mirrors LinkScheduleDataSources but calls UnLinkDataSource, with the same false result
        /// on any exception.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> UnLinkScheduleDataSources(string scheduleName, string scheduleId, List<string> dataSourceList)
        {
            var cancellationToken = SerSystemCancellationTokenSource;
            bool result = false;
            try
            {
                ISerSchedule iSchedule = await GetSerSystem(cancellationToken).GetScheduleByNameAsync(scheduleName, scheduleId);
                result = await iSchedule.UnLinkDataSource(dataSourceList);
            }
            catch (Exception ex)
            {
                Log.Error($"Reason:Failed to get unlink resources to the schedule", ex);
                result = false;
            }
            return result;
        }
    }
}
