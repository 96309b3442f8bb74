/*
 * Reads and changes monitor walls on the Serenity system, lists all monitors, and reads DNN
 * analytic configuration for one device. Each operation gets the system or repository through
 * GetSerSystem or GetSerRepository, mostly with the shared SerSystemCancellationTokenSource, then
 * converts Serenity objects into app models. Most methods catch exceptions and log them, and on
 * failure return an empty list, null, false or a FAILED value instead of throwing. Editing and
 * deleting first look up the wall by id with GetMonitorWallByIdAsync, then act on the returned
 * object only if its CanEdit or CanDelete flag allows it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Analytics;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Analytics.DNN;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Transport;
using DranetiaSerenityEndpointType = Dranetia.Serenity.Interfaces.Enums.SerEndpointType;

namespace Dranetia.Phoenix.DrareDor.Services
{
    public abstract partial class SerenityClientService : ISerenityClientService, IClientService
    {
        #region Monitor Wall Methods

        /// <summary>
        /// Returns an empty list, never null, when the system has no walls or any step throws.
        /// Walls are converted and awaited one at a time, so if a later conversion fails, the walls
        /// already added are still returned.
        /// </summary>
        public async Task<IList<MonitorWallModel>> GetMonitorWallsAsync()
        {
            var cancellationTokenSource = SerSystemCancellationTokenSource;
            IList<MonitorWallModel> monitorWallList = new List<MonitorWallModel>();
            try
            {
                var serSystem = GetSerSystem(cancellationTokenSource);
                var serMonitorWalls = await serSystem.GetMonitorWallsAsync();
                // The null-conditional access makes a null response behave the same as an empty
                // one.
                var monitorWalls = serMonitorWalls?.MonitorWalls;
                if (monitorWalls != null)
                {
                    foreach (var monitorWall in monitorWalls)
                    {
                        monitorWallList.Add(await monitorWall.ToMonitorWallModel(serSystem.ID, serSystem.Name));
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("Failed to get monitor walls from the Vx System", ex);
            }
            return monitorWallList;
        }

        /// <summary>
        /// Returns null when the wall isn't found or the lookup failed. There is no catch here, so
        /// an exception from GetSerSystem or the model conversion reaches the caller.
        /// </summary>
        public async Task<MonitorWallModel> GetMonitorWallAsync(string monitorWallId)
        {
            MonitorWallModel monitorWallModel = null;
            var serMonitorWall = await GetMonitorWallByIdAsync(monitorWallId);
            if (serMonitorWall != null)
            {
                // This uses a new CancellationTokenSource instead of the shared one, so cancelling
                // the shared source does not stop this call.
                var serSystem = GetSerSystem(new CancellationTokenSource());
                monitorWallModel = await serMonitorWall.ToMonitorWallModel(serSystem.ID, serSystem.Name);
            }
            return monitorWallModel;
        }

        /// <summary>
        /// Returns null both when the system returns no wall and when the call throws, so callers
        /// can't tell a missing wall from a failed request.
        /// </summary>
        public async Task<ISerMonitorWall> GetMonitorWallByIdAsync(string monitorWallId)
        {
            var cancellationTokenSource = SerSystemCancellationTokenSource;
            try
            {
                var serSystem = GetSerSystem(cancellationTokenSource);
                return await serSystem.GetMonitorWallByIdAsync(monitorWallId);
            }
            catch (Exception ex)
            {
                Log.Error("Reason:Failed to get monitor wall with Id " + monitorWallId + " from the Vx System", ex);
            }

            return null;
        }

        /// <summary>
        /// Returns FAILED for a null model, missing links, no add permission, an empty id from
        /// creation, or an exception. On success the new id is written into the caller's model, so
        /// the argument is changed.
        /// </summary>
        public async Task<AddMonitorWallResponseType> AddMonitorWall(MonitorWallModel newMonitorWall)
        {
            var cancellationTokenSource = SerSystemCancellationTokenSource;
            try
            {
                if (newMonitorWall == null)
                {
                    return AddMonitorWallResponseType.FAILED;
                }

                var serSystem = GetSerSystem(cancellationTokenSource);
                var links = await serSystem.GetMonitorWallsLinksAsync();
                if (links != null && links.HasAddMonitorWallPermission)
                {
                    // The blank wall from the links gets only the name, so positions in the model
                    // are not sent when the wall is created.
                    var sermMonitorWall = links.GetSerNewMonitorWall();
                    sermMonitorWall.Name = newMonitorWall.Name;
                    var result = await links.CreateNewMonitorWall(sermMonitorWall);
                    if (!string.IsNullOrEmpty(result))
                    {
                        newMonitorWall.Id = result;
                        return AddMonitorWallResponseType.ADDED;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("Failed to add monitor wall with Name {0} to the Vx System", newMonitorWall.Name), ex);
            }
            return AddMonitorWallResponseType.FAILED;
        }

        /// <summary>
        /// Uses the same permission check as AddMonitorWall. Returns false when the links are
        /// missing or the call throws, and logs that failure only as a warning.
        /// </summary>
        public async Task<bool> CanAddMonitorWallAsync()
        {
            var result = false;
            var cancellationTokenSource = SerSystemCancellationTokenSource;
            try
            {
                var serSystem = GetSerSystem(cancellationTokenSource);
                var links = await serSystem.GetMonitorWallsLinksAsync();
                result = links?.HasAddMonitorWallPermission ?? false;

            }
            catch (Exception ex)
            {
                Log.WarnException("Failed check if we can add monitor wall", ex);
            }
            return result;
        }

        /// <summary>
        /// Because Id is read inside the try block, a null model is caught, logged as a warning and
        /// returns false. Otherwise the result is the success flag from SaveAsync.
        /// </summary>
        public async Task<bool> EditMonitorWall(MonitorWallModel monitorWall)
        {
            try
            {
                var serMonitorWall = await GetMonitorWallByIdAsync(monitorWall.Id);
                if (serMonitorWall != null && serMonitorWall.CanEdit)
                {
                    serMonitorWall.Name = monitorWall.Name;
                    // Positions are converted against the fetched wall, so the saved positions
                    // come from the model but keep the Serenity wall's own format.
                    serMonitorWall.Positions = serMonitorWall.ToSerMonitorPositions(monitorWall.Positions);
                    var result = await serMonitorWall.SaveAsync();
                    return result.IsSuccess;
                }
                else
                {
                    // This message is also logged when the wall exists but CanEdit is false.
                    Log.Error("Reason:Monitor Wall with Id " + monitorWall.Id + " doesn't exist in the Vx System");
                }
            }
            catch (Exception ex)
            {
                Log.WarnException(ex);
            }

            return false;
        }

        /// <summary>
        /// The name is used only in log messages; the wall is found by id. NOT_FOUND is also
        /// returned when the wall exists but CanDelete is false. If DeleteAsync returns false, the
        /// method falls through to FAILED.
        /// </summary>
        public async Task<DeleteMonitorWallResponseType> DeleteMonitorWall(string monitorWallName, string monitorWallId)
        {
            try
            {
                var monitorWall = await GetMonitorWallByIdAsync(monitorWallId);
                if (monitorWall != null && monitorWall.CanDelete)
                {
                    var result = await monitorWall.DeleteAsync();
                    if (result)
                    {
                        return DeleteMonitorWallResponseType.DELETED;
                    }
                }
                else
                {
                    Log.Error("Reason:The monitor wall with Name " + monitorWallName + " not found in Vx System");
                    return DeleteMonitorWallResponseType.NOT_FOUND;
                }
            }
            catch (Exception ex)
            {

                Log.Error("Reason:Failed to delete monitor wall with Name " + monitorWallName + " from the Vx System with Ip address " + _siteManager.SelectedSite.Address, ex);
            }

            return DeleteMonitorWallResponseType.FAILED;
        }

        #endregion

        #region All Monitors

        /// <summary>
        /// Monitor data stored in the repository is cleared before GetAll is called. Each monitor
        /// is wrapped in a DrareDorMonitorModel. On an exception the list collected so far is
        /// returned.
        /// </summary>
        public async Task<IList<DrareDorMonitorModel>> GetAllMonitorsAsync()
        {
            var cancellationTokenSource = SerSystemCancellationTokenSource;
            var monitorList = new List<DrareDorMonitorModel>();
            try
            {
                var repository = GetSerRepository(cancellationTokenSource);
                repository.Monitors.ClearData();
                var monitors = await repository.Monitors.GetAll();
                monitors.ForEach(monitor =>
                {
                    monitorList.Add(new DrareDorMonitorModel(monitor.ToMonitorModel()));
                });
            }
            catch (Exception ex)
            {
                Log.Error("Exception occurred while getting all monitors.", ex);
            }
            return monitorList;
        }

        #endregion

        #region Analytics - DNN

        /// <summary>
        /// Returns null when no video data source is found, when it has no analytic configs, or
        /// when the request throws. defaultSeverity, 6 unless given, is passed on to the session
        /// conversion.
        /// </summary>
        public async Task<DNNAnalyticSessionModel> GetDNNAnalyticSessionAsync(string deviceId,
            int defaultSeverity = 6)
        {
            try
            {
                var cancellationTokenSource = SerSystemCancellationTokenSource;
                // The embed value asks for each returned data source to include its analytic
                // configs, so no second request is needed for them.
                var parameters = new Dictionary<string, string>
                {
                    { "device_id", deviceId },
                    { "type", "video" },
                    { "embed", "{\"/dranetia/rel/analytic_configs\":{}}" }
                };

                // If the device has several video data sources, only the first one returned is
                // used.
                var dataSource = (await GetSerSystem(cancellationTokenSource).GetDataSourcesByParams(parameters)).FirstOrDefault();
                if (dataSource == null)
                {
                    Log.Warn("Failed to get any video data sources for device " + deviceId);
                    return null;
                }

                var analyticConfigs = dataSource.EmbeddedAnalyticConfigs;
                // Both the embedded wrapper and its inner collection are checked, because either
                // one missing means there is nothing to convert.
                if (analyticConfigs == null || analyticConfigs.AnalyticConfigs == null)
                {
                    Log.Warn("Failed to get any analytic config for device " + deviceId);
                    return null;
                }
                return analyticConfigs.ToDNNAnalyticSessionModel(defaultSeverity);
            }
            catch (Exception ex)
            {
                Log.Error("Failed to get analytic sessions from the Vx System for device " + deviceId, ex);
            }
            return null;
        }
        #endregion
    }
}
