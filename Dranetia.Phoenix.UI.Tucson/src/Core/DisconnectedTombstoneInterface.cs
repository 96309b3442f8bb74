/*
 * Implements TombstoneInterface without any device behind it, so that UI code can keep calling it
 * while there is no connection. connectReq throws InvalidOperationException. Most other members go
 * through DoDisconnectedAction, which writes a Debug entry tagged with the calling member and
 * returns Status.OK. The add methods return OK with handle 0, and a few queries return
 * SYSTEM_NOT_INITIALIZED. The logger is the only state, so calls may come in any order and
 * repeated calls behave the same.
 */
using elnoVex;
using elnoVex.Responses;
using elnoVex.StreamSettings;
using elnoVex.utils;
using Dranetia.Phoenix.Interfaces.Log;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Common;
using Functional.Option;

namespace Dranetia.Phoenix.UI.Tucson.Core
{
    /// <summary>
    /// No connection, stream, layer or group state is kept, so handles passed in are never checked
    /// and never need to match earlier results.
    /// </summary>
    public class DisconnectedTombstoneInterface : TombstoneInterface
    {
        /// <summary>
        /// Set once by the constructor and read by every logging path; nothing else in the class is
        /// mutable.
        /// </summary>
        readonly ILogger _logger;

        //  Properties
        public bool UsesFtps { get; }

        public DisconnectedTombstoneInterface(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Unlike the rest of the class, connection is refused by throwing instead of returning a
        /// Status, so a caller must not attempt to connect through this object.
        /// </summary>
        public Status connectReq()
        {
            throw new InvalidOperationException("Cannot connect to DisconnectedTombstoneInterface");
        }

        public Status disconnectReq()
        {
            // Calling DoDisconnectedAction ensures some useful messages in the ui log.
            return DoDisconnectedAction();
        }

        public Status RegisterEventListener(TombstoneEventInterface tei)
        {
            return DoDisconnectedAction();
        }

        public Status UnregisterEventListener()
        {
            return DoDisconnectedAction();
        }

        public Status Lock()
        {
            return DoDisconnectedAction();
        }

        public Status Unlock()
        {
            return DoDisconnectedAction();
        }

        public Status ForceUnlock()
        {
            return DoDisconnectedAction();
        }

        public Status ClearConfig()
        {
            return DoDisconnectedAction();
        }

        /// <summary>
        /// The settings are not read. The reply is Status.OK with handle 0, and any later call that
        /// takes that handle ignores it.
        /// </summary>
        public ProcessAddResponse videoAdd(StreamSettings settings)
        {
            return DoVideoAddAction();
        }

        /// <summary>
        /// Both videoModify overloads ignore the rectangle and the optional crop and report OK.
        /// </summary>
        public Status videoModify(uint streamHandle, Int32Rect windowRect)
        {
            return DoDisconnectedAction();
        }

        public Status videoModify(uint streamHandle, Int32Rect windowRect, Rect videoCrop)
        {
            return DoDisconnectedAction();
        }

        public Status videoOverlay(uint streamHandle, Boolean shoulddisplay, int rightmargin,
                                   UInt32 textrgb, UInt32 bkgndrgb, float opacity, string timeformat)
        {
            return DoDisconnectedAction();
        }

        public Status videoDelete(uint streamHandle)
        {
            return DoDisconnectedAction();
        }

        /// <summary>
        /// Anchor, initiate and speed are not validated here, so values such as a negative speed
        /// still return OK.
        /// </summary>
        public Status videoPlay(uint streamHandle, long anchor, long initiate, double speed)
        {
            return DoDisconnectedAction();
        }

        public Status videoSetLowLatencyMode(uint streamHandle, bool isLowLatency)
        {
            return DoDisconnectedAction();
        }

        public Status videoPause(uint streamHandle)
        {
            return DoDisconnectedAction();
        }

        /// <summary>
        /// Returns SYSTEM_NOT_INITIALIZED rather than OK, so a caller that checks the status sees
        /// that no stream info is present.
        /// </summary>
        public VideoGetInfoResponse videoGetInfo(uint streamHandle)
        {
            var response = new VideoGetInfoResponse(Status.SYSTEM_NOT_INITIALIZED);
            _logger.Debug("Disconnected videoGetInfo");
            return response;
        }

        /// <summary>
        /// Stats likewise come back with SYSTEM_NOT_INITIALIZED and a fixed Debug message instead
        /// of the caller-location entry.
        /// </summary>
        public VideoStatsResponse videoGetStats(uint streamHandle)
        {
            var response = new VideoStatsResponse(Status.SYSTEM_NOT_INITIALIZED);
            _logger.Debug("Disconnected videoGetStats");
            return response;
        }

        public Status videoStepForward(uint streamHandle, long anchor)
        {
            return DoDisconnectedAction();
        }

        public Status videoStepBackward(uint streamHandle, long anchor)
        {
            return DoDisconnectedAction();
        }

        public Status videoRotate(uint streamHandle, int rotation)
        {
            return DoDisconnectedAction();
        }

        public Status videoQueueFrames(uint streamHandle, long anchor, long initiate, double speed)
        {
            return DoDisconnectedAction();
        }
        
        /// <summary>
        /// The ref name is never written, so the caller's string keeps whatever it held before,
        /// while the status still says OK.
        /// </summary>
        public Status getID(ref string name)
        {
            return DoDisconnectedAction();
        }

        /// <summary>
        /// The requested width and height are not read; the reply is always SYSTEM_NOT_INITIALIZED
        /// with its own Debug message.
        /// </summary>
        public VideoSnapshotResponse videoSnapshot(uint streamHandle, uint width, uint height)
        {
            var response = new VideoSnapshotResponse(Status.SYSTEM_NOT_INITIALIZED);
            _logger.Debug("Disconnected videoSnapshot");
            return response;
        }

        /// <summary>
        /// Runs videoSnapshot synchronously and wraps it in an already-completed task. The token is
        /// never observed, so the task cannot end as canceled.
        /// </summary>
        public Task<VideoSnapshotResponse> videoSnapshotAsync(CancellationToken tok, uint streamHandle, uint width, uint height)
        {
            return Task.FromResult(videoSnapshot(streamHandle, width, height));
        }

        public Status setNTPServers(string ntp1, string ntp2, string ntp3)
        {
            return DoDisconnectedAction();
        }

        public Status setTimeZone(string tz)
        {
            return DoDisconnectedAction();
        }

        /// <summary>
        /// As with getID, the ref arguments of getStatus, getSystemTime, getSnapshot,
        /// getGroupStatus and getResolution are left untouched. For example, width 0 and height 0
        /// passed to getResolution stay 0 after an OK result.
        /// </summary>
        public Status getStatus(ref TombstoneStatus ts)
        {
            return DoDisconnectedAction();
        }

        public Status getSystemTime(ref Int64 msec)
        {
            return DoDisconnectedAction();
        }

        public Status getSnapshot(ref String filename)
        {
            return DoDisconnectedAction();
        }

        public Status getGroupStatus(ref TombstoneGroupStatus tgs)
        {
            return DoDisconnectedAction();
        }

        public Status getResolution(ref int width, ref int height)
        {
            return DoDisconnectedAction();
        }

        public Status videoSetSecondary(uint streamHandle, string url)
        {
            return DoDisconnectedAction();
        }

        public Status videoDeleteSecondary(uint streamHandle)
        {
            return DoDisconnectedAction();
        }

        public Status videoSetMaxToPrimary(uint videoHandle)
        {
            return DoDisconnectedAction();
        }

        public Status videoSetMaxToSecondary(uint videoHandle)
        {
            return DoDisconnectedAction();
        }

        public Status videoSetMaxToIFrame(uint videoHandle)
        {
            return DoDisconnectedAction();
        }

        /* Group functions */
        public Status groupVideoAdd(uint streamHandle)
        {
            // Each group call reports OK without tracking membership, so adding a handle twice or
            // deleting one never added gives the same result.
            return DoDisconnectedAction();
        }

        public Status groupVideoDelete(uint streamHandle)
        {
            return DoDisconnectedAction();
        }

        /// <summary>
        /// The list is not read, so a null, empty or duplicate-filled list all return OK.
        /// </summary>
        public Status groupVideoAdd(System.Collections.Generic.List<uint> streamHandles)
        {
            return DoDisconnectedAction();
        }

        public Status groupVideoDelete(System.Collections.Generic.List<uint> streamHandles)
        {
            return DoDisconnectedAction();
        }

        public Status groupVideoAddAll()
        {
            return DoDisconnectedAction();
        }

        public Status groupVideoDeleteAll()
        {
            return DoDisconnectedAction();
        }

        public Status groupVideoPlay(long anchor, long initiate, double speed)
        {
            return DoDisconnectedAction();
        }

        public Status groupVideoPause()
        {
            return DoDisconnectedAction();
        }

        public Status groupVideoStepForward(long anchor)
        {
            return DoDisconnectedAction();
        }
        
        public Status groupVideoStepBackward(long anchor)
        {
            return DoDisconnectedAction();
        }

        public Status Reboot()
        {
            return DoDisconnectedAction();
        }

        /// <summary>
        /// Neither checksum nor file is assigned, so nothing is downloaded and the ref strings keep
        /// their prior values.
        /// </summary>
        public Status FileDownload(ref String checksum, ref String file)
        {
            return DoDisconnectedAction();
        }

        public Status FileInstall(ref String file)
        {
            return DoDisconnectedAction();
        }

        public Status InstallValidate()
        {
            return DoDisconnectedAction();
        }

        public Status RestoreDefaults()
        {
            return DoDisconnectedAction();
        }

        public Status GetSyslog(ref string filename)
        {
            return DoDisconnectedAction();
        }

        public Status MarkSyslog()
        {
            return DoDisconnectedAction();
        }

        public Status MarkSyslog(string customMark)
        {
            return DoDisconnectedAction();
        }

        /// <summary>
        /// layerHandle is not written. The caller gets OK with its own prior value still in the
        /// ref, not a fresh handle.
        /// </summary>
        public Status layerAdd(int x, int y, int width, int height, ref uint layerHandle)
        {
            return DoDisconnectedAction();
        }

        public Status layerDelete(uint layerHandle)
        {
            return DoDisconnectedAction();
        }

        public Status raiseLayer(uint layerHandle)
        {
            return DoDisconnectedAction();
        }

        /// <summary>
        /// The image array is never read, so a null or empty buffer is accepted.
        /// </summary>
        public Status graphicSet(int x, int y, int width, int height, byte[] image, uint layerHandle)
        {
            return DoDisconnectedAction();
        }

        public Status graphicClear(int x, int y, int width, int height, uint layerHandle)
        {
            return DoDisconnectedAction();
        }

        public Status graphicClearSet(int clearX, int clearY, int clearWidth, int clearHeight,
                                        int setX, int setY, int setWidth, int setHeight, byte[] image,
                                        uint layerHandle)
        {
            //skip logging in order to suppress log message clutter during Live View init
            return DoDisconnectedAction(log: false);
        }

        public Status spinnerConfigure(int width, int height, byte[][] animationFrames, float frameRate)
        {
            return DoDisconnectedAction();
        }

        public Status spinnerShow(uint streamHandle, bool isVisible)
        {
            // Passes log false like graphicClearSet, so showing or hiding the spinner leaves no
            // Debug entry.
            return DoDisconnectedAction(log: false);
        }

        public Status videoElementCtrl(uint handle, uint elementId, byte[] data)
        {
            return DoDisconnectedAction();
        }

        public Status desktopConnect(ushort port)
        {
            return DoDisconnectedAction();
        }

        /// <summary>
        /// All four desktopConnect overloads return OK without opening anything; the IP, port and
        /// password are ignored.
        /// </summary>
        public Status desktopConnect(string ip, ushort port)
        {
            return DoDisconnectedAction();
        }

        public Status desktopConnect(ushort port, string password)
        {
            return DoDisconnectedAction();
        }

        public Status desktopConnect(string ip, ushort port, string password)
        {
            return DoDisconnectedAction();
        }

        public Status desktopDisconnect()
        {
            return DoDisconnectedAction();
        }

        /* Audio */
        public ProcessAddResponse audioAdd(string audioUrl, PlayState playState, bool forceTcp)
        {
            // The URL, play state and forceTcp flag are not read; the reply is OK with handle 0
            // from DoAudioAddAction.
            return DoAudioAddAction();
        }

        public Status audioDelete(uint streamHandle)
        {
            // Accepts any handle, including the 0 returned by audioAdd.
            return DoDisconnectedAction();
        }

        /// <summary>
        /// Log and return.  Used to avoid call stack clutter by logging entry to a method that
        /// logically should do something, but won't be doing much in disconnected mode.
        /// </summary>
        Status DoDisconnectedAction([System.Runtime.CompilerServices.CallerFilePath] string callerPath = "",
                                    [System.Runtime.CompilerServices.CallerMemberName] string callerMember = "",
                                    [System.Runtime.CompilerServices.CallerLineNumber] int callerLine = 0,
                                    bool log = true)
        {
            // The C# caller-info attributes fill callerPath, callerMember and callerLine at each
            // call site that omits them. For example, a call from disconnectReq is logged as
            // disconnectReq with its file and line, not as DoDisconnectedAction.
            if (log)
            {
                // The message text is string.Empty, so the entry carries only the caller's file,
                // member and line.
                _logger.Debug(string.Empty, callerPath, callerMember, callerLine);
            }

            // Returned whether or not logging ran, so a status check by the caller passes even
            // though nothing was done.
            return Status.OK;
        }

        /// <summary>
        /// Log a specific disconnected message and return a success status with a magic
        /// handle value in the response, as the caller expects that behavior.
        /// </summary>
        ProcessAddResponse DoVideoAddAction()
        {
            // The 0u handle travels back to the caller inside the OK response, and the other video
            // methods here ignore it.
            _logger.Debug("Disconnected videoAdd. Returning handle=0.");
            return new ProcessAddResponse(Status.OK, 0u);
        }

        /// <summary>
        /// Log a specific disconnected message and return a success status with a magic
        /// handle value in the response, as the caller expects that behavior.
        /// </summary>
        ProcessAddResponse DoAudioAddAction()
        {
            _logger.Debug("Disconnected audioAdd. Returning handle=0.");
            // Same shape as DoVideoAddAction; only the message differs, so the log shows which add
            // path was taken.
            return new ProcessAddResponse(Status.OK, 0u);
        }

        /// <summary>
        /// Log a specific disconnected message and return a success status with a magic
        /// handle value in the response, as the caller expects that behavior.
        /// </summary>
        ProcessAddResponse DoExportAddAction()
        {
            _logger.Debug("Disconnected ExportAdd. Returning handle=0.");
            // Called only from ExportAdd; it mirrors the other add helpers with its own message.
            return new ProcessAddResponse(Status.OK, 0u);
        }

        public VideoGetCellInfoResponse videoGetCellInfo(uint streamHandle)
        {
            // Just return success, as the caller will grab the current cell width/height from the
            // retrun values.  It will handle the 0/0 when disconnected.
            _logger.Debug("Disconnected videoGetCellInfo. Returning OK status.");
            // Built with Status.OK only; the cell size the caller reads is whatever
            // VideoGetCellInfoResponse holds for that constructor.
            return new VideoGetCellInfoResponse(Status.OK);
        }

        public Status UpdateAuthentication(string authentication)
        {
            // The authentication string is discarded, and the next call behaves the same
            // regardless of it.
            return DoDisconnectedAction();
        }

        public VideoStopResponse videoStop(uint streamHandle)
        {
            // Just return success, as the callers use this to clear out cell names etc, which
            // we've already done in view logic.  No need to do anything else when we're not
            // connected.
            _logger.Debug("Disconnected videoStop. Returning OK status.");
            // Returns its own response type with OK, logged with a fixed message rather than the
            // caller location.
            return new VideoStopResponse(Status.OK);
        }

        public Status enableLiveTimestamp(uint streamHandle, bool enable)
        {
            return DoDisconnectedAction();
        }

        public Status configureAnalyticsOverlay(uint streamHandle, bool enableMotion, bool enableDrawing)
        {
            return DoDisconnectedAction();
        }

        public Status configureLatencyMeasurementMode(uint streamHandle, bool enable)
        {
            return DoDisconnectedAction();
        }

        public Status NotifyPtzStartedOrStopped(uint streamHandle, bool started, long eventTimeInUSecs)
        {
            return DoDisconnectedAction();
        }

        public Status FtpSetPassword(string password)
        {
            // Logged at Error level rather than Debug, the only Error entry in this class; the
            // password is discarded.
            _logger.Error("Attempted to set FTP password while disconnected");
            // One of the few methods returning Status to report failure, so a caller that checks
            // the result sees that the password was not set.
            return Status.SYSTEM_NOT_INITIALIZED;
        }

        public Status configureDNNAnalyticsOverlay(uint streamHandle, bool showActiveOverlays, bool showBoundingBoxes, bool showDetectionZones, bool showCountingLines, bool showCountingLineCounts)
        {
            // None of the five display flags are read; any combination gives OK.
            return DoDisconnectedAction();
        }

        public ProcessAddResponse ExportAdd(string inputFileUrl, string outputFile)
        {
            // The input URL and output file are not read, and no file is created; the reply is OK
            // with handle 0.
            return DoExportAddAction();
        }

        public Status ExportDelete(uint processHandle)
        {
            // Accepts any process handle, including the 0 from ExportAdd, and logs the call via
            // DoDisconnectedAction.
            return DoDisconnectedAction();
        }
    }
}
