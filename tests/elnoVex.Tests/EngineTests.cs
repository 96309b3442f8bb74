using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows;
using elnoVex.Common;
using elnoVex.Errors;
using elnoVex.StreamSettings;
using elnoVex.utils;
using ElnoVexDecoder;
using Xunit;

namespace elnoVex.Tests
{
    /// <summary>
    /// The engine's commands, one per job group, through Tucson.AddTombstone as the video layer joins it, against the
    /// decoder stand-in on 127.0.0.1.
    /// </summary>
    public sealed class EngineTests : IDisposable
    {
        private readonly DecoderUnit _unit;
        private readonly Tucson _tucson;
        private readonly Listener _events = new Listener();
        private readonly TombstoneInterface _decoder;

        public EngineTests()
        {
            string root = Path.Combine(Path.GetTempPath(), "elnoVex.Tests." + Guid.NewGuid().ToString("N"));
            this._unit = new DecoderUnit(new IPEndPoint(IPAddress.Loopback, 0), new IPEndPoint(IPAddress.Loopback, 0), root);
            this._unit.Start();
            var logger = new LoggerUtil(new LoggingConfig());
            this._tucson = new Tucson(null, logger);
            this._decoder = this._tucson.AddTombstone(this._unit.CommandEndPoint, logger);
            this._decoder.RegisterEventListener(this._events);
            Assert.Equal(Status.SUCCESS, this._decoder.connectReq());
            Assert.True(this._events.Connected.Task.Wait(TimeSpan.FromSeconds(10)), "no connection to the stand-in");
        }

        public void Dispose()
        {
            this._tucson.Destruct();
            this._unit.Dispose();
            Directory.Delete(this._unit.Root, true);
        }

        private uint AddVideo(string url)
        {
            var settings = new RtspStreamSettings(url, "", "", StartUpMode.Primary, 0, new Int32Rect(10, 20, 640, 360),
                new global::Common.PlayState(0, 0, 0), 0, PipelineTemplate.getPipelineTemplateObject("default"), false, true, false,
                false, false, false, false, false, 1500, default);
            var response = this._decoder.videoAdd(settings);
            Assert.Equal(Status.SUCCESS, response.Result);
            return response.NewProcessHandle.Value;
        }

        [Fact]
        public void Lock_accepts_the_units_version_and_changes_need_it()
        {
            Assert.Equal(Status.SUCCESS, this._decoder.Lock());
            Assert.False(this._decoder.UsesFtps);
            Assert.Equal(Status.SUCCESS, this._decoder.Unlock());

            uint layer = 0;
            Assert.Equal(Status.IMPERMISSIBLE, this._decoder.layerAdd(0, 0, 100, 100, ref layer));
        }

        [Fact]
        public void A_unit_of_a_newer_major_version_is_refused_with_a_version_error()
        {
            this._unit.ApiVersion = "4:0";

            Assert.Equal(Status.ERROR_INCOMPATIBLE_VERSION, this._decoder.Lock());
            Assert.True(this._events.Errors.TryTake(out var error, TimeSpan.FromSeconds(5)));
            Assert.Equal(Error.ERROR_VERSION_TOO_HIGH, error);
        }

        [Fact]
        public void An_added_video_gets_a_handle_and_its_start_event_reaches_the_listener()
        {
            this._decoder.Lock();
            uint handle = this.AddVideo("rtsp://camera/live");

            Assert.True(this._events.VideoEvents.TryTake(out var evt, TimeSpan.FromSeconds(5)));
            Assert.Equal((handle, VideoEvent.VEVENT_SWITCH_PRIMARY), evt);
            Assert.Equal(1, this._unit.VideoCount);

            Assert.Equal(Status.SUCCESS, this._decoder.videoDelete(handle));
            Assert.Equal(0, this._unit.VideoCount);
        }

        [Fact]
        public void A_command_for_an_unknown_stream_gets_the_units_error_reply()
        {
            this._decoder.Lock();

            Assert.Equal(Status.NOT_IN_USE, this._decoder.videoDelete(4242));
            Assert.Equal(Status.NOT_IN_USE, this._decoder.videoGetInfo(4242).Result);
        }

        [Fact]
        public void Video_info_and_cell_info_describe_the_stream_as_added_and_moved()
        {
            this._decoder.Lock();
            uint handle = this.AddVideo("rtsp://camera/2");
            Assert.Equal(Status.SUCCESS, this._decoder.videoModify(handle, new Int32Rect(5, 6, 320, 240)));

            var info = this._decoder.videoGetInfo(handle);
            var cell = this._decoder.videoGetCellInfo(handle);

            Assert.Equal("rtsp://camera/2", info.Url.Value);
            Assert.Equal(320, info.Width.Value);
            Assert.Equal(240, info.Height.Value);
            Assert.Equal(5, cell.Info.Position.X);
            Assert.Equal(6, cell.Info.Position.Y);
        }

        [Fact]
        public async Task A_snapshot_given_up_before_the_reply_ends_with_a_timeout_status()
        {
            this._decoder.Lock();
            uint handle = this.AddVideo("rtsp://camera/snap");

            var response = await this._decoder.videoSnapshotAsync(new System.Threading.CancellationToken(true), handle, 0, 0);

            Assert.Equal(Status.ERROR_OPERATION_TIMEOUT, response.Result);
        }

        [Fact]
        public void A_graphic_goes_to_an_added_layer_and_not_to_a_removed_one()
        {
            this._decoder.Lock();
            uint layer = 0;
            Assert.Equal(Status.SUCCESS, this._decoder.layerAdd(0, 0, 1920, 1080, ref layer));
            Assert.NotEqual(0u, layer);

            Assert.Equal(Status.SUCCESS, this._decoder.graphicSet(10, 10, 2, 2, new byte[16], layer));
            Assert.Equal(Status.SUCCESS, this._decoder.layerDelete(layer));
            Assert.Equal(Status.NOT_IN_USE, this._decoder.graphicSet(10, 10, 2, 2, new byte[16], layer));
        }

        [Fact]
        public void Streams_added_to_the_group_are_in_its_status()
        {
            this._decoder.Lock();
            uint a = this.AddVideo("rtsp://camera/a");
            uint b = this.AddVideo("rtsp://camera/b");

            Assert.Equal(Status.SUCCESS, this._decoder.groupVideoAdd(new List<uint> { a, b }));
            Assert.Equal(Status.SUCCESS, this._decoder.groupVideoPlay(100, 0, 1.0));
            var group = new TombstoneGroupStatus();
            Assert.Equal(Status.SUCCESS, this._decoder.getGroupStatus(ref group));

            Assert.Equal(new[] { a, b }, group.GroupHandleList.OrderBy(h => h));
        }

        [Fact]
        public void An_audio_stream_is_added_and_counted_in_the_status()
        {
            this._decoder.Lock();
            var response = this._decoder.audioAdd("rtsp://camera/audio", new global::Common.PlayState(0, 0, 1.0), false);
            Assert.Equal(Status.SUCCESS, response.Result);

            var status = new TombstoneStatus();
            Assert.Equal(Status.SUCCESS, this._decoder.getStatus(ref status));

            Assert.Equal(new[] { response.NewProcessHandle.Value }, status.AudioHandleList);
            Assert.Equal("3.0.0.0", status.SysVersion);
        }

        [BlowfishFact]
        public void The_ftp_password_set_on_the_unit_lets_its_system_log_be_fetched()
        {
            this._decoder.Lock();
            Assert.Equal(Status.SUCCESS, this._decoder.FtpSetPassword("Secret12"));
            Assert.Equal(Status.SUCCESS, this._decoder.MarkSyslog("support case 7"));
            string file = "";
            Assert.Equal(Status.SUCCESS, this._decoder.GetSyslog(ref file));

            var request = (FtpWebRequest)WebRequest.Create($"ftp://{this._unit.FtpEndPoint}/{file}");
            request.Method = WebRequestMethods.Ftp.DownloadFile;
            request.Credentials = new NetworkCredential("phoenix", "Secret12");
            using (var response = request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                Assert.Contains("support case 7", reader.ReadToEnd());
            }
        }

        [Fact]
        public void A_newer_revision_command_is_answered_with_a_handle()
        {
            this._decoder.Lock();
            uint handle = this.AddVideo("rtsp://camera/dnn");

            Assert.Equal(Status.SUCCESS, this._decoder.configureDNNAnalyticsOverlay(handle, true, true, false, true, false));
            var export = this._decoder.ExportAdd("file:///clip.mkv", "/exports/clip.mp4");

            Assert.Equal(Status.SUCCESS, export.Result);
            Assert.True(export.NewProcessHandle.HasValue);
        }

        /// <summary>Records what the unit reports.</summary>
        private sealed class Listener : TombstoneEventInterface
        {
            public readonly TaskCompletionSource<bool> Connected = new TaskCompletionSource<bool>();
            public readonly BlockingCollection<(uint, VideoEvent)> VideoEvents = new BlockingCollection<(uint, VideoEvent)>();
            public readonly BlockingCollection<Error> Errors = new BlockingCollection<Error>();

            public void OnConnected(IPAddress ip, int port) => this.Connected.TrySetResult(true);
            public void OnDisconnected() { }
            public void OnLocked(IPAddress ip, int port) { }
            public void OnUnlocked(IPAddress ip, int port) { }
            public void OnEvent(string msg, Event eventType, uint handle) { }
            public void OnError(string errmsg, Error errorType, uint handle) => this.Errors.Add(errorType);
            public void OnVideoEvent(string message, VideoEvent eventType, uint handle) => this.VideoEvents.Add((handle, eventType));
            public void OnVideoCellEvent(string msg, uint handle, VideoCellChange vcc) { }
            public void OnTimestamp(uint handle, long timeInMs) { }
            public void OnBuffering(uint handle, long timeInMs, int percentFull, bool selfBlocked) { }
            public void OnLineCountersChanged(uint handle, IList<string> changedCounterIds) { }
            public void OnVxdError(string message, VxdError data, uint handle) { }
            public void OnVxdRtspError(uint handle, RtspError error) { }
            public void OnVxdHttpError(uint handle, HttpError error) { }
            public void OnVxdStreamError(uint handle, StreamError error) { }
            public void OnVxdFileIOError(uint handle, FileIOError error) { }
            public void OnVideoElementData(uint streamHandle, uint elementId, byte[] data) { }
            public void OnAudioEvent(string msg, AudioEvent id, uint handle) { }
        }
    }

    /// <summary>A test that needs the native Blowfish stand-in; skipped where no C compiler built it.</summary>
    public sealed class BlowfishFactAttribute : FactAttribute
    {
        public BlowfishFactAttribute()
        {
            string dir = Path.GetDirectoryName(typeof(BlowfishFactAttribute).Assembly.Location);
            if (!File.Exists(Path.Combine(dir, "libBlowfishDLL.so")) && !File.Exists(Path.Combine(dir, "BlowfishDLL.dll")))
            {
                this.Skip = "The Blowfish stand-in (stubs/BlowfishDLL) is not built here.";
            }
        }
    }
}
