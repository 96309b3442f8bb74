/*
 * Builds, submits and manages video exports through the repository taken from the security
 * manager. A new export is built from a playlist model: each playlist clip's recorded video clips
 * are loaded by PopulateExportClipSerData, trimmed to the clip's saved start and end, and
 * de-overlapped into new-export clip entries. SendAddExportRequest then submits the request and
 * can broadcast a refresh of the export archive list. A retry rebuilds a request from an existing
 * export's clips, submits it without a refresh, deletes the old export on success and only then
 * sends one refresh. The remaining methods wrap delete, trash, restore and save calls on a single
 * export, logging exceptions and returning a default.
 */
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Cell.Models;
using Dranetia.Phoenix.UI.Playback.Managers;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Resources;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.UI.Exports
{
    public class ExportSerenityManager
    {
        private static readonly TimeSpan MIN_EXPORT_CLIP_TIME = TimeSpan.FromSeconds(1.0);

        private readonly IBookmarkManager _bookmarkManager;
        private readonly IClipManager _clipManager;
        private readonly IDispatcher _dispatcher;
        private readonly ISecurityManager _securityManager;
        private readonly ISerRepository _repository;

        public ExportSerenityManager(ISecurityManager securityManager, IBookmarkManager bookmarkManager, IClipManager clipManager, IDispatcher dispatcher)
        {
            _securityManager = securityManager;
            // The repository is captured once here; GetExportsAsync reads it again through
            // _securityManager.Repository instead of this field.
            _repository = _securityManager.Repository;
            _bookmarkManager = bookmarkManager;
            _clipManager = clipManager;
            _dispatcher = dispatcher;
        }

        /// <summary>
        /// Returns null when there is no data source; otherwise returns the clips between start and
        /// end from the data source.
        /// </summary>
        internal async Task<IReadOnlyCollection<IClipModel>> SendGetClipsRequest(DataSourceViewModel dataSourceModel, DateTime start, DateTime end, ClipType clipType)
        {
            IReadOnlyCollection<IClipModel> clips = null;
            if (dataSourceModel != null)
            {
                clips = await dataSourceModel.GetClipsAsync(start, end, false);
            }
            return clips;
        }

        internal async Task<bool> SendAddExportRequest(ISerNewExport serNewExport, bool refreshExportArchiveList = true)
        {
            // A request with no clips is never sent to the repository; the warning is logged and
            // false is returned.
            if (serNewExport.Export_Clips.Count > 0)
            {
                bool success = await _repository.AddExport(serNewExport);
                if (success)
                {
                    // When asked to, the refresh message is sent after success and failure alike;
                    // RetryExportPlaylist passes false so it can send its own refresh after
                    // deleting the old export.
                    if (refreshExportArchiveList)
                    {
                        Messenger.Default.Send(new RefreshExportArchiveListMessage());
                    }
                    return true;
                }
                else
                {
                    if (refreshExportArchiveList)
                    {
                        Messenger.Default.Send(new RefreshExportArchiveListMessage());
                    }
                }
            }
            else
            {
                Log.Warn("The SerNewExport does not contain any clips.");
            }

            return false;
        }

        /// <summary>
        /// The boolean result of the send is discarded; callers learn which playlist clips were
        /// left out only through skippedExportClips.
        /// </summary>
        internal async Task SendAddExportRequest(ExportPlaylistModel exportPlaylist, string name, List<ExportClipModel> skippedExportClips)
        {
            var serNewExport = await CreateSerNewExportFromExportPlaylistModel(exportPlaylist, name, skippedExportClips);
            await SendAddExportRequest(serNewExport);
        }

        /// <summary>
        /// Example: saved window 10:00–10:10 with recorded clips 09:55–10:03 and 10:02–10:20. The
        /// first is trimmed to 10:00–10:03, and previousClipEnd becomes 10:03. The second is
        /// trimmed to 10:02–10:10, and its start moves to 10:03 because of the overlap. The
        /// covering-clip lookup then finds the second clip itself, since it starts at 10:02 and
        /// ends at 10:20. The result is two export clips, 10:00–10:03 and 10:03–10:10.
        /// </summary>
        public async Task<ISerNewExport> CreateSerNewExportFromExportPlaylistModel(ExportPlaylistModel export, string name, List<ExportClipModel> skippedExportClips, bool alwaysReloadSerData = true)
        {
            var serNewExport = new SerNewExport
            {
                Name = name,
                Format = "application/vnd.dranetia.mkvzip",
                Export_Clips = new List<ISerNewExportClip>()
            };

            // Set SystemId from the first clip's DataSource
            try
            {
                // First() throws InvalidOperationException when Clips is empty. That case is
                // caught, SystemId stays unset, and the loop below adds nothing.
                var firstExportClip = export.Clips.First();
                serNewExport.SystemId = firstExportClip.DataSource.SystemId;
            }
            catch (InvalidOperationException)
            {
                Log.Warn("Export requested with no clips.");
            }

            // The caller's list is cleared, so afterwards it holds only the clips skipped by this
            // call.
            skippedExportClips.Clear();
            foreach (var exportClipModel in export.Clips)
            {
                var serData = exportClipModel.SerData;
                // With the default alwaysReloadSerData of true, data is always reloaded. Otherwise
                // cached SerData is reused only when it has finished loading and has a recording.
                // The reload passes a thumbnail width of 0, so no snapshot is fetched.
                if (alwaysReloadSerData || serData == null || serData.IsLoading || !serData.IsRecordingAvailable)
                {
                    serData = new ExportClipSerDataModel(exportClipModel);
                    await PopulateExportClipSerData(serData, 0);
                }

                // A clip whose data is still flagged as loading after this point is skipped rather
                // than exported with partial data.
                if (serData.IsLoading)
                {
                    skippedExportClips.Add(exportClipModel);
                    Log.Warn("Failed to finish loading SerData for ExportClipModel.");
                }
                else if (!serData.IsRecordingAvailable || serData.Clips == null || serData.Clips.Count == 0)
                {
                    skippedExportClips.Add(exportClipModel);
                    Log.Warn("No SerClips found for ExportClipModel.");
                }
                else
                {
                    DateTime? previousClipEnd = null;
                    // Clips are walked in start order; previousClipEnd only advances when an entry
                    // is added in the else branch below.
                    foreach (var serClip in serData.Clips.OrderBy(c => c.StartTime))
                    {
                        var exportStartTime = serClip.StartTime;
                        var exportEndTime = serClip.EndTime;

                        // Each recorded clip is clamped to the playlist clip's saved window.
                        if (exportStartTime < exportClipModel.SavedStart)
                            exportStartTime = exportClipModel.SavedStart;

                        if (exportEndTime > exportClipModel.SavedEnd)
                            exportEndTime = exportClipModel.SavedEnd;

                        // An overlapping clip that ends at or before the previous end adds nothing
                        // and is dropped; otherwise it keeps only the part after the previous end.
                        if (previousClipEnd != null && exportStartTime < previousClipEnd.Value)
                        {
                            // This clip overlaps the previous one; see if we should skip it or adjust its start time.
                            if (exportEndTime <= previousClipEnd.Value)
                            {
                                Log.DebugFormat3("skipping redundant clip from {0} to {1} (previous ends at {2})",
                                                exportStartTime, exportEndTime, previousClipEnd.Value);
                                continue;
                            }
                            exportStartTime = previousClipEnd.Value;
                        }
                        // This catches recorded clips lying wholly outside the saved window. For
                        // example, a clip at 10:20–10:30 with saved end 10:10 becomes 10:20–10:10
                        // and is rejected. A zero-length range passes, because the test is
                        // strictly greater. The export clip model can be added to
                        // skippedExportClips once per rejected recorded clip.
                        if (exportStartTime > exportEndTime)
                        {
                            skippedExportClips.Add(exportClipModel);
                            Log.Warn("startTime must come before endTime.");
                            continue;
                        }

                        // This looks for any recorded clip that spans from the current start
                        // through the saved end. When a clip other than the current one does, a
                        // single entry running to SavedEnd is taken from it, and the loop for this
                        // playlist clip stops.
                        var clip = serData.Clips.FirstOrDefault(c => c.StartTime <= exportStartTime && c.EndTime >= exportClipModel.SavedEnd);
                        if (clip != null && clip != serClip)
                        {
                            // Special case for the currently recording natural clip.
                            // There will only be one natural clip and it will be the last one in sorted order, so we can't hit a case where serClip refers to
                            // the currently-recording clip, but we haven't already added a ISerNewExportClip in the code below that takes care of clip.StartTime to exportEndTime.
                            var serNewExportClip = CreateSerNewExportClip(exportClipModel.DataSourceID, exportStartTime, exportClipModel.SavedEnd, null, clip);
                            serNewExport.Export_Clips.Add(serNewExportClip);
                            break;
                        }
                        else
                        {
                            var serNewExportClip = CreateSerNewExportClip(exportClipModel.DataSourceID, exportStartTime, exportEndTime, null, serClip);
                            serNewExport.Export_Clips.Add(serNewExportClip);
                            previousClipEnd = exportEndTime;
                        }
                    }
                }
            }

            return serNewExport;
        }

        /// <summary>
        /// Times are pulled inside the source clip's bounds, with a warning for each adjustment.
        /// When sourceClip is null, as on the retry path, the times are used unchanged.
        /// </summary>
        private ISerNewExportClip CreateSerNewExportClip(string dataSourceID, DateTime startTime, DateTime endTime, string dataEncodingID, IClipModel sourceClip)
        {
            if (sourceClip != null)
            {
                if (startTime < sourceClip.StartTime)
                {
                    Log.Warn($"The start time ({startTime}) is outside the clip's start time. Clip Info: {ClipDebugInfo(sourceClip)}");
                    startTime = sourceClip.StartTime;
                }

                if (endTime > sourceClip.EndTime)
                {
                    Log.Warn($"The end time ({endTime}) is outside the clip's end time. Clip Info: {ClipDebugInfo(sourceClip)}");
                    endTime = sourceClip.EndTime;
                }
            }

            return new SerNewExportClip { Data_Source_ID = dataSourceID, Start_Time = startTime, End_Time = endTime, DataEncodingID = dataEncodingID };
        }

        private string ClipDebugInfo(IClipModel clip)
        {
            // The null-conditional operator keeps the debug text from throwing when the clip has
            // no SerDataSource; the ID part is then empty.
            return $"DataSourceID:{clip.SerDataSource?.ID}, StartTime:{clip.StartTime}, EndTime:{clip.EndTime}, " +
                   $"ClipType:{clip.ClipType}, Framerate:{clip.Framerate}, DataEncodingID:{clip.DataEncodingID}";
        }

        internal async Task<bool> CheckHasAddExportPermission(string systemId)
        {
            return await _repository.HasAddExportPermission(systemId);
        }

        /// <summary>
        /// Try to repeat this export.
        /// </summary>
        internal async Task<bool> RetryExportPlaylist(ExportedDataSetModel export)
        {
            // Any exception thrown while building or submitting the request is logged and reported
            // as false.
            try
            {
                var serNewExport = CreateSerNewExportFromExportedDataSetModel(export);
                var success = await SendAddExportRequest(serNewExport, false);
                if (success)
                {
                    // The old export is deleted only after the new one has been accepted. The
                    // deletion result is not checked, and the refresh is sent either way.
                    await DeleteExportAsync(export.Export);
                    Messenger.Default.Send(new RefreshExportArchiveListMessage());
                }

                return success;
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
                return false;
            }
        }

        private ISerNewExport CreateSerNewExportFromExportedDataSetModel(ExportedDataSetModel export)
        {
            var serNewExport = new SerNewExport
            {
                Name = export.Name,
                Format = "application/vnd.dranetia.mkvzip",
                SystemId = export.SerSystem.ID,
                Export_Clips = new List<ISerNewExportClip>()
            };

            // Each stored clip's data source ID, times and encoding ID are copied as they are;
            // with no source clip, nothing is clamped.
            foreach (var exportClip in export.Export.ExportClips)
            {
                var serNewExportClip = CreateSerNewExportClip(exportClip.DataSourceId, exportClip.StartTime, exportClip.EndTime, exportClip.DataEncodingID, null);
                serNewExport.Export_Clips.Add(serNewExportClip);
            }

            return serNewExport;
        }

        /// <summary>
        /// Makes a call to Serenity to retrieve the exports for the given tenant.
        /// </summary>
        /// <param name="trash">Optional parameter; when true, returns the exports that have been moved to the trash.  Returns non-trashed exports by default.</param>
        /// <returns>Returns a collection of ExportModels.</returns>
        internal async Task<IList<ExportedDataSetModel>> GetExportsAsync(bool trash = false)
        {
            try
            {
                // Both a null result from the repository and a thrown exception make this method
                // return null rather than an empty list.
                List<ISerExport> exports = await _securityManager.Repository.GetExportsAsync(trash);
                if (exports != null)
                {
                    List<ExportedDataSetModel> exportedDataSets = new List<ExportedDataSetModel>();
                    foreach (var export in exports)
                    {
                        exportedDataSets.Add(new ExportedDataSetModel(export));
                    }

                    return exportedDataSets;
                }
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }

            return null;
        }

        /// <summary>
        /// Delete the specified export.
        /// </summary>
        internal async Task<bool> DeleteExportAsync(ISerExport export)
        {
            bool success = false;
            // A null export throws before the try block, unlike TrashExportAsync and
            // RestoreExportAsync, which return their defaults for null.
            if (export == null)
            {
                throw new ArgumentNullException("export");
            }

            try
            {
                // Failures inside the delete call are logged and reported as false.
                success = await export.DeleteAsync();
            }
            catch (Exception ex)
            {
                Log.InfoException(ex);
            }

            return success;
        }

        /// <summary>
        /// Move the specified export to the trash.
        /// </summary>
        internal async Task<HttpStatusCode> TrashExportAsync(ISerExport export)
        {
            // BadRequest is returned both for a null export and when the trash call throws.
            HttpStatusCode statusCode = HttpStatusCode.BadRequest;

            try
            {
                if (export != null)
                {
                    statusCode = await export.TrashExportAsync();
                }
            }
            catch (Exception ex)
            {
                Log.InfoException(ex);
            }

            return statusCode;
        }

        internal async Task EditExportAsync(ISerExport export)
        {
            if (export == null)
            {
                throw new ArgumentNullException("export");
            }

            try
            {
                // Save errors are only logged; the caller gets no signal that the save failed.
                await export.SaveAsync();
            }
            catch (Exception ex)
            {
                Log.InfoException(ex);
            }
        }

        public async Task PopulateExportClipSerData(ExportClipSerDataModel exportClipSerData, int thumbnailWidth = 120)
        {
            var exportClip = exportClipSerData.ExportClipModel;

            // The model is left unchanged when the clip has no data source ID or the repository
            // finds no data source; IsRecordingAvailable then decides whether the export step
            // skips it.
            if (exportClip.DataSourceID.HasValue())
            {
                var serDataSource = await _repository.GetDataSourceAsync(exportClip.DataSourceID, false);
                if (serDataSource != null)
                {
                    // A view model for the data source is attached before clips are fetched, so it
                    // is set even when no clips match.
                    exportClipSerData.DataSource = new DataSourceViewModel(serDataSource, _bookmarkManager, _clipManager, _dispatcher);
                    // Only video clips within the saved window are kept. When the playlist clip
                    // names an encoding ID, only clips with exactly that ID remain.
                    var clips = (await _clipManager.GetClipsAsync(serDataSource, exportClip.SavedStart, exportClip.SavedEnd, MediaType.Video, false))
                        .OfType<VideoClipModel>()
                        .Where(c => string.IsNullOrEmpty(exportClip.DataEncodingID) || string.Equals(exportClip.DataEncodingID, c.DataEncodingID))
                        .ToList<IClipModel>();
                    // When no clips match, Clips stays unset, and
                    // CreateSerNewExportFromExportPlaylistModel skips that playlist clip.
                    if (clips != null && clips.Count > 0)
                    {
                        exportClipSerData.Clips = new ReadOnlyCollection<IClipModel>(clips);
                        // The thumbnail is taken from the first matching clip at the saved start
                        // time. A width of 0 or less skips it, which is what the export build path
                        // passes.
                        if (thumbnailWidth > 0)
                        {
                            var firstClip = clips.First();
                            if (firstClip.SerClip != null)
                            {
                                var snapshot = await firstClip.SerClip.GetSnapShotAsync(exportClip.SavedStart, thumbnailWidth);
                                // Freezing makes the image read-only, so it can be handed to the
                                // UI thread after this async work.
                                if (snapshot != null && snapshot.CanFreeze)
                                {
                                    snapshot.Freeze();
                                }
                                exportClipSerData.Thumbnail = snapshot;
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Restore the specified export.
        /// </summary>
        internal async Task<bool> RestoreExportAsync(ISerExport export)
        {
            // False is returned for a null export or when the restore call throws; exceptions are
            // logged at debug level.
            bool success = false;

            try
            {
                if (export != null)
                {
                    success = await export.RestoreExportAsync();
                }
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }

            return success;
        }
    }
}
