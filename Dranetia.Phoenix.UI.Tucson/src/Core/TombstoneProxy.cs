/*
 * Implements TombstoneInterface by wrapping another implementation. Videos added through
 * StreamSettings run in a separately started local process instead of going through the wrapped
 * interface. The abstract base maps locally counted handles to the processes it starts. Subclasses
 * build a ProcessStartInfo from the stream's layer handle, URL and, in one case, pipeline type,
 * then pass it to the protected videoAdd, which starts and records the process. videoDelete kills
 * a process by its handle. The other videoAdd overloads and videoGetCellInfo throw
 * NotSupportedException, and almost every remaining call is forwarded unchanged.
 */
using elnoVex;
using elnoVex.Common;
using elnoVex.Responses;
using elnoVex.StreamSettings;
using elnoVex.utils;
using System.Diagnostics;
using System;
using System.Windows;
using Common;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;

namespace Dranetia.Phoenix.UI.Tucson.Core
{
    /// <summary>
    /// A custom decorator that will start a process in order to render the video stream
    /// as an alternative to rendering in orpheus
    /// </summary>
    public abstract class CustomVideoProcessTombstoneInterfaceDecorator : TombstoneInterface
    {
        /// <summary>
        /// Receives every call this class doesn't handle itself; it is set once in the constructor
        /// and not checked for null.
        /// </summary>
        private readonly TombstoneInterface _wrappedThing;

        /// <summary>
        /// Holds the processes this object started, keyed by the handles videoAdd returned;
        /// videoDelete is the only place entries are removed.
        /// </summary>
        private readonly Dictionary<uint, Process> _videoProcesses;
        /// <summary>
        /// The next handle to give out. It starts at 20000, goes up by one on each process-starting
        /// videoAdd and is never decremented, so deleted handles are not handed out again.
        /// </summary>
        private uint _handleCounter = 20000;

        public CustomVideoProcessTombstoneInterfaceDecorator(TombstoneInterface toWrap)
        {
            _wrappedThing = toWrap;
            _videoProcesses = new Dictionary<uint, Process>();
        }

        /// <summary>
        /// Takes the next handle before starting the process, so if Start throws, that handle is
        /// used up and nothing is recorded. Example: on a new instance, the first two calls return
        /// handles 20000 and 20001.
        /// </summary>
        protected VideoAddResponse videoAdd(ProcessStartInfo processStartInfo)
        {
            // Creating a fake handle
            uint handle = _handleCounter++;

            // The child process runs on its own; the Process object is kept only so videoDelete
            // can kill it later.
            var process = new Process { StartInfo = processStartInfo };
            process.Start();

            _videoProcesses.Add(handle, process);

            // OK means only that Start returned without throwing; whether the process keeps
            // running is not checked.
            return new VideoAddResponse(Status.OK, handle);
        }

        /// <summary>
        /// Each subclass turns the settings into a ProcessStartInfo and returns the result of the
        /// protected overload, so the handle always comes from the local counter.
        /// </summary>
        public abstract VideoAddResponse videoAdd(StreamSettings settings);

        /// <summary>
        /// Handles that were never returned by videoAdd, or were already deleted, give
        /// INVALID_REQUEST. The call is not forwarded, so the wrapped interface never sees these
        /// deletions.
        /// </summary>
        public Status videoDelete(uint streamHandle)
        {
            if(!_videoProcesses.TryGetValue(streamHandle, out Process process))
            {
                return Status.INVALID_REQUEST;
            }

            try
            {
                // Removing the entry before Kill means that if Kill throws, for example because
                // the process has already exited, the handle is still released and the method
                // returns OK.
                _videoProcesses.Remove(streamHandle);
                process.Kill();
            }
            catch(Exception)
            {
                // Doesn't matter, the process no longer exists in the list/dictionary
            }

            return Status.OK;
        }

        /// <summary>
        /// From here on, calls are forwarded unchanged to the wrapped interface and return its
        /// result, except for the overloads that throw NotSupportedException.
        /// </summary>
        public AudioAddResponse audioAdd(string audioUrl, PlayState playState, bool forceTcp)
        {
            return _wrappedThing.audioAdd(audioUrl, playState, forceTcp);
        }

        public Status audioDelete(uint streamHandle)
        {
            return _wrappedThing.audioDelete(streamHandle);
        }

        public Status ClearConfig()
        {
            return _wrappedThing.ClearConfig();
        }

        public Status connectReq()
        {
            return _wrappedThing.connectReq();
        }

        public Status desktopConnect(ushort port)
        {
            return _wrappedThing.desktopConnect(port);
        }

        public Status desktopConnect(ushort port, string password)
        {
            return _wrappedThing.desktopConnect(port, password);
        }

        public Status desktopConnect(string ip, ushort port)
        {
            return _wrappedThing.desktopConnect(ip, port);
        }

        public Status desktopConnect(string ip, ushort port, string password)
        {
            return _wrappedThing.desktopConnect(ip, port, password);
        }

        public Status desktopDisconnect()
        {
            return _wrappedThing.desktopDisconnect();
        }

        public Status disconnectReq()
        {
            return _wrappedThing.disconnectReq();
        }

        /// <summary>
        /// ref parameters are passed straight through, so any value the wrapped interface writes
        /// reaches the caller.
        /// </summary>
        public Status FileDownload(ref string checksum, ref string file)
        {
            return _wrappedThing.FileDownload(ref checksum, ref file);
        }

        public Status FileInstall(ref string file)
        {
            return _wrappedThing.FileInstall(ref file);
        }

        public Status ForceUnlock()
        {
            return _wrappedThing.ForceUnlock();
        }

        public Status getGroupStatus(ref TombstoneGroupStatus tgs)
        {
            return _wrappedThing.getGroupStatus(ref tgs);
        }

        public Status getID(ref string name)
        {
            return _wrappedThing.getID(ref name);
        }

        public Status getResolution(ref int width, ref int height)
        {
            return _wrappedThing.getResolution(ref width, ref height);
        }

        public Status getSnapshot(ref string filename)
        {
            return _wrappedThing.getSnapshot(ref filename);
        }

        public Status getStatus(ref TombstoneStatus ts)
        {
            return _wrappedThing.getStatus(ref ts);
        }

        public Status GetSyslog(ref string filename)
        {
            return _wrappedThing.GetSyslog(ref filename);
        }

        public Status getSystemTime(ref long msec)
        {
            return _wrappedThing.getSystemTime(ref msec);
        }

        public Status graphicClear(int x, int y, int width, int height, uint layerHandle)
        {
            return _wrappedThing.graphicClear(x, y, width, height, layerHandle);
        }

        public Status graphicClearSet(int clearX, int clearY, int clearWidth, int clearHeight, int setX, int setY, int setWidth, int setHeight, byte[] image, uint layerHandle)
        {
            return _wrappedThing.graphicClearSet(clearX, clearY, clearWidth, clearHeight, setX, setY, setWidth, setHeight, image, layerHandle);
        }

        public Status spinnerConfigure(int width, int height, byte[][] animationFrames, float frameRate)
        {
            return _wrappedThing.spinnerConfigure(width, height, animationFrames, frameRate);
        }

        /// <summary>
        /// Per-stream calls like this pass the caller's handle on as given; handles from
        /// videoAdd(StreamSettings) come from the local counter, not from the wrapped interface.
        /// </summary>
        public Status spinnerShow(uint streamHandle, bool isVisible)
        {
            return _wrappedThing.spinnerShow(streamHandle, isVisible);
        }

        public Status graphicSet(int x, int y, int width, int height, byte[] image, uint layerHandle)
        {
            return _wrappedThing.graphicSet(x, y, width, height, image, layerHandle);
        }

        public Status groupVideoAdd(List<uint> streamHandles)
        {
            return _wrappedThing.groupVideoAdd(streamHandles);
        }

        public Status groupVideoAdd(uint streamHandle)
        {
            return _wrappedThing.groupVideoAdd(streamHandle);
        }

        public Status groupVideoAddAll()
        {
            return _wrappedThing.groupVideoAddAll();
        }

        public Status groupVideoDelete(List<uint> streamHandles)
        {
            return _wrappedThing.groupVideoDelete(streamHandles);
        }

        public Status groupVideoDelete(uint streamHandle)
        {
            return _wrappedThing.groupVideoDelete(streamHandle);
        }

        public Status groupVideoDeleteAll()
        {
            return _wrappedThing.groupVideoDeleteAll();
        }

        public Status groupVideoPause()
        {
            return _wrappedThing.groupVideoPause();
        }

        public Status groupVideoPlay(long anchor, long initiate, double speed)
        {
            return _wrappedThing.groupVideoPlay(anchor, initiate, speed);
        }

        public Status groupVideoStepBackward(long anchor)
        {
            return _wrappedThing.groupVideoStepBackward(anchor);
        }

        public Status groupVideoStepForward(long anchor)
        {
            return _wrappedThing.groupVideoStepForward(anchor);
        }

        public Status InstallValidate()
        {
            return _wrappedThing.InstallValidate();
        }

        /// <summary>
        /// The layer handle the wrapped interface writes through ref comes back to the caller, who
        /// can later pass it in StreamSettings.LayerHandle.
        /// </summary>
        public Status layerAdd(int x, int y, int width, int height, ref uint layerHandle)
        {
            return _wrappedThing.layerAdd(x, y, width, height, ref layerHandle);
        }

        public Status layerDelete(uint layerHandle)
        {
            return _wrappedThing.layerDelete(layerHandle);
        }

        public Status Lock()
        {
            return _wrappedThing.Lock();
        }

        public Status MarkSyslog()
        {
            return _wrappedThing.MarkSyslog();
        }

        public Status MarkSyslog(string customMark)
        {
            return _wrappedThing.MarkSyslog(customMark);
        }

        public Status raiseLayer(uint layerHandle)
        {
            return _wrappedThing.raiseLayer(layerHandle);
        }

        public Status Reboot()
        {
            return _wrappedThing.Reboot();
        }

        public Status RegisterEventListener(TombstoneEventInterface tei)
        {
            return _wrappedThing.RegisterEventListener(tei);
        }

        public Status RestoreDefaults()
        {
            return _wrappedThing.RestoreDefaults();
        }

        public Status setNTPServers(string ntp1, string ntp2, string ntp3)
        {
            return _wrappedThing.setNTPServers(ntp1, ntp2, ntp3);
        }

        public Status setTimeZone(string tz)
        {
            return _wrappedThing.setTimeZone(tz);
        }

        public Status Unlock()
        {
            return _wrappedThing.Unlock();
        }

        public Status UnregisterEventListener()
        {
            return _wrappedThing.UnregisterEventListener();
        }

        /// <summary>
        /// This and the next two URL-based overloads always throw NotSupportedException; streams
        /// can be added only through videoAdd(StreamSettings).
        /// </summary>
        public VideoAddResponse videoAdd(string url, uint layerHandle, Int32Rect position, PipelineTemplate pipeline)
        {
            throw new NotSupportedException();
        }

        public VideoAddResponse videoAdd(string url, uint layerHandle, Int32Rect position, PlayState playState, int rotation, PipelineTemplate pipeline)
        {
            throw new NotSupportedException();
        }

        public VideoAddResponse videoAdd(string url, string secondaryUri, StartUpMode sumode, uint layerHandle, Int32Rect position, PipelineTemplate pipeline)
        {
            throw new NotSupportedException();
        }

        public Status videoElementCtrl(uint handle, uint elementID, byte[] data)
        {
            return _wrappedThing.videoElementCtrl(handle, elementID, data);
        }

        public VideoGetInfoResponse videoGetInfo(uint streamHandle)
        {
            return _wrappedThing.videoGetInfo(streamHandle);
        }

        public VideoStatsResponse videoGetStats(uint streamHandle)
        {
            return _wrappedThing.videoGetStats(streamHandle);
        }

        /// <summary>
        /// Both videoModify overloads forward the handle as given; nothing here changes the window
        /// of a locally started process.
        /// </summary>
        public Status videoModify(uint streamHandle, Int32Rect windowRect)
        {
            return _wrappedThing.videoModify(streamHandle, windowRect);
        }

        public Status videoModify(uint streamHandle, Int32Rect windowRect, Rect videoCrop)
        {
            return _wrappedThing.videoModify(streamHandle, windowRect, videoCrop);
        }

        public Status videoOverlay(uint streamHandle, bool shoulddisplay, int rightmargin, uint textrgb, uint bkgndrgb, float opacity, string timeformat)
        {
            return _wrappedThing.videoOverlay(streamHandle, shoulddisplay, rightmargin, textrgb, bkgndrgb, opacity, timeformat);
        }

        /// <summary>
        /// Pause, play, step and queue calls go to the wrapped interface only; a locally started
        /// process is not affected by them.
        /// </summary>
        public Status videoPause(uint streamHandle)
        {
            return _wrappedThing.videoPause(streamHandle);
        }

        public Status videoPlay(uint streamHandle, long anchor, long initiate, double speed)
        {
            return _wrappedThing.videoPlay(streamHandle, anchor, initiate, speed);
        }

        public Status videoSetLowLatencyMode(uint streamHandle, bool isLowLatency)
        {
            return _wrappedThing.videoSetLowLatencyMode(streamHandle, isLowLatency);
        }

        public Status videoQueueFrames(uint streamHandle, long anchor, long initiate, double speed)
        {
            return _wrappedThing.videoQueueFrames(streamHandle, anchor, initiate, speed);
        }

        public Status videoRotate(uint streamHandle, int rotation)
        {
            return _wrappedThing.videoRotate(streamHandle, rotation);
        }

        public Status videoSetMaxToIFrame(uint videoHandle)
        {
            return _wrappedThing.videoSetMaxToIFrame(videoHandle);
        }

        public Status videoSetMaxToPrimary(uint videoHandle)
        {
            return _wrappedThing.videoSetMaxToPrimary(videoHandle);
        }

        public Status videoSetMaxToSecondary(uint videoHandle)
        {
            return _wrappedThing.videoSetMaxToSecondary(videoHandle);
        }

        public VideoSnapshotResponse videoSnapshot(uint streamHandle, uint width, uint height)
        {
            return _wrappedThing.videoSnapshot(streamHandle, width, height);
        }

        /// <summary>
        /// Returns the wrapped interface's task itself, so cancellation through tok and any fault
        /// come from it.
        /// </summary>
        public Task<VideoSnapshotResponse> videoSnapshotAsync(CancellationToken tok, uint streamHandle, uint width, uint height)
        {
            return _wrappedThing.videoSnapshotAsync(tok, streamHandle, width, height);
        }

        public Status videoStepBackward(uint streamHandle, long anchor)
        {
            return _wrappedThing.videoStepBackward(streamHandle, anchor);
        }

        public Status videoStepForward(uint streamHandle, long anchor)
        {
            return _wrappedThing.videoStepForward(streamHandle, anchor);
        }

        /// <summary>
        /// Always throws NotSupportedException, unlike videoGetInfo and videoGetStats, which are
        /// forwarded.
        /// </summary>
        public VideoGetCellInfoResponse videoGetCellInfo(uint streamHandle)
        {
            throw new NotSupportedException();
        }

        public Status UpdateAuthentication(string authentication)
        {
            return _wrappedThing.UpdateAuthentication(authentication);
        }

        /// <summary>
        /// Unlike videoDelete, videoStop is forwarded and does not kill a process started by this
        /// object.
        /// </summary>
        public VideoStopResponse videoStop(uint streamHandle)
        {
            return _wrappedThing.videoStop(streamHandle);
        }

        public Status enableLiveTimestamp(uint streamHandle, bool enable)
        {
            return _wrappedThing.enableLiveTimestamp(streamHandle, enable);
        }

        public Status configureAnalyticsOverlay(uint streamHandle, bool enableMotion, bool enableDrawing)
        {
            return _wrappedThing.configureAnalyticsOverlay(streamHandle, enableMotion, enableDrawing);
        }

        public Status configureLineCounters(uint streamHandle, LineCounterConfig[] visibleCounterTypes)
        {
            return _wrappedThing.configureLineCounters(streamHandle, visibleCounterTypes);
        }

        public Status setLineCounterSelection(uint streamHandle, string GUID, bool isSelected)
        {
            return _wrappedThing.setLineCounterSelection(streamHandle, GUID, isSelected);
        }

        public Status setLineCounterStartValues(uint streamHandle, string startTimeMetadata)
        {
            return _wrappedThing.setLineCounterStartValues(streamHandle, startTimeMetadata);
        }

        public Status configureLatencyMeasurementMode(uint streamHandle, bool enable)
        {
            return _wrappedThing.configureLatencyMeasurementMode(streamHandle, enable);
        }

        public Status NotifyPtzStartedOrStopped(uint streamHandle, bool started, long eventTimeInUSecs)
        {
            return _wrappedThing.NotifyPtzStartedOrStopped(streamHandle, started, eventTimeInUSecs);
        }

        /// <summary>
        /// The password is passed on as given.
        /// </summary>
        public Status FtpSetPassword(string password)
        {
            return _wrappedThing.FtpSetPassword(password);
        }
    }

    /// <summary>
    /// Spawns an external video decoder process (vx_decoder) instead of rendering in orpheus.
    /// </summary>
    public class VxdTombstoneInterfaceDecorator : CustomVideoProcessTombstoneInterfaceDecorator
    {
        /// <summary>
        /// Working directory of the decoder process; FileName below is this directory with the
        /// executable name appended.
        /// </summary>
        private const string VXD_DIR = @"C:\Users\devuser\Downloads\Tucson.1.10.2779.424\lib\LocalDecoding\LocalDecoding64\bin";

        public VxdTombstoneInterfaceDecorator(TombstoneInterface wrappedThing)
            :base(wrappedThing)
        {

        }

        /// <summary>
        /// Builds a command line of three space-separated key=value arguments: the layer handle,
        /// the quoted URL and the pipeline type name. Example: LayerHandle 42 and Url a"b give
        /// hwnd=42 url="a\"b" type= followed by the pipeline name.
        /// </summary>
        public override VideoAddResponse videoAdd(StreamSettings streamSettings)
        {
            var layerHandle = streamSettings.LayerHandle;
            // Double quotes inside the URL are backslash-escaped so the URL stays one quoted
            // argument; a null Url becomes an empty quoted value.
            var videoUrl = streamSettings.Url?.Replace("\"", "\\\"");
            var pipelineType = streamSettings.PipelineType.getName();

            // Keep in mind that the command line must be a space separated list of args if UseShellExecute is false
            var processStartInfo = new ProcessStartInfo
            {
                FileName = @"C:\Users\devuser\Downloads\Tucson.1.10.2779.424\lib\LocalDecoding\LocalDecoding64\bin\vx_decoder.exe",
                WorkingDirectory = VXD_DIR,
                Arguments = $"hwnd={layerHandle} url=\"{videoUrl}\" type={pipelineType}",
                UseShellExecute = false,
                CreateNoWindow = true,
            };

            // The base overload starts the process and picks the handle, so the handle returned
            // does not depend on the layer handle.
            return videoAdd(processStartInfo);
        }
    }

    /// <summary>
    /// "Video Player eXample program (using VLC)" - spawns a basic process that uses VLC for decoding instead of rendering in orpheus.
    /// </summary>
    public class VlcTombstoneInterfaceDecorator : CustomVideoProcessTombstoneInterfaceDecorator
    {
        /// <summary>
        /// Needed to resolve the references to VLC dlls
        /// </summary>
        private const string VX_PLAYER_DIR = @"C:\Users\devuser\Downloads\Tucson.0.0.1.72\lib\LocalDecoding";

        /// <summary>
        /// Passes the wrapped interface to the base; the only behaviour this subclass adds is the
        /// videoAdd override below.
        /// </summary>
        public VlcTombstoneInterfaceDecorator(TombstoneInterface wrappedThing)
            :base(wrappedThing)
        {
            
        }

        /// <summary>
        /// Builds the same command line as the other decoder, minus the type argument. The child
        /// also gets VLC_PLUGIN_PATH on top of the inherited environment. EnvironmentVariables.Add
        /// throws ArgumentException if the parent environment already defines that variable.
        /// </summary>
        public override VideoAddResponse videoAdd(StreamSettings streamSettings)
        {
            var layerHandle = streamSettings.LayerHandle;
            var videoUrl = streamSettings.Url?.Replace("\"", "\\\"");

            // Keep in mind that the command line must be a space separated list of args if UseShellExecute is false
            var processStartInfo = new ProcessStartInfo
            {
                FileName = @"C:\Users\devuser\Downloads\Tucson.0.0.1.72\lib\LocalDecoding\vx_player.exe",
                WorkingDirectory = VX_PLAYER_DIR,
                Arguments = $"hwnd={layerHandle} url=\"{videoUrl}\"",
                UseShellExecute = false,
                CreateNoWindow = true,
            };

            // VLC Plugins dir
            processStartInfo.EnvironmentVariables.Add("VLC_PLUGIN_PATH", @"C:\Users\devuser\Downloads\Tucson.0.0.1.72\lib\LocalDecoding\libvlc\lib\vlc\plugins");

            // As in the other subclass, the base starts the process and picks the handle that is
            // returned.
            return videoAdd(processStartInfo);
        }
    }
}
