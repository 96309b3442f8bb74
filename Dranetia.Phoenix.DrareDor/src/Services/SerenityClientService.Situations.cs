/*
 * Wraps calls to a Serenity system for device and data-storage assignment, file upload and lookup,
 * situations with their audio clips and linked resources, and role privilege resources. Most
 * methods read SerSystemCancellationTokenSource, get the system through GetSerSystem, then await
 * one or more Serenity calls. Situation operations first resolve the live ISerSituation through
 * GetSituationByTypeAsync, using the model's EventType and SourceDeviceId. Most methods log
 * exceptions and return false, null or an empty or partial list instead of throwing; AddFile and
 * GetFileInfo have no catch. Paged reads feed a PageCallbackHelper, which batches items to an
 * optional callback on the dispatcher and returns everything collected from Done().
 */
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using Dranetia.Serenity;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Serenity.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace Dranetia.Phoenix.DrareDor.Services
{
    public abstract partial class SerenityClientService : ISerenityClientService, IClientService
    {
        public async Task<MapStorageDeviceResponseModel> UnassignDevicesFromDataStorage(string dataStorageId, IList<DrareDorDataSourceModel> dataSources)
        {
            // Only FailedDeviceIds and, on the two failure paths, Success are written here; a
            // device that fails does not stop the rest of the loop.
            MapStorageDeviceResponseModel reponse = new MapStorageDeviceResponseModel();

            CancellationTokenSource cts = SerSystemCancellationTokenSource;

            try
            {
                var selectedDataStorage = await GetDataStorage(dataStorageId);
                if (selectedDataStorage != null)
                {
                    // The storage's data sources are listed for the current system's ID, so only
                    // assignments on that system are considered.
                    var dataSourcesList = await selectedDataStorage.GetDataSourcesAsync(GetSerSystem(cts).ID);
                    // Keeps storage data sources that have an embedded device and whose ID appears
                    // in the requested list, then collapses them to one entry per device ID. For
                    // example, requested sources A and B on device D1 and C on D2 give D1 and D2,
                    // each unassigned once. The query is lazy and runs in the foreach below, so an
                    // exception thrown while evaluating it goes to the outer catch.
                    var assignedDevices = dataSourcesList.Where(ads => ads.EmbeddedDevice != null && dataSources.Any(ds => ds.DataSourceID == ads.ID))
                    .GroupBy(ds => ds.EmbeddedDevice.Id).Select(g => g.FirstOrDefault())
                    .Select(ds => ds.EmbeddedDevice);

                    foreach (var assignedDevice in assignedDevices)
                    {
                        try
                        {
                            // Calls the overload that takes the embedded device directly, so there
                            // is no extra device lookup per item.
                            await UnassignWithEmbeddedDeviceFromDataStorage(dataStorageId, assignedDevice);
                        }
                        catch (Exception exc)
                        {
                            // The failure is recorded by device ID, not by data source ID, so
                            // callers must map it back if they need the sources.
                            reponse.FailedDeviceIds.Add(assignedDevice.Id);
                            Log.Error("Exception occurred while unassigning the device.", exc);
                        }
                    }
                }
                else
                {
                    // A missing data storage is reported through Success = false with an empty
                    // FailedDeviceIds list.
                    reponse.Success = false;
                    Log.Error("Failed to map the devices with data storage.");
                }
            }
            catch (Exception ex)
            {
                reponse.Success = false;
                Log.Error("Exception occurred while unassigning the data sources.", ex);
            }

            return reponse;
        }
        public async Task<bool> UnassignWithEmbeddedDeviceFromDataStorage(string dataStorageId, DrareDorDataSourceModel dataSource)
        {
            // Runs on the thread pool and reads the cancellation source inside the lambda, so the
            // source current when the task starts is used.
            return await Task.Run(async () =>
            {
                CancellationTokenSource cts = SerSystemCancellationTokenSource;

                try
                {
                    // Looks the device up by the data source's SiteDeviceId without embeds; a null
                    // dataSource or Device passes a null ID rather than throwing here.
                    var device = await GetSerSystem(cts).GetDevicesAsync(dataSource?.Device?.SiteDeviceId, null, Serenity.Interfaces.DeviceEmbedOptions.NoEmbed, null, DISPLAY_PAGE_SIZE);
                    // Only the first device returned is used; the call goes to the overload that
                    // takes the device object, not back to this method.
                    await UnassignWithEmbeddedDeviceFromDataStorage(dataStorageId, device?.FirstOrDefault());

                    // True means no exception was thrown, not that a device was found; any
                    // exception yields false after logging.
                    return true;
                }
                catch (Exception ex)
                {
                    Log.Error("Exception occurred while un-assigning the data sources.", ex);
                }

                return false;
            });
        }
        public async Task<bool> UnassignDeviceFromDataStorage(string dataStorageId, DrareDorDataSourceModel dataSource)
        {
            return await Task.Run(async () =>
            {
                CancellationTokenSource cts = SerSystemCancellationTokenSource;

                try
                {
                    var device = await GetSerSystem(cts).GetDevicesAsync(dataSource?.Device?.SiteDeviceId, null, Serenity.Interfaces.DeviceEmbedOptions.NoEmbed, null, DISPLAY_PAGE_SIZE);
                    // Unlike the lookup above, this dereferences dataSource directly, so a null
                    // dataSource throws here and the catch returns false.
                    await UnassignDeviceFromDataStorage(dataStorageId, device?.FirstOrDefault(), dataSource.DataSourceID);

                    return true;
                }
                catch (Exception ex)
                {
                    Log.Error("Exception occurred while un-assigning the data sources.", ex);
                }

                return false;
            });
        }

        public async Task<IList<DrareDorDataSourceModel>> GetAssignedDataSources(string dataStorageId)
        {
            return await Task.Run(async () =>
            {
                CancellationTokenSource cts = SerSystemCancellationTokenSource;
                // The list is created up front, so a missing storage, an empty storage or an
                // exception all return an empty list rather than null.
                IList<DrareDorDataSourceModel> dataSourceModelList = new List<DrareDorDataSourceModel>();

                try
                {
                    var selectedDataStorage = await GetDataStorage(dataStorageId);
                    if (selectedDataStorage != null)
                    {
                        var dataSources = await selectedDataStorage.GetDataSourcesAsync(GetSerSystem(cts).ID);
                        if (dataSources != null && dataSources.Count > 0)
                        {
                            foreach (var item in dataSources)
                            {
                                DrareDorDeviceModel deviceModel = null;
                                // A device model is built only when the data source carries an
                                // embedded device; otherwise the data source model gets a null
                                // device.
                                if (item.EmbeddedDevice != null)
                                {
                                    deviceModel = new DrareDorDeviceModel("", item.EmbeddedDevice);
                                }
                                dataSourceModelList.Add(new DrareDorDataSourceModel(item, deviceModel, false));
                            }

                        }
                    }
                    else
                    {
                        Log.Error("Not found the data storage with id " + dataStorageId + ".");
                    }
                }
                catch (Exception ex)
                {
                    Log.Error("Exception occurred while getting the data storage details.", ex);
                }

                return dataSourceModelList;
            });
        }

        #region File Service
        /// <summary>
        /// No exception handling here: failures from getting the file service or uploading
        /// propagate to the caller. Returns the ID the server assigned to the new file.
        /// </summary>
        public virtual async Task<string> AddFile(string name, FileStream stream)
        {
            CancellationTokenSource cts = SerSystemCancellationTokenSource;
            ISerFiles serFiles = await GetSerSystem(cts).GetSerFilesAsync();
            ISerFile serFile = await serFiles.AddFile(name, stream);

            return serFile.Id;
        }

        public virtual async Task<FileInfoModel> GetFileInfo(string name)
        {
            CancellationTokenSource cts = SerSystemCancellationTokenSource;
            FileInfoModel fileInfoModel = null;
            var system = GetSerSystem(cts);
            // Looks files up by name; if several match, only the first is used.
            var fileInfo = await system.GetFilesAsync(name);

            if (fileInfo.Count > 0)
            {
                // The extension is stored without its dot, e.g. "clip.wav" gives ".wav" from
                // GetExtension and then "wav". SiteId holds just the current system's ID.
                fileInfoModel = new FileInfoModel()
                {
                    FileId = fileInfo[0].Id,
                    FileName = fileInfo[0].Filename,
                    FileNameExtension = System.IO.Path.GetExtension(fileInfo[0].Filename)?.Replace(".", string.Empty),
                    SiteId = new List<string> { system.ID }
                };
            }
            // Null when no file matches the name.
            return fileInfoModel;
        }
        #endregion File Service
        #region Situations
        public async Task<ISerByteArray> SituationAudioClip(DrareDorSituationModel situation)
        {
            // A situation that has not been created on the server has no clip, so the lookup is
            // skipped and null returned.
            if (situation.IsNewSituation)
                return null;

            ISerByteArray audio = null;

            try
            {
                var sit = await GetSituationByTypeAsync(situation.EventType, situation.SourceDeviceId);
                // If no situation matches, sit is null and this throws; the catch logs it and the
                // method returns null.
                audio = await sit.GetAudioAsync();
            }
            catch (Exception ex)
            {
                Log.Error("Threw while getting " + situation.EventType + " audio clip", ex);
            }

            return audio;
        }

        public async Task<bool> SetAudioAsync(DrareDorSituationModel situation, string audioFile)
        {
            bool result = false;

            try
            {
                var sit = await GetSituationByTypeAsync(situation.EventType, situation.SourceDeviceId);
                // As with reading the clip, a missing situation ends in the catch and a false
                // result.
                result = await sit.SetAudioAsync(audioFile);
            }
            catch (Exception ex)
            {
                Log.Error("Threw while attempting to upload a new audio clip", ex);

            }

            return result;
        }

        public async Task<bool> DeleteAudioAsync(DrareDorSituationModel situation)
        {
            bool result = false;

            try
            {
                var sit = await GetSituationByTypeAsync(situation.EventType, situation.SourceDeviceId);
                // Returns the server's result, or false if the lookup or delete threw.
                result = await sit.DeleteAudioAsync();
            }
            catch (Exception ex)
            {
                Log.Error("Threw while attempting to delete a new audio clip", ex);

            }

            return result;
        }

        public async Task<IList<DrareDorSituationModel>> GetSituationsAsync(Action<IList<DrareDorSituationModel>> pageCallback = null)
        {
            CancellationTokenSource cts = SerSystemCancellationTokenSource;
            // Batches of 50 are delivered at Background priority; other list methods here use
            // DISPLAY_PAGE_SIZE. Disposing the helper at the end of the using block follows
            // Done().
            using (var pageCallbackHelper = new PageCallbackHelper<DrareDorSituationModel>(_dispatcher, pageCallback, 50, DispatcherPriority.Background))
            {
                try
                {
                    // The callback converts every item of each page and returns true for every
                    // page regardless of content.
                    await GetSerSystem(cts).GetSituations(pageData =>
                    {
                        foreach (var situation in pageData.Data)
                        {
                            var currSituation = new DrareDorSituationModel(situation);
                            if (currSituation != null)
                                pageCallbackHelper.Add(currSituation);
                        }
                        return true;
                    });
                }
                catch (Exception ex)
                {
                    Log.Error("Exception occurred while getting situations async.", ex);
                }

                // Done() is reached even after an exception, so the caller gets whatever pages
                // were collected before the failure.
                return pageCallbackHelper.Done();
            }
        }
        #endregion Situations

        #region Privileges
        public async Task<IList<DrareDorResourceModel>> GetPrivilegeResourcesAsync(string roleId, string privilegeId, Action<IList<DrareDorResourceModel>> pageCallback = null)
        {
            CancellationTokenSource cts = SerSystemCancellationTokenSource;

            using (var pageCallbackHelper = new PageCallbackHelper<DrareDorResourceModel>(_dispatcher, pageCallback, DISPLAY_PAGE_SIZE, DispatcherPriority.Background))
            {
                try
                {
                    // Fetches roles with privileges filtered by roleId; the first argument is
                    // passed as null.
                    var roleList = await GetSerSystem(cts).GetRolesWithPrivilegesAsync(null, roleId);
                    // Single throws when the list has zero or several roles; that is caught below
                    // and the result is an empty list. A null list gives a null role and skips the
                    // rest.
                    var role = roleList?.Single();

                    if (role != null)
                    {
                        var privileges = await role.GetSerPrivilegesAsync();
                        // Privilege IDs are compared with Equals, so the match is exact and
                        // case-sensitive; the first match is used.
                        var privilege = privileges?.Privileges?.Where(privilege => privilege.Id.Equals(privilegeId)).FirstOrDefault();

                        if (privilege != null)
                        {
                             await privilege.GetResources(pageData =>
                            {
                                foreach (var resource in pageData.Data)
                                {
                                    var currPermission = new DrareDorResourceModel(resource);
                                    pageCallbackHelper.Add(currPermission);
                                }
                                 
                                return true;
                            });
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Error("Exception occurred while getting resources async.", ex);
                }

                return pageCallbackHelper.Done();
            }
        }
        #endregion Privileges


        #region Situation
        public async Task<IList<DrareDorDataSourceModel>> GetSituationAssociatedDataSourcesAsync(DrareDorSituationModel situation, CancellationToken cancellationToken, Action<IList<DrareDorDataSourceModel>> pageCallback = null)
        {
            // The using declaration disposes the helper when the method returns, after Done() has
            // produced the result.
            using var pageCallbackHelper = new PageCallbackHelper<DrareDorDataSourceModel>(_dispatcher, pageCallback, DISPLAY_PAGE_SIZE, DispatcherPriority.Background);
            try
            {
                var tempSituation = await GetSituationByTypeAsync(situation.EventType, situation.SourceDeviceId);

                if (tempSituation != null)
                {
                    await tempSituation.GetResources(pageData =>
                    {
                        foreach (var resource in pageData.Data)
                        {
                            // The break leaves only the current page's loop and the callback still
                            // returns true, so later pages may still arrive; each of them stops at
                            // its first item, so nothing after cancellation is added.
                            if (cancellationToken.IsCancellationRequested)
                                break;

                            // Each situation resource is converted straight into a data source
                            // model with no device model attached.
                            var dataSource = new DrareDorDataSourceModel(resource);
                            pageCallbackHelper.Add(dataSource);
                        }

                        return true;
                    });
                }
            }
            catch (Exception ex)
            {
                Log.Error("Exception occurred while getting resources of the situation async.", ex);
            }

            return pageCallbackHelper.Done();
        }

        public async Task<IList<DrareDorSituationModel>> GetSituationsWithNotificationsAsync(Action<IList<DrareDorSituationModel>> pageCallback = null)
        {
            CancellationTokenSource cts = SerSystemCancellationTokenSource;

            using (var pageCallbackHelper = new PageCallbackHelper<DrareDorSituationModel>(_dispatcher, pageCallback, 50, DispatcherPriority.Background))
            {
                try
                {
                    await GetSerSystem(cts).GetSituations(pageData =>
                    {
                        foreach (var situation in pageData.Data)
                        {
                            // Null entries are skipped here, unlike GetSituationsAsync, which
                            // constructs a model for every entry.
                            if (situation != null)
                            {
                                var currSituation = new DrareDorSituationModel(situation);
                                pageCallbackHelper.Add(currSituation);
                            }
                        }
                        return true;
                    }, null, true);
                }
                catch (Exception ex)
                {
                    Log.Error("Exception occurred while getting situations async.", ex);
                }

                return pageCallbackHelper.Done();
            }
        }

        public async Task<bool> EditSituation(DrareDorSituationModel situation)
        {
            bool result = false;
            try
            {
                // The model is edited against the live server object, so the situation must
                // already exist on the system.
                var situationFromVx = await GetSituationByTypeAsync(situation.EventType, situation.SourceDeviceId);

                if (situationFromVx != null)
                {
                    // Delegates to the overload that takes the server situation and the edited
                    // model; its result is returned unchanged.
                    result = await EditSituation(situationFromVx, situation);
                }
                else
                {
                    Log.Error("Reason:Situation doesn't exist in the Vx System");
                }
            }
            catch (Exception ex)
            {
                // The log message reads _siteManager.SelectedSite.Address inside the catch.
                Log.Error("Reason:Failed to get situation from the Vx system with Ip address " + _siteManager.SelectedSite.Address, ex);
            }
            return result;
        }

        public async Task<bool> UnLinkDataSourcesFromSituation(DrareDorSituationModel situation, IList<string> dataSourceList)
        {
            bool result = false;
            try
            {
                var iSerSituation = await GetSituationByTypeAsync(situation.EventType, situation.SourceDeviceId);
                // A missing situation makes iSerSituation null, so this throws and the method
                // returns false after logging.
                result = await iSerSituation.UnLinkResource(dataSourceList);
            }
            catch (Exception ex)
            {
                Log.Error("Failed to get unlink resources to the situation", ex);
            }

            return result;
        }

        public async Task<bool> LinkDataSourcesFromSituation(DrareDorSituationModel situation, IList<string> dataSourceList)
        {
            bool result = false;
            try
            {
                var iSerSituation = await GetSituationByTypeAsync(situation.EventType, situation.SourceDeviceId);
                // Mirrors the unlink path: the IDs are handed to the live situation, and any
                // failure, including a missing situation, yields false.
                result = await iSerSituation.LinkResource(dataSourceList);
            }
            catch (Exception ex)
            {
                Log.Error("Failed to get link resources to the situation", ex);
            }

            return result;
        }

        #endregion Situation

        #region Situations
        public async Task<DrareDorSituationModel> GetSituationAsync(string situationType, string sourceDeviceId = null,
            bool embedNotifications = false)
        {
            CancellationTokenSource cts = SerSystemCancellationTokenSource;

            try
            {
                ISerSystem system = GetSerSystem(cts);

                // Takes the first situation matching the type and optional source device; the
                // model is built from whatever FirstOrDefault returns, including when nothing
                // matches.
                DrareDorSituationModel drareDorSituationModel = new DrareDorSituationModel((await system
                    .GetSituations(null, situationType, embedNotifications, sourceDeviceId))
                    .FirstOrDefault());

                return drareDorSituationModel;
            }
            catch (Exception ex)
            {
                Log.Error("Reason:Failed to get situation from the VX site with Ip address " + _siteManager.SelectedSite.Address, ex);
            }

            // Null is returned only when the lookup or model construction threw.
            return null;
        }

        public Task<DrareDorSituationModel> GetSituationAsync(DrareDorSituationModel situation, bool embedNotifications = false)
        {
            // Re-reads the situation from the server using the model's identifying fields, so
            // unsaved edits on the passed model are not kept.
            return GetSituationAsync(situation.EventType, situation.SourceDeviceId, embedNotifications);
        }

        /// <summary>
        /// This is the shared lookup behind most situation operations in this class. With no
        /// callback it returns the list directly, filtered by type and, when given, source device.
        /// </summary>
        public async Task<ISerSituation> GetSituationByTypeAsync(string situationType, string sourceDeviceId = null,
            bool embedNotifications = false)
        {
            CancellationTokenSource cts = SerSystemCancellationTokenSource;

            try
            {
                ISerSystem system = GetSerSystem(cts);
                var situation = (await system
                    .GetSituations(null, situationType, embedNotifications, sourceDeviceId))
                    .FirstOrDefault();

                // Null when nothing matches; the catch also returns null, so callers cannot tell a
                // missing situation from a failed request.
                return situation;
            }
            catch (Exception ex)
            {
                Log.Error("Reason:Failed to get situation from the VX site with Ip address " + _siteManager.SelectedSite.Address, ex);
            }

            return null;
        }

        public async Task<bool> GetManageSituationsPermission()
        {
            CancellationTokenSource cts = SerSystemCancellationTokenSource;
            try
            {
                // The returned situations object carries the permission flag; the 0 argument is
                // passed as-is.
                ISerSituations situation = await GetSerSystem(cts).GetSerSituationsAsync(0);

                if (situation != null)
                {
                    // Only the add-situation permission is read, and it is taken as the answer for
                    // managing situations in general.
                    return situation.HasAddSituationPermission;
                }
            }
            catch (Exception ex)
            {
                Log.Error("Reason:Failed to check permission for manage situations.", ex);
            }

            // False is the answer when the service returns null or the call throws.
            return false;
        }

        #endregion Situations

    }
}
