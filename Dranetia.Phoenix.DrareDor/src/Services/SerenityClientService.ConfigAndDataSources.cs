/*
 * Reads and writes system settings (the company name on the license, analytic resolution, LDAP and
 * SMTP) and looks up data sources, tags and data storages. It reaches the Serenity system and
 * repository objects through GetSerSystem and GetSerRepository, passing the shared
 * SerSystemCancellationTokenSource. Each public method wraps its remote calls in a try/catch that
 * logs the failure and returns a fallback value such as false, null, an empty list or a default
 * SerenityResponse, so callers see failures only through those values and the log. Analytic
 * settings go through GetSerAnalyticConfigAsync, which picks the system or a device configuration
 * depending on whether a device id is given. Data source lookups hand a PageCallbackHelper to
 * GetAllDataSourcesAsync or GetAllSerDataSourcesAsync, and storage assignments first resolve the
 * storage through GetDataStorage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using Dranetia.Phoenix.Common.Components.TagSelector;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using static Dranetia.Phoenix.Common.Extensions.StringExtensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Tabs.Config;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Resources;
using Dranetia.Serenity.Utils;

using DataSourceType = Dranetia.Serenity.Interfaces.DataSourceType;

namespace Dranetia.Phoenix.DrareDor.Services
{
    /// <summary>
    /// Provides Serenity Service Client functions on Vx site.
    /// </summary>
    public abstract partial class SerenityClientService : ISerenityClientService, IClientService
    {
        /// <inheritdoc />
        public async Task<bool> CanSetCompanyNameAsync()
        {
            // Starts false, so a missing license or any failure during the lookup reports that the
            // company name cannot be set.
            var result = false;
            var cts = SerSystemCancellationTokenSource;

            try
            {
                var license = await GetSerSystem(cts).GetLicenseAsync();
                // A null license falls through to false.
                result = license?.CanSetCompanyName ?? false;
            }
            catch (Exception e)
            {
                Log.WarnException("Failed to check if we can set the company name on the system", e);
            }
            return result;
        }

        /// <inheritdoc />
        public async Task<bool> SetCompanyNameAsync(string companyName)
        {
            var result = false;
            var cts = SerSystemCancellationTokenSource;

            try
            {
                var license = await GetSerSystem(cts).GetLicenseAsync();
                // The name is only written while the license has no company name yet; a license
                // whose Company_Name already holds text leaves result false without any call.
                if (license != null && string.IsNullOrWhiteSpace(license.Company_Name))
                {
                    // result carries whatever SetCompanyName reports.
                    result = await license.SetCompanyName(companyName);
                }
            }
            catch (Exception e)
            {
                Log.WarnException("Failed to set the company name", e);
            }

            return result;
        }


        public async Task<bool> SetAnalyticConfigAsync(ConfigAnalyticModel analyticModel,
            string deviceId = null)
        {
            bool result = false;

            _ = SerSystemCancellationTokenSource;

            try
            {
                // GetSerAnalyticConfigAsync returns null rather than throwing when the lookup
                // fails. A null here makes the next assignment throw, which is caught below and
                // leaves result false.
                var serConfig = await GetSerAnalyticConfigAsync(deviceId);
                // Only XResolution is copied from the model; every other setting on the fetched
                // configuration is saved back as it was read.
                serConfig.XResolution = analyticModel.XResolution;
                var analyticResponse = await serConfig.SaveAsync();
                result = analyticResponse;
            }
            catch (Exception ex)
            {
                Log.Error("Reason: Failed to set analytic config. Site: " + _siteManager.SelectedSite.Address, ex);
            }
            return result;
        }

        public async Task<ConfigAnalyticModel> GetAnalyticConfigAsync(
            string deviceId = null)
        {
            try
            {
                // A null configuration, already logged inside GetSerAnalyticConfigAsync, makes the
                // property read throw. The caller then gets null, and the same failure can appear
                // in the log more than once.
                var serAnalyticConfig = await GetSerAnalyticConfigAsync(deviceId);
                return new ConfigAnalyticModel()
                {
                    XResolution = serAnalyticConfig.XResolution,
                };
            }
            catch (Exception e)
            {
                Log.Error("Reason: Failed to get Serenity analytic configuration", e);
            }
            return null;
        }

        /// <summary>
        /// Gets the serenity system configuration.
        /// </summary>
        /// <returns>The Serenity System analytic configuration.</returns>
        private async Task<ISerConfigAnalytic> GetSystemSerAnalyticConfigAsync()
        {
            var cts = SerSystemCancellationTokenSource;
            try
            {

                // A null config is turned into an exception so it takes the same
                // log-and-return-null path as a failed call.
                var systemConfig = await GetSerSystem(cts).GetConfigAsync();
                if(systemConfig == null)
                {
                    throw new Exception("GetConfigAsync() returned null.");
                }
                return await systemConfig.GetAnalyticConfigAsync();
            }
            catch (Exception e)
            {
                Log.Error("Reason: Failed to get Serenity analytic configuration", e);
            }
            return null;
        }

        /// <summary>
        /// Gets the serenity device or system configuration.
        /// </summary>
        /// <param name="deviceId">The device identifier or null for system level settings.</param>
        /// <returns>The Serenity Device configuration or if the device id was null then the system configuration.</returns>
        private async Task<ISerConfigAnalytic> GetSerAnalyticConfigAsync(string deviceId = null)
        {
            ISerConfigAnalytic retval = null;

            try
            {
                // A null or empty deviceId selects the system-level analytic configuration; any
                // other value loads that device and asks it for its own configuration.
                if (deviceId.IsNullOrEmpty())
                {
                    retval = await GetSystemSerAnalyticConfigAsync();
                }
                else
                {
                    var serDevice = await GetDeviceAsync(deviceId);
                    if (serDevice == null)
                    {
                        // Throwing here sends a missing device to the shared catch, which logs it
                        // and returns null.
                        throw new Exception("GetDeviceAsync() returned null.");
                    }

                    retval = await serDevice.GetSerAnalyticConfigAsync();
                }

                // Both branches end here, so a null from either source is logged with one message;
                // the method then returns null instead of throwing.
                if (retval == null)
                {
                    throw new Exception("GetSerAnalyticConfigAsync() returned null.");
                }
            }
            catch (Exception ex)
            {
                Log.Error("Reason: Failed to get Serenity analytic configuration", ex);
            }

            return retval;
        }

        public async Task<SerenityResponse> SetLdapConfigAsync(
            LdapModel ldapModel)
        {
            SerenityResponse response = null;

            try
            {
                var serLdapConfig = await GetSerLdapConfigAsync();

                // A null LDAP configuration skips the save, and the method returns the fallback
                // response below.
                if (serLdapConfig != null)
                {
                    // Every field of the model is copied, including the search password, so the
                    // saved LDAP configuration fully reflects ldapModel.
                    serLdapConfig.BaseDn = ldapModel.BaseDn;
                    serLdapConfig.Enabled = ldapModel.Enabled;
                    serLdapConfig.LdapUsersAndRoles = ldapModel.LdapUsersAndRoles;
                    serLdapConfig.ObjectClasses = ldapModel.ObjectClasses;
                    serLdapConfig.SearchAttributes = ldapModel.SearchAttributes;
                    serLdapConfig.SearchDn = ldapModel.SearchDn;
                    serLdapConfig.SearchDnPassword = ldapModel.SearchDnPassword;
                    serLdapConfig.ServerName = ldapModel.ServerName;
                    serLdapConfig.ServerPort = ldapModel.ServerPort;
                    serLdapConfig.ServerTlsEnabled = ldapModel.IsServerTlsEnabled;
                    serLdapConfig.SingleSignOnDomain = ldapModel.ActiveDirectoryDomain;
                    serLdapConfig.SingleSignOnEnabled = ldapModel.IsSingleSignOnEnabled;
                    serLdapConfig.TwoStageBinding = ldapModel.TwoStageBinding;
                    serLdapConfig.VxRootDn = ldapModel.VxRootDn;
                    serLdapConfig.VxSystemDn = ldapModel.VxSystemDn;
                    response = await serLdapConfig.SaveAsync();
                }
            }
            catch (Exception ex)
            {
                Log.Error($"Reason:Failed to set license details", ex);
            }

            // Callers always get a non-null response; after a skipped save or an exception it is a
            // new SerenityResponse built with false and two nulls.
            return response ?? new SerenityResponse(false, null, null);
        }

        public async Task<bool> SetSmtpConfigAsync(
            DrareDorSmtpModel smtpModel)
        {
            bool result = false;

            _ = SerSystemCancellationTokenSource;

            try
            {
                var serSmtpConfig = await GetSerSmtpConfigAsync();

                // As with the LDAP setter, a null SMTP configuration leaves result false and
                // nothing is saved.
                if (serSmtpConfig != null)
                {
                    serSmtpConfig.FromAddress = smtpModel.FromAddress;
                    serSmtpConfig.Host = smtpModel.Host;
                    serSmtpConfig.Password = smtpModel.Password;
                    serSmtpConfig.Username = smtpModel.Username;
                    serSmtpConfig.IsSmtpsEnabled = smtpModel.IsSmtpsEnabled;
                    serSmtpConfig.ValidateCert = smtpModel.ValidateCert;
                    serSmtpConfig.Timeout = smtpModel.Timeout;
                    serSmtpConfig.Port = smtpModel.Port;

                    var response = await serSmtpConfig.SaveAsync();
                    result = response;
                }
            }
            catch (Exception ex)
            {
                Log.Error($"Reason:Failed to set SMTP config from the VX site " +
                          $"with Ip address {_siteManager.SelectedSite.Address}", ex);
            }

            return result;
        }

        /// <inheritdoc />
        public virtual async Task<IList<AddDeviceResponseType>> AddDevices(
            IList<DiscoverSingleHostModel> hostList, Action<AddDeviceResponseType> deviceFoundCallback)
        {
            // Each host becomes one search entry. Convert.ToInt32 throws for a port it cannot
            // convert, and because there is no try block here the exception reaches the caller.
            var searchList = new List<SerDeviceSearch>();
            foreach (var host in hostList)
            {
                var serDeviceSearch = new SerDeviceSearch()
                {
                    DriverType = host.SelectedDriver?.Type,
                    Username = host.Username,
                    Password = host.Password,
                    Port = Convert.ToInt32(host.Port),
                    Host = host.Host
                };

                searchList.Add(serDeviceSearch);
            }

            // The discovery runs with both flags false against the built list.
            await DoDiscovery(false, false, searchList, SerSystemCancellationTokenSource);

            // The returned list is always empty, whatever the discovery found.
            return new AddDeviceResponseType[0];
        }

        /// <inheritdoc />
        public async Task<SerenityResponse> CommissionDevices(IList<string> idList)
        {
            var cts = SerSystemCancellationTokenSource;
            
            SerenityResponse response = null;
            try
            {
                // When not authenticated, no call is made and the method returns null, the same
                // value it returns on failure.
                if (IsAuthenticated)
                {
                    // A null license makes this line throw; the exception is caught, logged, and
                    // null is returned.
                    response = await (await GetSerSystem(cts).GetLicenseAsync()).CommissionDevicesAsync(idList);
                }
            }
            catch (Exception ex)
            {
                Log.WarnException(ex);
                Log.Debug("Failed to commission the device(s) to the Vx System");
            }

            return response;
        }

        /// <inheritdoc />
        public async Task<DrareDorDataSourceModel> GetDataSource(string dataSourceId)
        {
            try
            {
                // Page size 1 with no page callback, because only the first matching source is
                // wanted.
                var pageCallbackHelper = new PageCallbackHelper<DrareDorDataSourceModel>(
                    _dispatcher, null, 1, DispatcherPriority.Background, true);

                // The arguments are, in order: no cancellation, no tag filter, the requested id,
                // the helper, page size 1, embedded storage details, unrestricted aggregated
                // devices, and any data source type.
                var dataSources = await GetAllDataSourcesAsync
                (
                    default,
                    null,
                    dataSourceId,
                    pageCallbackHelper,
                    1,
                    true,
                    false,
                    DataSourceType.Unknown
                );

                // A null or empty result gives null, and so does any exception.
                return dataSources?.FirstOrDefault();
            }
            catch (Exception ex)
            {
                Log.DebugException("Exception occurred while getting data sources", ex);
            }

            return null;
        }

        /// <inheritdoc />
        public async Task<ISerDataSource> GetSerDataSource(string dataSourceId,
            bool restrictAggregatedDevices = true)
        {
            try
            {
                // Unlike GetDataSource, restrictAggregatedDevices comes from the caller and
                // defaults to true.
                var pageCallbackHelper = new PageCallbackHelper<ISerDataSource>(
                    _dispatcher, null, 1, DispatcherPriority.Background, true);

                var dataSources = await GetAllSerDataSourcesAsync
                (
                    default,
                    dataSourceId,
                    pageCallbackHelper,
                    1,
                    true,
                    restrictAggregatedDevices
                );

                return dataSources?.FirstOrDefault();
            }
            catch (Exception ex)
            {
                Log.DebugException("Exception occurred while getting data sources", ex);
            }

            return null;
        }

        /// <inheritdoc />
        public async Task<IList<DrareDorDataSourceModel>> GetDataSources(
            CancellationToken cancelToken, IList<ITagModel> tagFilter = null,
            Action<IList<DrareDorDataSourceModel>> pageCallback = null,
            bool embedDataStorageDetails = true, bool restrictAggregatedDevices = true,
            DataSourceType type = DataSourceType.Unknown)
        {
            // The whole fetch runs on a thread-pool task tied to cancelToken. If the token is
            // already cancelled, the task never starts and awaiting it throws instead of returning
            // a list.
            return await Task.Run(async () =>
            {
                IList<DrareDorDataSourceModel> dataSources = new List<DrareDorDataSourceModel>();
                
                try
                {
                    // The helper gets pageCallback and DISPLAY_PAGE_SIZE, and the using block
                    // disposes it whether the fetch finishes or fails.
                    using (var pageCallbackHelper = new PageCallbackHelper<DrareDorDataSourceModel>(
                        _dispatcher, pageCallback, DISPLAY_PAGE_SIZE, DispatcherPriority.Background, false))
                    {
                        var retval = await GetAllDataSourcesAsync
                        (
                            cancelToken,
                            tagFilter,
                            null,
                            pageCallbackHelper,
                            DISPLAY_PAGE_SIZE,
                            embedDataStorageDetails,
                            restrictAggregatedDevices,
                            type
                        );

                        // Exceptions inside the fetch, including cancellation, are caught below,
                        // so the caller gets an empty list rather than an error.
                        dataSources.AddRange(retval);
                    }
                }
                catch (Exception ex)
                {
                    Log.DebugException("Exception occurred while getting data sources", ex);
                }

                return dataSources;
            }, cancelToken);
        }

        /// <inheritdoc />
        public async Task<IList<TagModel>> GetTags()
        {
            var cts = SerSystemCancellationTokenSource;

            try
            {
                // Unauthenticated calls log the site address and return null rather than an empty
                // list.
                if (IsAuthenticated)
                {
                    var tagList = await GetSerRepository(cts).Tags.GetAll();
                    // ToList<TagModel> types the list by the base class so it matches the declared
                    // return type.
                    return tagList.Select(serTag => new DrareDorTagModel(serTag)).ToList<TagModel>();
                }
                else
                {
                    Log.Error("Not authenticated with Vx system with ip address : "
                        + _siteManager.SelectedSite.Address + ".");
                }
            }
            catch (Exception ex)
            {
                Log.Error("Exception occurred while getting all tags.", ex);
            }
            return null;
        }

        public async Task<DrareDorTagModel> GetTagAsync(string tagId)
        {
            var cts = SerSystemCancellationTokenSource;

            DrareDorTagModel tag = null;
            try
            {
                // When not authenticated, no lookup happens and tag stays null.
                if (IsAuthenticated)
                {
                    var tagList = await GetSerRepository(cts).Tags.GetAll();
                    // If no tag has a matching ID, FirstOrDefault yields null, and that null is
                    // passed to the DrareDorTagModel constructor.
                    tag = new DrareDorTagModel(tagList.FirstOrDefault(serTag => serTag.ID == tagId));
                }
            }
            catch (Exception ex)
            {
                Log.Error("Exception occurred while getting all tags.", ex);
            }
            return tag;
        }

        public async Task<List<DrareDorDataStorageModel>> GetAllDataStorages
            (bool includeEdge = false, bool restrictAggregatedDevices = false)
        {
            var cts = SerSystemCancellationTokenSource;
            var storageList = new List<DrareDorDataStorageModel>();

            try
            {
                // The first argument is null; includeEdge and restrictAggregatedDevices are passed
                // through unchanged.
                var dataStorageList = await GetSerRepository(cts).GetDataStoragesAsync
                    (null, includeEdge, restrictAggregatedDevices);

                foreach (var dataStorage in dataStorageList)
                {
                    // A storage without an embedded device gets a null device model; otherwise the
                    // device is wrapped together with the selected site's SystemId.
                    DrareDorDeviceModel deviceModel = null;
                    if (dataStorage.EmbeddedDevice != null)
                    {
                        deviceModel = new DrareDorDeviceModel
                            (_siteManager.SelectedSite.SystemId, dataStorage.EmbeddedDevice);
                    }

                    GetSerSystem(cts);
                    var dataStorageModel = new DrareDorDataStorageModel(dataStorage, deviceModel);

                    // Items are added one at a time, so an exception part-way through returns the
                    // storages converted so far rather than an empty list.
                    storageList.Add(dataStorageModel);
                }
            }
            catch (Exception ex)
            {
                Log.Error("Exception occurred while getting the data storage details.", ex);
            }

            return storageList;
        }

        public async Task<bool> IsDataStorageReadOnly(string dataStorageId)
        {
            // False is returned both for a missing storage and on failure, so callers cannot tell
            // those cases apart from a writable storage.
            var isReadOnly = false;
            try
            {
                var dataStorage = await GetDataStorage(dataStorageId);

                if (dataStorage != null)
                {
                    isReadOnly = dataStorage.IsReadonly;
                }
                else
                {
                    Log.Error("Unable to get the datastorage by id");
                }
            }
            catch (Exception ex)
            {
                Log.Error("Exception occurred while checking if the data storage is read-only", ex);
            }
            return isReadOnly;
        }

        public async Task<bool> AssignDeviceToDataStorage(string dataStorageId,
            List<string> deviceIds)
        {
            var cts = SerSystemCancellationTokenSource;

            var result = false;
            try
            {
                var dataStorage = await GetDataStorage(dataStorageId);

                if (dataStorage != null)
                {
                    // result is whatever the storage reports; a missing storage or an exception
                    // leaves it false.
                    result = await dataStorage.AssignDevicesAsync(deviceIds);
                }
                else
                {
                    Log.Error("Failed to map the devices with data storage.");
                }
            }
            catch (Exception ex)
            {
                Log.Error("Exception occurred while getting the data storage details.", ex);
            }

            return result;
        }

        public async Task<SerenityResponse> AssignDataSourceToDataStorage(string dataStorageId,
            DrareDorDataSourceModel dataSource)
        {
            // Runs on a thread-pool task with no cancellation token, so the caller cannot cancel
            // it.
            return await Task.Run(async () =>
            {
                var cts = new CancellationTokenSource();

                // This default SerenityResponse is what callers get when the storage is missing or
                // a call throws.
                SerenityResponse response = new SerenityResponse();

                try
                {
                    var dataStorage = await GetDataStorage(dataStorageId);

                    if (dataStorage != null)
                    {
                        // The single data source is sent under its device's SiteDeviceId; a data
                        // source with a null Device throws here and is caught below.
                        var dataSourceIDs = new List<string> { dataSource.DataSourceID };
                        response = await dataStorage.AssignDataSourceAsync
                            (dataSource.Device.SiteDeviceId, dataSourceIDs);
                    }
                    else
                    {
                        Log.Error("Failed to map the devices with data storage.");
                    }
                }
                catch (Exception ex)
                {
                    Log.Error("Exception occurred while getting the data storage details.", ex);
                }

                return response;
            });
        }

        public async Task<SerenityResponse> AssignDataSourcesToDataStorage(
            string dataStorageId,
            IList<DrareDorDataSourceModel> dataSources)
        {
            // As in the single-source version, this default is returned when the storage is
            // missing or anything fails.
            var response = new SerenityResponse();

            try
            {
                var dataStorage = await GetDataStorage(dataStorageId);

                if (dataStorage != null)
                {
                    var serAssignments = new SerNewDeviceAssignments()
                    {
                        Assignments = new List<ISerNewDeviceAssignment>()
                    };

                    // Each data source becomes its own assignment holding one id, even when
                    // several share a device. Two sources on device "D1" produce two entries for
                    // "D1", not one entry with two ids.
                    foreach (var source in dataSources)
                    {
                        var siteDeviceID = source.Device.SiteDeviceId;
                        var ids = new List<string>();

                        ids.Add(source.DataSourceID);

                        serAssignments.Assignments.Add(new SerNewDeviceAssignment(siteDeviceID)
                        {
                            DataSourceIDs = ids
                        });
                    }

                    // All assignments go in a single call; an empty dataSources list still sends
                    // an empty Assignments list.
                    response = await dataStorage.AssignDataSourcesAsync(serAssignments);
                }
                else
                {
                    Log.Error("Failed to map the devices with data storage.");
                }
            }
            catch (Exception ex)
            {
                Log.Error("Exception occurred while getting the data storage details.", ex);
            }

            return response;
        }
    }
}
