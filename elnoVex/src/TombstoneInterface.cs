namespace elnoVex
{
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;

    using Responses;
    using utils;

    /// <summary>
    /// The API of one connected decoder unit (a "Tombstone"), as the video layer calls it. <see cref="Tucson.AddTombstone"/>
    /// hands out the unit's connection behind it.
    /// </summary>
    public interface TombstoneInterface
    {
        /// <summary>True once the unit reports API version 3 or later, whose file transfers use FTPS.</summary>
        bool UsesFtps { get; }

        Status connectReq();
        Status disconnectReq();
        Status RegisterEventListener(TombstoneEventInterface tei);
        Status UnregisterEventListener();
        Status Lock();
        Status Unlock();
        Status ForceUnlock();
        Status ClearConfig();
        Status UpdateAuthentication(string authentication);
        ProcessAddResponse videoAdd(StreamSettings.StreamSettings settings);
        VideoStopResponse videoStop(uint handle);
        Status videoModify(uint streamHandle, Int32Rect windowPosition);
        Status videoModify(uint streamHandle, Int32Rect windowPosition, Rect crop);
        Status videoOverlay(uint streamHandle, bool shoulddisplay, int rightmargin, uint textrgb, uint bkgndrgb, float opacity, string timeformat);
        Status videoDelete(uint streamHandle);
        Status videoPlay(uint streamHandle, long anchor, long initiate, double speed);
        Status videoPause(uint streamHandle);
        Status videoSetLowLatencyMode(uint streamHandle, bool lowLatency);
        VideoGetInfoResponse videoGetInfo(uint streamHandle);
        VideoGetCellInfoResponse videoGetCellInfo(uint streamHandle);
        VideoStatsResponse videoGetStats(uint streamHandle);
        VideoSnapshotResponse videoSnapshot(uint streamHandle, uint width, uint height);
        Task<VideoSnapshotResponse> videoSnapshotAsync(CancellationToken tok, uint streamHandle, uint width, uint height);
        Status videoStepForward(uint streamHandle, long anchor);
        Status videoStepBackward(uint streamHandle, long anchor);
        Status videoRotate(uint streamHandle, int rotation);
        Status videoQueueFrames(uint streamHandle, long anchor, long initiate, double speed);
        Status getResolution(ref int width, ref int height);
        Status getID(ref string name);
        Status setNTPServers(string ntp1, string ntp2, string ntp3);
        Status setTimeZone(string tz);
        Status getSystemTime(ref long msec);
        Status getStatus(ref TombstoneStatus ts);
        Status getSnapshot(ref string snapshotName);
        Status getGroupStatus(ref TombstoneGroupStatus tgs);
        Status videoSetMaxToPrimary(uint videoHandle);
        Status videoSetMaxToSecondary(uint videoHandle);
        Status videoSetMaxToIFrame(uint videoHandle);
        Status layerAdd(int x, int y, int width, int height, ref uint layerHandle);
        Status layerDelete(uint layerHandle);
        Status raiseLayer(uint layerHandle);
        Status videoElementCtrl(uint handle, uint elementID, byte[] theBytes);
        Status graphicSet(int x, int y, int width, int height, byte[] image, uint layerHandle);
        Status graphicClear(int x, int y, int width, int height, uint layerHandle);
        Status graphicClearSet(int clearX, int clearY, int clearWidth, int clearHeight, int setX, int setY, int setWidth, int setHeight, byte[] image, uint layerHandle);
        Status spinnerConfigure(int width, int height, byte[][] animationFrames, float frameRate);
        Status spinnerShow(uint streamHandle, bool isVisible);
        Status desktopConnect(ushort port);
        Status desktopConnect(string ip, ushort port);
        Status desktopConnect(ushort port, string password);
        Status desktopConnect(string ip, ushort port, string password);
        Status FtpSetPassword(string password);
        Status desktopDisconnect();
        Status groupVideoAdd(uint streamHandle);
        Status groupVideoDelete(uint streamHandle);
        Status groupVideoAdd(List<uint> streamHandles);
        Status groupVideoDelete(List<uint> streamHandles);
        Status groupVideoAddAll();
        Status groupVideoDeleteAll();
        Status groupVideoPlay(long anchor, long initiate, double speed);
        Status groupVideoPause();
        Status groupVideoStepForward(long anchor);
        Status groupVideoStepBackward(long anchor);
        Status Reboot();
        Status FileDownload(ref string checksum, ref string file);
        Status FileInstall(ref string file);
        Status InstallValidate();
        Status RestoreDefaults();
        Status GetSyslog(ref string filename);
        Status MarkSyslog();
        Status MarkSyslog(string customMark);
        Status NotifyPtzStartedOrStopped(uint streamHandle, bool started, long eventTimeInMSec);
        ProcessAddResponse audioAdd(string url, global::Common.PlayState playState, bool forceTcp);
        Status audioDelete(uint streamHandle);
        Status enableLiveTimestamp(uint streamHandle, bool enable);
        Status configureAnalyticsOverlay(uint streamHandle, bool motionEnabled, bool drawingEnabled);
        Status configureLatencyMeasurementMode(uint streamHandle, bool enabled);
        Status configureDNNAnalyticsOverlay(uint streamHandle, bool onlyShowActiveOverlays, bool showBoundingBoxes, bool showZones, bool showCountingLines, bool showCountingLineCounts);
        ProcessAddResponse ExportAdd(string inputFileUrl, string outputFile);
        Status ExportDelete(uint processHandle);    }
}
