/*
 * Wraps the Serenity client API for system configuration and aggregated-member work: database
 * backups, bookmark settings, media gateway devices, cluster layout and nodes, member systems,
 * certificate links, and LDAP and SMTP checks. Each call reads the shared
 * SerSystemCancellationTokenSource and gets the system object through GetSerSystem. It then walks
 * down to a configuration or member object, either through permission and null checks or directly,
 * and calls it. Most failures are caught, logged and turned into a neutral result: false, null, 0
 * or a failure response. GetMemberByIdAndOrHostAsync is the common lookup that AddMember,
 * EditMember, DeleteMember and RefreshMember use to find the server-side member before acting on
 * it.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using Dranetia.Phoenix.DrareDor.Utils;
using Dranetia.Serenity;
using Dranetia.Serenity.Enums;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Utils;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Serenity.Resources;
using System.Collections.Generic;
using ClusterAvailabilityMode = Dranetia.Serenity.Enums.ClusterAvailabilityMode;

using DeviceType = Dranetia.Serenity.Interfaces.DeviceType;

namespace Dranetia.Phoenix.DrareDor.Services
{
    public abstract partial class SerenityClientService : ISerenityClientService, IClientService
    {
        /// <summary>
        /// Tries to run the unscheduled DB backup process
        /// </summary>
        public async Task<bool> ExecuteUnscheduledBackup()
        {
            // Captured once so every GetSerSystem call in this method uses the same token source.
            var serSystemCancellationTokenSource = SerSystemCancellationTokenSource;

            try
            {
                var serSystem = GetSerSystem(serSystemCancellationTokenSource);

                // Config permission is checked before any config request. Without it the method
                // only logs and returns false, and it never reaches the backup object.
                if (serSystem.HasConfigPermission)
                {
                    var serConfig = await serSystem.GetConfigAsync();

                    if (serConfig != null)
                    {
                        var serDbBackups = await serConfig.GetDbBackupsAsync();
                        if (serDbBackups != null)
                        {
                            // The trigger result is passed straight back. Every other path,
                            // including a null config, a null backup object or an exception, ends
                            // at the final return false.
                            return await serDbBackups.TriggerDbBackup();
                        }

                        Log.Debug("Failed to get database backup configuration");
                    }
                }
                else
                {
                    Log.Debug("User doesn't have access permission to get system configuration details");
                }
            }
            catch (Exception e)
            {
                Log.Error("Reason: Failed to validate database storage location", e);
            }

            return false;
        }


        /// <summary>
        /// Validats the DB Backup file path
        /// </summary>
        public async Task<bool> CheckDbBackupStorageLocationAsync(DbBackupsModel dbBackupsModel, string networkStoragePassword)
        {
            // A null model cannot be validated, so the method returns false before any server call
            // is made.
            if(dbBackupsModel == null)
            {
                return false;
            }
                
            var serSystemCancellationTokenSource = SerSystemCancellationTokenSource;

            try
            {
                var serSystem = GetSerSystem(serSystemCancellationTokenSource);

                // Follows the same permission, config and backup-object chain as
                // ExecuteUnscheduledBackup. Only the final action differs.
                if (serSystem.HasConfigPermission)
                {
                    var serConfig = await serSystem.GetConfigAsync();

                    if (serConfig != null)
                    {
                        var serDbBackups = await serConfig.GetDbBackupsAsync();
                        if (serDbBackups != null)
                        {
                            // The actual test is delegated, so this method only decides whether a
                            // backup object could be reached.
                            return await TestDbBackupStoragePathConnection(serDbBackups, dbBackupsModel, networkStoragePassword);
                        }

                        Log.Debug("Failed to get database backup configuration");
                    }
                }
                else
                {
                    Log.Debug("User doesn't have access permission to get system configuration details");
                }
            }
            catch (Exception e)
            {
                Log.Error("Reason: Failed to validate database storage location", e);
            }

            return false;
        }

        private async Task<bool> TestDbBackupStoragePathConnection(ISerDbBackups serDbBackups, DbBackupsModel dbBackupsModel, string networkStoragePassword)
        {
            try
            {
                // Both arguments are rechecked here because this helper catches its own exceptions
                // and returns false instead of throwing on nulls.
                if (serDbBackups != null && dbBackupsModel != null)
                {
                    // Copies the user's unsaved settings onto the fetched backup object in place,
                    // so the server validates what the user entered rather than the stored
                    // settings.
                    serDbBackups.UpdateFromModel(dbBackupsModel);
                    // Assigned after UpdateFromModel, so ValidateStoragePath sees this separately
                    // supplied password whatever the update wrote.
                    serDbBackups.Password = networkStoragePassword;
                    return await serDbBackups.ValidateStoragePath();
                }
            }
            catch (Exception e)
            {
                Log.Error("Reason: Failed to validate database backup storage location", e);
            }

            return false;
        }

        /// <summary>
        /// Gets the bookmark configuration
        /// </summary>
        public async Task<ConfigBookmarkModel> GetConfigBookmarkAsync()
        {
            // Stays null when the bookmark object is missing or an exception occurs, so callers
            // must handle a null model.
            ConfigBookmarkModel configBookmarkModel = null;
            try
            {
                var sbookmark = await GetSerConfigBookmarkAsync();
                if(sbookmark != null)
                {
                    // AutoUnlockDays of 0 or less means auto-unlock is off, and the day count is
                    // then shown as 30. For example, 0 gives IsAutoUnlockEnabled false with 30
                    // days, while 7 gives true with 7 days. Retention is not given a default: a
                    // RetentionLimitDays of 0 gives IsRetentionEnabled false and RetentionDays 0.
                    configBookmarkModel = new ConfigBookmarkModel()
                    {
                        IsConfigurable = sbookmark.CheckEditLinkAvailability(),
                        IsAutoUnlockEnabled = sbookmark.AutoUnlockDays > 0,
                        AutoUnlockDays = sbookmark.AutoUnlockDays > 0 ? sbookmark.AutoUnlockDays : 30,
                        IsRetentionEnabled = sbookmark.RetentionLimitDays > 0,
                        RetentionPolicy = sbookmark.RetentionPolicy,
                        RetentionDays = sbookmark.RetentionLimitDays,
                        IsDeleteAfterRecordingAvailable = sbookmark.IsDeleteAfterRecordingAvailable()
                    };
                }
            }
            catch (Exception e)
            {
                Log.WarnException("Failed to get bookmarks auto_unlock", e);
            }

            return configBookmarkModel;
        }

        /// <summary>
        /// Adds a media gateway device using the Media Gateway Address
        /// </summary>
        public async Task<bool> AddMediaGatewayDevice(string serverAddress, bool autoCommission = true)
        {
            // Blank or whitespace-only addresses are rejected up front, so no device request is
            // ever built for them.
            if (string.IsNullOrWhiteSpace(serverAddress))
            {
                return false;
            }

            var serSystemCancellationTokenSource = SerSystemCancellationTokenSource;

            try
            {
                // A new GUID is generated for each call, so repeated calls with the same address
                // produce separate device requests.
                var serNewDevice = new SerNewDevice
                {
                    Id = Guid.NewGuid().ToString(),
                    DeviceType = DeviceType.MG,
                    AutoCommission = autoCommission
                };

                // The Vx system is 5.1 or greater, which requires the 'host' property rather than 'ip'
                if (IsSerenityVersionAtLeast(SerConstants.SERENITY_VERSION_51))
                {
                    serNewDevice.Host = serverAddress;
                }
                else
                {
                    serNewDevice.Ip = serverAddress;
                }

                var sadAddMediaGateway = GetSerSystem(serSystemCancellationTokenSource);
                var response = await sadAddMediaGateway.AddDevice(serNewDevice);

                // A null response counts as failure, like a response whose IsSuccess is false.
                return response?.IsSuccess ?? false;
            }
            catch (Exception ex)
            {
                Log.Error("Failed to add media gateway to the Vx System", ex);
            }

            return false;
        }

        /// <summary>
        /// Set new cluster configuration
        /// </summary>
        public async Task<ConfigResponse> SetNewClusterConfig(ClusterAvailabilityMode availabilityMode, IList<string> hosts, IList<string> vxDbNodes, string mgTranscast, string vxCoreVIP, string vxMediaGatewayVIP)
        {
            var serSystemCancellationTokenSource = SerSystemCancellationTokenSource;

            try
            {
                // If the cluster configuration object is null, the code falls through to the
                // failure response at the end instead of returning null.
                var serSetNewClusterConfig = await GetSerSystem(serSystemCancellationTokenSource).GetConfigVxClusterAsync();
                if (serSetNewClusterConfig != null)
                {
                    var result = await serSetNewClusterConfig.SetNewConfig(availabilityMode, hosts, vxDbNodes, mgTranscast, vxCoreVIP, vxMediaGatewayVIP);
                    // A null result from SetNewConfig is replaced with a failed ConfigResponse, so
                    // callers always get a non-null object to check.
                    if (result == null)
                    {
                        result = new ConfigResponse();
                        result.IsSuccess = false;
                    }

                    return result;
                }
            }
            catch (Exception writeEx)
            {
                Log.Error("Reason: Failed to set new cluster configuration.", writeEx);
            }

            var err = new ConfigResponse();
            err.IsSuccess = false;
            return err;
        }

        /// <summary>
        /// Add cluster nodes
        /// </summary>
        public async Task<ConfigResponse> AddNewClusterNodes(IList<string> nodes, IList<string> vxdb)
        {
            var cfgResponse = new ConfigResponse();

            // The early exit only happens when both lists are non-null and empty. If either list
            // is null, `?.Any() == false` is false, so the call still goes to the server. For
            // example, nodes = null with vxdb empty is not rejected here.
            if (nodes?.Any() == false && vxdb?.Any() == false)
            {
                cfgResponse.IsSuccess = false;
                return cfgResponse;
            }

            var serSystemCancellationTokenSource = SerSystemCancellationTokenSource;

            try
            {
                var serSystem = await GetSerSystem(serSystemCancellationTokenSource).GetConfigVxClusterAsync();
                if (serSystem != null)
                {
                    // The server's response is returned as is, so its IsSuccess and any message
                    // come from the cluster call.
                    return await serSystem.AddNewNodes(nodes, vxdb);
                }
            }
            catch (Exception e)
            {
                Log.Error("Reason: Failed to add new nodes to the cluster.", e);
            }

            // Reached when the cluster config is null or the call threw. The response made at the
            // top is reused as the failure result.
            cfgResponse.IsSuccess = false;
            return cfgResponse;
        }

        /// <summary>
        /// Get the total count of members connected to Vx System
        /// </summary>
        public async Task<int> GetMembersCountAsync()
        {
            var serSystemCancellationTokenSource = SerSystemCancellationTokenSource;
            int count = 0;

            try
            {
                // On an exception, count stays 0. A caller cannot tell a failed request from a
                // system with no members.
                count = await GetSerSystem(serSystemCancellationTokenSource).GetMembersCountAsync();

                return count;
            }
            catch (Exception ex)
            {
                Log.WarnException("Reason: Unable to get the total count of members in Vx System.", ex);
            }

            return count;
        }

        /// <summary>
        /// Gets the specified Vx System member or null if not found or if there was an error getting the Vx System
        /// </summary>
        public async Task<DrareDorMemberModel> GetMemberAsync(string memberId, string hostAddress = null, int hostPort = 443)
        {
            // Returns null when no member is found, so a null result covers both not-found and
            // lookup errors.
            DrareDorMemberModel memberModel = null;

            // Uses matchBoth's default of true: with a host given, the member found by host must
            // also have this Id, or the result is null.
            var member = await GetMemberByIdAndOrHostAsync(memberId, hostAddress, hostPort);

            if(member != null)
            {
                // Wraps the Serenity member in the app's model so callers do not depend on the
                // ISerMember interface.
                memberModel = new DrareDorMemberModel(member); 
            }

            return memberModel;
        }

        /// <summary>
        /// Gets the Vx System member from the Id
        /// </summary>
        public async Task<ISerMember> GetMemberByIdAsync(string memberId)
        {
            // A null or empty Id returns null without a server call. This also makes the Id-only
            // branch of GetMemberByIdAndOrHostAsync return null when neither Id nor host is given.
            if (string.IsNullOrEmpty(memberId))
            {
                return null;
            }

            var serSystemCancellationTokenSource = SerSystemCancellationTokenSource;

            try
            {
                return await GetSerSystem(serSystemCancellationTokenSource).GetMemberByIdAsync(memberId);
            }
            catch (Exception ex)
            {
                Log.Error($"Reason:Failed to get member with Id {memberId} from the Vx System", ex);
            }

            return null;
        }

        /// <summary>
        /// Gets the Vx System member from the host information
        /// </summary>
        public async Task<ISerMember> GetMemberByHostAsync(string hostAddress, int hostPort)
        {
            // An empty host returns null without a server call. hostPort is passed through
            // unchecked.
            if (string.IsNullOrEmpty(hostAddress))
            {
                return null;
            }

            var serSystemCancellationTokenSource = SerSystemCancellationTokenSource;

            try
            {
                return await GetSerSystem(serSystemCancellationTokenSource).GetMemberByHostAsync(hostAddress, hostPort);
            }
            catch (Exception ex)
            {
                Log.Error($"Reason:Failed to get member with host address {hostAddress}:{hostPort} from the Vx System", ex);
            }

            return null;
        }

        /// <summary>
        /// Convenience method to search for the member bsaed on Id and/or host information
        /// with expected behavior if <paramref name="matchBoth"/> is true or false (defaults to 'true' if not specified)
        /// as follows:
        /// 
        /// <paramref name="matchBoth"/> == true
        ///                                     Host     |      No Host 
        /// Member   ------------------------------------+------------------
        ///  Specified            Returned Member must match both    Returned Member must match Id
        ///
        ///    Not              Returned Member must match Host           Returned Member'              
        ///  Specified              was not checked                      Id can be anything
        ///  
        /// <paramref name="matchBoth"/> == false
        ///                                     Host     |      No Host 
        /// Member   ------------------------------------+------------------
        ///  Specified            Member's Id           |    Returned Member      
        ///                    is not matched, but          must match Id.               
        ///                    host is.
        ///                    
        ///    Not           Returned Member            |    Returned Member'           
        ///  Specified             must match host record     Id can be 
        ///                                                     anything  
        ///                  
        /// </summary>
        public async Task<ISerMember> GetMemberByIdAndOrHostAsync(string memberId, string hostAddress, int hostPort, bool matchBoth = true)
        {
            // Traced cases: with a host and matchBoth true, a host match whose ID equals memberId
            // is returned, and any other ID gives null. With a host and matchBoth false, a host
            // match is returned whatever its ID, and no host match falls back to the Id lookup.
            // With no host, only the Id lookup runs.
            ISerMember member = null;

            // Check whether host was provided
            bool hostAddressProvided = string.IsNullOrEmpty(hostAddress) == false;

            // Check whether host information provided matches with Vx System with the specified port
            if (hostAddressProvided)
            {
                member = await GetMemberByHostAsync(hostAddress, hostPort);
            }

            // Confirm whether member is null (host didn't match Vx System record) 
            // and host information wasn't specified (meaning only check for specified Id)
            if (member == null && ((hostAddressProvided == false) || (matchBoth == false)))
            {
                // Check whether the specified Id matches Vx System record
                member = await GetMemberByIdAsync(memberId);
            }
            // Otherwise, if specified to match both and matching member found
            else if (matchBoth && !string.Equals(member?.ID, memberId))
            {
                // Reset since Id doesn't match specified Id (even though host does)
                member = null;
            }

            // When a host is given, matchBoth is true and the host lookup finds nothing, the Id
            // lookup is skipped and the result is null.
            return member;
        }

        /// <summary>
        /// Add the Aggregated Member (Dranetia system) from Phoenix
        /// </summary>
        public async Task<AddMemberResponseType> AddMember(DrareDorMemberModel newMember)
        {
            var serSystemCancellationTokenSource = SerSystemCancellationTokenSource;

            try
            {
                // The null check sits inside the try so that the early returns and the exceptions
                // all share the FAILED result.
                if (newMember == null)
                {
                    return AddMemberResponseType.FAILED;
                }

                // The members link object carries both the add permission and the factory for new
                // member requests, so nothing can be added without it.
                var serMembers = await GetSerSystem(serSystemCancellationTokenSource).GetMembersLinksAsync();
                if (serMembers == null)
                {
                    return AddMemberResponseType.FAILED;
                }

                if (serMembers.HasAddMemberPermission)
                {
                    var serNewMember = serMembers.GetSerNewMember();
                    serNewMember.Host = newMember.Host;
                    serNewMember.UserName = newMember.UserName;
                    serNewMember.Password = newMember.Password;
                    serNewMember.Bandwidth = newMember.Bandwidth;
                    serNewMember.Port = newMember.Port;
                    // The capability value on the model is converted to the string form the
                    // request expects, using the request object's own converter.
                    serNewMember.RtspCapability = serNewMember.RtspCapabilityToStringConverter(newMember.RtspCapability);
                    // A non-empty Id means the server created the member. An empty or null Id
                    // falls through to FAILED.
                    var memberId = await serMembers.CreateNewMember(serNewMember);
                    if (!string.IsNullOrEmpty(memberId))
                    {
                        // The Id is stored first, so the model keeps the server Id even if the
                        // re-read below finds nothing.
                        newMember.ID = memberId;

                        // Re-reads the new member by Id and host so that values set by the server,
                        // such as Name and State, are copied back onto the caller's model. ADDED
                        // is returned whether or not this re-read finds the member.
                        var member = await GetMemberByIdAndOrHostAsync(newMember.ID, newMember.Host, newMember.Port);
                        if (member != null)
                        {
                            newMember.Name = member.Name;
                            newMember.State = member.State;
                            newMember.ID = member.ID;
                            newMember.UserName = member.UserName;
                            newMember.Host = member.Host;
                            newMember.Port = member.Port;
                            newMember.Bandwidth = member.Bandwidth;
                            newMember.RtspCapability = member.RtspCapability;
                        }

                        return AddMemberResponseType.ADDED;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error($"Failed to add aggregated member system with Name {newMember.Name} to the Vx System", ex);
            }

            return AddMemberResponseType.FAILED;
        }

        /// <summary>
        /// Edit the Aggregated Member (Dranetia system) from Phoenix
        /// </summary>
        public async Task<bool> EditMember(MemberModel member, string originalHost = null, int? originalPort = null)
        {
            try
            {
                if (member == null)
                {
                    return false;
                }

                // Looks the member up by its stored host and port when these are given, since the
                // model may already hold the edited host and port. Without originalHost, an edited
                // host would not match the server record and the edit would fail as not found.
                var serMember = await GetMemberByIdAndOrHostAsync(member.ID, originalHost ?? member.Host, originalPort ?? member.Port);
                if (serMember != null)
                {
                    // Every editable field is overwritten from the model, including Password,
                    // before a single SaveAsync sends them together.
                    serMember.Bandwidth = member.Bandwidth;
                    serMember.Host = member.Host;
                    serMember.Port = member.Port;
                    serMember.RtspCapability = member.RtspCapability;
                    serMember.UserName = member.UserName;
                    serMember.Password = member.Password;

                    // The save result becomes the method's result. A lookup miss is logged and
                    // returns false.
                    var response = await serMember.SaveAsync();

                    return response;
                }
                else
                {
                    Log.Error($"Reason:Member with host address {member?.Host}:{member?.Port} doesn't exist in the Vx System");
                }
            }
            catch (Exception ex)
            {
                Log.Error($"Reason:Failed to get member with host address {member?.Host}:{member?.Port} from the Vx System ", ex);
            }

            return false;
        }

        /// <summary>
        /// Delete the Aggregated Member (Dranetia system) from Phoenix
        /// </summary>
        public async Task<DeleteMemberResponseType> DeleteMember(MemberModel memberModel)
        {
            try
            {
                if (memberModel == null)
                {
                    return DeleteMemberResponseType.FAILED;
                }

                // Id and host must both match (matchBoth default true), so a member whose host
                // matches but whose Id differs is treated as not found.
                var member = await GetMemberByIdAndOrHostAsync(memberModel.ID, memberModel.Host, memberModel.Port);
                if (member != null)
                {
                    var deleteStatus = await member.DeleteAsync();
                    
                    // A false delete status falls through to FAILED, which keeps it apart from
                    // NOT_FOUND, returned only when the lookup finds nothing.
                    if (deleteStatus)
                        return DeleteMemberResponseType.DELETED;
                }
                else
                {
                    Log.Error($"Reason:The member with Name {memberModel.Name} not found in Vx System");
                    return DeleteMemberResponseType.NOT_FOUND;
                }
            }
            catch (Exception ex)
            {
                Log.Error($"Reason:Failed to delete member with Name {memberModel.Name} from the Vx System with Ip address {_siteManager.SelectedSite.Address}", ex);
            }

            return DeleteMemberResponseType.FAILED;
        }

        /// <summary>
        /// Validates the administrator credentials for a member system
        /// </summary>
        public async Task<bool> ValidateMemberAdministratorCredentials(MemberModel memberModel)
        {
            // result stays false unless the permission check passes and the server validates the
            // credentials.
            var result = false;

            var serSystemCancellationTokenSource = SerSystemCancellationTokenSource;

            try
            {
                if (memberModel == null)
                {
                    return false;
                }

                var serMembers = await GetSerSystem(serSystemCancellationTokenSource).GetMembersLinksAsync();
                if (serMembers == null)
                {
                    return false;
                }

                // Credential validation is gated on the add-member permission, so a user without
                // it always gets false, even for correct credentials.
                if (serMembers.HasAddMemberPermission)
                {
                    result = await serMembers.ValidateMemberAdministratorCredentials(memberModel.UserName, memberModel.Password, memberModel.Host, memberModel.Port);
                }
            }
            catch (Exception ex)
            {
                Log.Error(string.Format($"Failed to validate administrator credentials for member: [Name: {memberModel.Name}, Host: {memberModel.Host}:{memberModel.Port}]."), ex);
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Refresh the Aggregated Member (Dranetia system) from Phoenix
        /// </summary>
        /// <param name="memberModel"></param>
        public async Task<bool> RefreshMember(MemberModel memberModel)
        {
            try
            {
                if (memberModel == null)
                {
                    return false;
                }

                // Uses the same Id-and-host match as DeleteMember, so a changed Id or host makes
                // the refresh fail as not found.
                var member = await GetMemberByIdAndOrHostAsync(memberModel.ID, memberModel.Host, memberModel.Port);
                if (member != null)
                {
                    // Only a true refresh result returns true. A false result and a missing member
                    // both end at the final return false.
                    if(await member.RefreshMemberSystem())
                    {
                        return true;
                    }
                }
                else
                {
                    Log.Error($"Reason:The member with Name {memberModel.Name} not found in Vx System");
                }
            }
            catch (Exception ex)
            {
                Log.Error($"Reason:Failed to refresh member with Name {memberModel.Name} for the Vx System with Ip address {_siteManager.SelectedSite.Address}", ex);
            }

            return false;
        }

        /// <summary>
        /// Tries to validate the cluster network storage path for database backup
        /// </summary>
        public async Task<bool> ValidateClusterNetworkStoragePath(NetworkStorageInfoModel networkStorageInfoModel)
        {
            // A null model returns false before any server call.
            if (networkStorageInfoModel == null)
            {
                return false;
            }

            var serSystemCancellationTokenSource = SerSystemCancellationTokenSource;

            try
            {
                // The path is validated through the cluster configuration only. When that object
                // is null, the method returns false and does not fall back to the plain system
                // config.
                var serConfigVxCluster = await GetSerSystem(serSystemCancellationTokenSource).GetConfigVxClusterAsync();
                if (serConfigVxCluster != null)
                {
                    // Path and credentials are sent as the model holds them. The server decides
                    // whether the storage location is reachable.
                    return await serConfigVxCluster.ValidateNetworkStoragePath(networkStorageInfoModel.Path, networkStorageInfoModel.Username, networkStorageInfoModel.Password);
                }
            }
            catch (Exception ex)
            {
                Log.Error("Reason: Failed to validate the cluster network storage path", ex);
            }

            return false;
        }

        /// <summary>
        /// Refresh the certification link
        /// </summary>
        public async Task RefreshCertificateLink(DrareDorSiteModel selectedSite)
        {
            try
            {
                var serSystemCancellationTokenSource = SerSystemCancellationTokenSource;
                // The token source is read inside the try here, unlike the other methods. This
                // does not change the outcome because all work sits in this one try.
                var serConfig = await GetSerSystem(serSystemCancellationTokenSource).GetConfigAsync();

                // When the config is missing or has no server links, the site's permission flags
                // are left unchanged rather than being reset.
                if (serConfig != null && serConfig.HasServerLinks)
                {
                    var serConfigServer = await serConfig.GetConfigServerAsync();

                    // A missing server config object sets both flags to false through the
                    // null-coalescing fallback.
                    selectedSite.HasCertificateConfigurationPermission = serConfigServer?.HasSetCertLink ?? false;
                    selectedSite.HasCertificateResetPermission = serConfigServer?.HasResetCertLink ?? false;
                }
            }
            catch (Exception ex)
            {
                Log.Error("Reason: Failed to refresh certification link", ex);
            }
        }

        private async Task<ISerConfigLdap> GetSerLdapConfigAsync()
        {
            var cts = SerSystemCancellationTokenSource;

            try
            {
                // Prefers the LDAP config reached through the cluster configuration, and asks the
                // plain system config only when the cluster object is null.
                var configVxCluster = await GetSerSystem(cts).GetConfigVxClusterAsync();
                if(configVxCluster != null)
                {
                    return await configVxCluster.GetLdapConfigAsync();
                }

                // GetSerSystem is called again with the same token source for the fallback path.
                var serConfig = await GetSerSystem(cts).GetConfigAsync();
                if (serConfig != null)
                {
                    return await serConfig.GetLdapConfigAsync();
                }
            }
            catch (Exception ex)
            {
                Log.Error("Reason: Failed to get Serenity ldap configuration", ex);
            }

            return null;
        }

        private async Task<ISerDiagnostic> GetSerDiagnostic(string deviceId)
        {
            var cts = SerSystemCancellationTokenSource;

            try
            {
                // The device is resolved by Id first. A null device gives a null diagnostic rather
                // than an exception.
                var serDevice = await GetDeviceAsync(deviceId);
                if (serDevice != null)
                {
                    return await serDevice.GetSerDiagnostic();
                }
            }
            catch (Exception ex)
            {
                Log.Error("Reason: Failed to get Serenity diagnostic information", ex);
            }

            return null;
        }

        private async Task<ISerConfigSmtp> GetSerSmtpConfigAsync()
        {
            var cts = SerSystemCancellationTokenSource;

            try
            {
                // SMTP settings are only read from the plain system config. There is no cluster
                // path as there is for LDAP.
                var serConfig = await GetSerSystem(cts).GetConfigAsync();
                if (serConfig != null)
                {
                    return await serConfig.GetConfigSmtpAsync();
                }
            }
            catch (Exception ex)
            {
                Log.Error("Reason: Failed to get Serenity smtp configuration", ex);
            }

            return null;
        }

        public async Task<SerenityResponse> CheckLdapConnectionAsync(LdapModel ldap, string username, string password)
        {
            var cts = SerSystemCancellationTokenSource;
            // Returned unchanged when neither config object is available, so the caller receives a
            // response with the default values of SerenityResponse.
            var serResponse = new SerenityResponse();

            try
            {
                // Uses the same cluster-first and system-config-fallback order as
                // GetSerLdapConfigAsync, but tests the connection instead of returning the config.
                var configVxCluster = await GetSerSystem(cts).GetConfigVxClusterAsync();
                if (configVxCluster != null)
                {
                    var ldapCongfig = await configVxCluster.GetLdapConfigAsync();
                    return await TestLdapConnection(ldapCongfig, ldap, username, password);
                }
                
                var serConfig = await GetSerSystem(cts).GetConfigAsync();
                if (serConfig != null)
                {
                    var ldapCongfig = await serConfig.GetLdapConfigAsync();
                    return await TestLdapConnection(ldapCongfig, ldap, username, password); 
                }
            }
            catch (Exception ex)
            {
                Log.Error("Reason: Failed to get Serenity ldap configuration", ex);
                // Exception text is copied into the response so the caller can show why the lookup
                // failed.
                serResponse.Message = ex.Message;
                serResponse.IsSuccess = false;
            }

            return serResponse;
        }

        private async Task<SerenityResponse> TestLdapConnection(ISerConfigLdap configLdap, LdapModel ldapModel, string username, string password)
        {
            var serResponse = new SerenityResponse();

            try
            {
                // A null LDAP config skips validation and returns the default response made above.
                if (configLdap != null)
                {
                    // Every model field is written onto the fetched config object before
                    // validation, so the server tests the unsaved settings. ActiveDirectoryDomain
                    // maps to SingleSignOnDomain.
                    configLdap.BaseDn = ldapModel.BaseDn;
                    configLdap.ObjectClasses = ldapModel.ObjectClasses;
                    configLdap.SearchDn = ldapModel.SearchDn;
                    configLdap.SearchDnPassword = ldapModel.SearchDnPassword;
                    configLdap.SearchAttributes = ldapModel.SearchAttributes;
                    configLdap.Enabled = ldapModel.Enabled;
                    configLdap.ServerTlsEnabled = ldapModel.IsServerTlsEnabled;
                    configLdap.LdapUsersAndRoles = ldapModel.LdapUsersAndRoles;
                    configLdap.ServerPort = ldapModel.ServerPort;
                    configLdap.ServerName = ldapModel.ServerName;
                    configLdap.TwoStageBinding = ldapModel.TwoStageBinding;
                    configLdap.VxRootDn = ldapModel.VxRootDn;
                    configLdap.VxSystemDn = ldapModel.VxSystemDn;
                    configLdap.SingleSignOnDomain = ldapModel.ActiveDirectoryDomain;
                    configLdap.SingleSignOnEnabled = ldapModel.IsSingleSignOnEnabled;

                    // username and password are the test account's credentials. They are not
                    // written onto the config object.
                    return await configLdap.ValidateLdapServer(username, password);
                }
            }
            catch (Exception ex)
            {
                Log.Error("Reason: Failed to validate Ldap test connection", ex);
                // A thrown exception, for example from a null ldapModel or the validation call, is
                // turned into a failed response that carries the exception message.
                serResponse.Message = ex.Message;
                serResponse.IsSuccess = false;
            }

            return serResponse;
        }

        public async Task<bool> CheckSmtpConnectionAsync(SmtpModel smtp, string mailTo)
        {
            var cts = SerSystemCancellationTokenSource;

            try
            {
                var serConfig = await GetSerSystem(cts).GetConfigAsync();
                if (serConfig != null)
                {
                    var serConfigSmtp = await serConfig.GetConfigSmtpAsync();
                    // The outcome of TestSmtpConnection is returned directly. A null config or an
                    // exception gives false.
                    return await TestSmtpConnection(serConfigSmtp, smtp, mailTo);
                }
            }
            catch (Exception ex)
            {
                Log.Error("Reason: Failed to get Serenity smtp configuration", ex);
            }

            return false;
        }
    }
}
