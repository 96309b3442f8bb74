// Plain stand-in for the decoder unit that elnoVex drives (a device that can't be had). It keeps in memory what a
// client adds, changes and removes (layers, graphics, video and audio streams, the playback group, settings), answers
// each command from that state, and sends the events a decoder sends: a started stream's quality switch, its "video
// out" a tick after the answer (a decoder's first picture comes after it; again after play, queue or step),
// the time of each playing stream, "network down" while a file source is gone, an HTTP error while a JPEG-pull source
// (http: URL) gives no JPEG picture (it pulls one each tick, with the stream's authentication as the auth_token
// cookie), each immersive element request's answer, a package install's completion; it restarts a moment after a
// reboot. Files (system log, firmware, an enhanced unit's snapshots) live in the folder its FTP server serves; the
// local unit (Local) writes snapshots to %TEMP%/Snapshot, where its client reads them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using elnoVex.Common.Messages;
using elnoVex.utils;
using Google.ProtocolBuffers;

namespace ElnoVexDecoder
{
    public sealed class DecoderUnit : IDisposable
    {
        private class Stream_
        {
            public string Url;
            public Coordinates Position;
            public Size Size;
            public uint Layer;
            public double Speed;
            public bool Paused;
            public long Anchor;
            public int Rotation;
            public VideoCellChange Cell;
            public int Client;
            public long Since;
            public bool Down;
            public VideoElement Element;
            public string Auth;
            public HttpStatusCode Pulled;
            public bool Started;
        }

        /// <summary>How long after its answer to a reboot the unit restarts.</summary>
        private static readonly TimeSpan RestartDelay = TimeSpan.FromSeconds(1);

        private readonly TcpListener _listener;
        private readonly FtpServer _ftp;
        private readonly object _lock = new object();
        private readonly List<TcpClient> _clients = new List<TcpClient>();
        private readonly Dictionary<int, Action<ResponseMsg>> _senders = new Dictionary<int, Action<ResponseMsg>>();
        private readonly Dictionary<uint, Size> _layers = new Dictionary<uint, Size>();
        private readonly Dictionary<uint, Stream_> _videos = new Dictionary<uint, Stream_>();
        private readonly Dictionary<uint, Stream_> _audio = new Dictionary<uint, Stream_>();
        private readonly HashSet<uint> _exports = new HashSet<uint>();
        private readonly SortedSet<uint> _group = new SortedSet<uint>();
        private readonly List<string> _syslog = new List<string>();
        /// <summary>The station that holds the lock, known by its address (its client's lock sends nothing else).</summary>
        private IPAddress _lockOwner;
        private int _nextClient;
        private uint _nextHandle = 1;
        private string _downloaded;
        private volatile bool _stopped;

        public DecoderUnit(IPEndPoint commandEndPoint, IPEndPoint ftpEndPoint, string root)
        {
            this._listener = new TcpListener(commandEndPoint);
            this.Root = root;
            Directory.CreateDirectory(root);
            this._ftp = new FtpServer(ftpEndPoint, root, () => this.FtpPassword);
        }

        public string Root { get; }

        /// <summary>
        /// The local decoder (Sys on the client's own machine): it takes commands from an unlocked client, as 022's
        /// LocalDecoder never locks it, and the window handles it is given as its layers.
        /// </summary>
        public bool Local { get; set; }

        /// <summary>How often a playing stream's time is sent.</summary>
        public TimeSpan TimestampInterval { get; set; } = TimeSpan.FromMilliseconds(200);

        public string Name { get; set; } = "decoder-stand-in";

        public string SystemVersion { get; set; } = "3.0.0.0";

        /// <summary>The API version the unit reports on lock, "major:minor": 2 (plain FTP) by default, as its FTP server has no TLS.</summary>
        public string ApiVersion { get; set; } = "2:5";

        public int ScreenWidth { get; set; } = 1920;

        public int ScreenHeight { get; set; } = 1080;

        public string[] NtpServers { get; private set; } = new string[0];

        public string TimeZone { get; private set; } = "UTC";

        public bool DesktopConnected { get; private set; }

        /// <summary>The firmware package last installed (it runs from the next restart).</summary>
        public string InstalledPackage { get; private set; }

        /// <summary>The FTP password the client set, decoded; until then the FTP server takes no login.</summary>
        public string FtpPassword { get; private set; }

        public IPEndPoint CommandEndPoint => (IPEndPoint)this._listener.LocalEndpoint;

        public IPEndPoint FtpEndPoint => this._ftp.EndPoint;

        public int VideoCount
        {
            get { lock (this._lock) return this._videos.Count; }
        }

        public void Start()
        {
            this._listener.Start();
            this._ftp.Start();
            new Thread(this.Accept) { IsBackground = true, Name = "decoder stand-in" }.Start();
            new Thread(this.Tick) { IsBackground = true, Name = "decoder stand-in clock" }.Start();
        }

        public void Dispose()
        {
            this._stopped = true;
            this._listener.Stop();
            this._ftp.Dispose();
            this.DropClients();
        }

        /// <summary>
        /// A moment after its answer to a reboot (the requests its client sends meanwhile are answered), the unit restarts:
        /// its streams and layers are gone and it drops every client, which connects again; the lock stays with its station,
        /// whose client restores its streams on connecting again without locking again.
        /// </summary>
        private void Restart()
        {
            Thread.Sleep(RestartDelay);
            lock (this._lock)
            {
                this._videos.Clear();
                this._audio.Clear();
                this._layers.Clear();
                this._group.Clear();
            }

            this.DropClients();
        }

        /// <summary>Drops every client connection, as a unit that restarts does.</summary>
        public void DropClients()
        {
            lock (this._clients)
            {
                foreach (var client in this._clients)
                {
                    client.Close();
                }

                this._clients.Clear();
            }
        }

        private void Accept()
        {
            while (!this._stopped)
            {
                TcpClient client;
                try
                {
                    client = this._listener.AcceptTcpClient();
                }
                catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                    return;
                }

                lock (this._clients)
                {
                    this._clients.Add(client);
                }

                int id = Interlocked.Increment(ref this._nextClient);
                new Thread(() => this.Serve(client, id)) { IsBackground = true }.Start();
            }
        }

        private void Serve(TcpClient client, int id)
        {
            var stream = client.GetStream();
            var station = ((IPEndPoint)client.Client.RemoteEndPoint).Address;
            lock (this._lock)
            {
                this._senders[id] = Send;
            }

            try
            {
                byte[] payload;
                while ((payload = ReadFrame(stream)) != null)
                {
                    Msg msg = Msg.ParseFrom(payload);
                    var events = new List<ResponseMsg>();
                    var reply = this.Execute(msg, id, station, events);
                    Send(reply.Build());
                    events.ForEach(Send);

                    if (msg.Cmd == CmdType.REBOOT)
                    {
                        new Thread(this.Restart) { IsBackground = true }.Start();
                    }
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidProtocolBufferException)
            {
            }
            finally
            {
                lock (this._lock)
                {
                    this._senders.Remove(id);
                }

                client.Close();
            }

            void Send(ResponseMsg response)
            {
                byte[] frame = ResponseMessageSignature.Frame(response.ToByteArray());
                lock (stream)
                {
                    stream.Write(frame, 0, frame.Length);
                }
            }
        }

        /// <summary>Reads to the next signature, then one length-prefixed message; null at the end of the stream.</summary>
        private static byte[] ReadFrame(Stream stream)
        {
            var sig = new[] { ResponseMessageSignature.Sig1, ResponseMessageSignature.Sig2, ResponseMessageSignature.Sig3, ResponseMessageSignature.Sig4 };
            int matched = 0;
            while (matched < sig.Length)
            {
                int b = stream.ReadByte();
                if (b < 0)
                {
                    return null;
                }

                matched = b == sig[matched] ? matched + 1 : (b == sig[0] ? 1 : 0);
            }

            int size = 0;
            for (int shift = 0; ; shift += 7)
            {
                int b = stream.ReadByte();
                if (b < 0 || shift > 28)
                {
                    return null;
                }

                size |= (b & 0x7F) << shift;
                if ((b & 0x80) == 0)
                {
                    break;
                }
            }

            var payload = new byte[size];
            for (int read = 0; read < size;)
            {
                int n = stream.Read(payload, read, size - read);
                if (n <= 0)
                {
                    return null;
                }

                read += n;
            }

            return payload;
        }

        private static readonly HashSet<CmdType> NeedNoLock = new HashSet<CmdType>
        {
            CmdType.LOCK, CmdType.UNLOCK, CmdType.FORCE_UNLOCK, CmdType.KEEP_ALIVE, CmdType.STATUS_GET, CmdType.ID_GET,
            CmdType.TIME_GET, CmdType.RESOLUTION_GET, CmdType.GROUP_STATUS_GET, CmdType.VIDEO_GETINFO, CmdType.VIDEO_STATS_GET,
            CmdType.VIDEO_GET_CELLINFO, CmdType.AUDIO_GETINFO, CmdType.SYSLOG_GET,
        };

        /// <summary>
        /// Runs one command on the unit's state; changes need the lock of the station that sends them (but on the local
        /// unit). The events a command causes (<paramref name="events"/>) go to the client after the reply.
        /// </summary>
        private ResponseMsg.Builder Execute(Msg msg, int client, IPAddress station, List<ResponseMsg> events)
        {
            var r = ResponseMsg.CreateBuilder().SetMsgId(msg.MsgId).SetCmd(msg.Cmd).SetStatus((int)Status.OK);
            lock (this._lock)
            {
                if (!this.Local && !NeedNoLock.Contains(msg.Cmd) && !station.Equals(this._lockOwner))
                {
                    return r.SetStatus((int)Status.IMPERMISSIBLE);
                }

                switch (msg.Cmd)
                {
                    case CmdType.LOCK:
                        if (this._lockOwner != null && !station.Equals(this._lockOwner))
                        {
                            return r.SetStatus((int)Status.IN_USE);
                        }

                        this._lockOwner = station;
                        return r.SetValue(this.ApiVersion);
                    case CmdType.UNLOCK:
                        if (!station.Equals(this._lockOwner))
                        {
                            return r.SetStatus((int)Status.NOT_IN_USE);
                        }

                        this._lockOwner = null;
                        return r;
                    case CmdType.FORCE_UNLOCK:
                        this._lockOwner = null;
                        return r;
                    case CmdType.KEEP_ALIVE:
                        return r;
                    case CmdType.CLEAR_CONFIG:
                    case CmdType.RESTORE_DEFAULTS:
                        this._layers.Clear();
                        this._videos.Clear();
                        this._audio.Clear();
                        this._group.Clear();
                        if (msg.Cmd == CmdType.RESTORE_DEFAULTS)
                        {
                            this.NtpServers = new string[0];
                            this.TimeZone = "UTC";
                        }

                        return r;
                    case CmdType.REBOOT:
                        // An installed package runs from the restart: its version is the name's text after the first
                        // underscore (up to the next), as the client reads a package's version.
                        var installed = Path.GetFileNameWithoutExtension(this.InstalledPackage ?? "").Split('_');
                        if (installed.Length > 1)
                        {
                            this.SystemVersion = installed[1];
                        }

                        return r;
                    case CmdType.STATUS_GET:
                        return r.SetTsstatus(this.BuildStatus(client));
                    case CmdType.GROUP_STATUS_GET:
                        return r.SetTsgroupstatus(TSGroupStatus.CreateBuilder().AddRangeHandles(this._group));
                    case CmdType.ID_GET:
                        return r.SetValue(this.Name);
                    case CmdType.RESOLUTION_GET:
                        return r.SetDims(Size.CreateBuilder().SetWidth(this.ScreenWidth).SetHeight(this.ScreenHeight));
                    case CmdType.TIME_GET:
                        return r.SetLongIntValue(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
                    case CmdType.NTP_SERVER_SET:
                        this.NtpServers = new[] { msg.NTPServerSet.Ntp1, msg.NTPServerSet.Ntp2, msg.NTPServerSet.Ntp3 }.Where(s => !string.IsNullOrEmpty(s)).ToArray();
                        return r;
                    case CmdType.TIMEZONE_SET:
                        this.TimeZone = msg.TimeZoneSet.Tz;
                        return r;
                    case CmdType.SNAPSHOT_GET:
                        return r.SetName(this.Snapshot("screen.png", this.ScreenWidth, this.ScreenHeight));
                    case CmdType.SYSLOG_MARK:
                        this.Log("mark " + msg.Syslogmark.Tag);
                        return r;
                    case CmdType.SYSLOG_GET:
                        return r.SetName(this.WriteFile("syslog", "syslog.txt", string.Join("\n", this._syslog)));
                    case CmdType.FILE_DOWNLOAD:
                        if (!File.Exists(this.FtpPath(msg.FileDownload.FilePath)) || !File.Exists(this.FtpPath(msg.FileDownload.ChecksumPath)))
                        {
                            return r.SetStatus((int)Status.INV_VAL);
                        }

                        this._downloaded = msg.FileDownload.FilePath;
                        return r;
                    case CmdType.FILE_INSTALL:
                        // A package downloaded over the command port, or uploaded to the FTP folder (the client's updater
                        // puts <name>.tgz in a folder of that name); its install-complete event follows the reply.
                        string package = msg.FileInstall.FileName;
                        if (package != this._downloaded && !Directory.EnumerateFiles(this.Root, Path.GetFileName(package ?? ""), SearchOption.AllDirectories).Any())
                        {
                            return r.SetStatus((int)Status.NOT_READY);
                        }

                        this.InstalledPackage = package;
                        this.Log("installed " + this.InstalledPackage);
                        events.Add(ResponseMsg.CreateBuilder().SetMsgId(0).SetCmd(CmdType.EVENT).SetStatus((int)Event.EVENT_INSTALL_COMPLETE)
                            .SetName(package).Build());
                        return r;
                    case CmdType.INSTALL_VALIDATE:
                        return r.SetStatus((int)(this.InstalledPackage != null ? Status.OK : Status.NOT_READY));
                    case CmdType.DESKTOP_CONNECT:
                        this.DesktopConnected = true;
                        return r;
                    case CmdType.DESKTOP_DISCONNECT:
                        this.DesktopConnected = false;
                        return r;
                    case CmdType.FTP_SET_PASSWORD:
                        this.FtpPassword = Decode(msg.FtpSetPassword.EncryptedPassword);
                        return r;
                    case CmdType.AUTHENTICATION_UPDATE:
                        return r;
                    case CmdType.LAYER_ADD:
                        uint layer = this._nextHandle++;
                        this._layers[layer] = msg.LayerAdd.Size;
                        return r.SetHandle(layer);
                    case CmdType.LAYER_DELETE:
                        return this._layers.Remove(msg.LayerDelete.Handle) ? r : r.SetStatus((int)Status.NOT_IN_USE);
                    case CmdType.LAYER_RAISE:
                        return this.Known(this.Layers(msg.LayerRaise.Handle), msg.LayerRaise.Handle, r);
                    case CmdType.GRAPHIC_SET:
                        return this.Known(this.Layers(msg.GraphicSet.Handle), msg.GraphicSet.Handle, r);
                    case CmdType.GRAPHIC_CLEAR:
                        return this.Known(this.Layers(msg.GraphicClear.Handle), msg.GraphicClear.Handle, r);
                    case CmdType.GRAPHIC_CLEAR_SET:
                        return this.Known(this.Layers(msg.GraphicClearSet.Handle), msg.GraphicClearSet.Handle, r);
                    case CmdType.VIDEO_ADD:
                    {
                        var add = msg.VideoAdd;
                        uint handle = this._nextHandle++;
                        this._videos[handle] = new Stream_
                        {
                            Url = add.Url, Position = add.Position, Size = add.Size, Layer = add.Handle, Speed = add.Speed,
                            Anchor = add.Anchor, Rotation = add.Rotation, Client = client, Since = Now(), Element = new VideoElement(),
                            Auth = add.HasEncryptedAuth ? Decode(add.EncryptedAuth) : null,
                            Cell = VideoCellChange.CreateBuilder().SetPosition(add.Position).SetSize(add.Size)
                                .SetCropPosition(Coordinates.CreateBuilder().SetX(0).SetY(0)).SetCropSize(add.Size).Build(),
                        };
                        if (this.Local)
                        {
                            this.Layers(add.Handle);
                        }

                        this.Log($"video {handle} added: {add.Url}");
                        events.Add(VideoEventMsg(handle, add.HasSumode && add.Sumode == StartUpMode.SECONDARY_FULL_FRAME ? VideoEvent.VEVENT_SWITCH_SECONDARY : VideoEvent.VEVENT_SWITCH_PRIMARY));
                        return r.SetHandle(handle);
                    }
                    case CmdType.VIDEO_DELETE:
                        this._group.Remove(msg.VideoDelete.Handle);
                        return this._videos.Remove(msg.VideoDelete.Handle) ? r : r.SetStatus((int)Status.NOT_IN_USE);
                    case CmdType.VIDEO_STOP:
                        return this.WithVideo(msg.VideoStop.Handle, r, Pause);
                    case CmdType.VIDEO_PAUSE:
                        return this.WithVideo(msg.VideoPause.Handle, r, Pause);
                    case CmdType.VIDEO_PLAY:
                        return this.WithVideo(msg.VideoPlay.Handle, r, v => this.Play(v, msg.VideoPlay.Playparams, msg.VideoPlay.Handle, events));
                    case CmdType.VIDEO_QUEUE_FRAMES:
                        // Queued frames show the anchor and wait there for a play, which resumes at the queued speed.
                        return this.WithVideo(msg.VideoQueueFrames.Handle, r, v =>
                        {
                            this.Play(v, msg.VideoQueueFrames.Playparams, msg.VideoQueueFrames.Handle, events);
                            v.Paused = true;
                        });
                    case CmdType.VIDEO_STEPFORWARD:
                        return this.WithVideo(msg.VideoStepForward.Handle, r, v => this.Step(v, msg.VideoStepForward.Anchor, msg.VideoStepForward.Handle, events));
                    case CmdType.VIDEO_STEPBACKWARD:
                        return this.WithVideo(msg.VideoStepBackward.Handle, r, v => this.Step(v, msg.VideoStepBackward.Anchor, msg.VideoStepBackward.Handle, events));
                    case CmdType.VIDEO_ROTATE:
                        return this.WithVideo(msg.VideoRotate.Handle, r, v => v.Rotation = msg.VideoRotate.Rotation);
                    case CmdType.VIDEO_MODIFY:
                        return this.WithVideo(msg.VideoModify.Handle, r, v =>
                        {
                            var m = msg.VideoModify;
                            v.Position = m.Position;
                            v.Size = m.Size;
                            var crop = m.HasCropPosition
                                ? Coordinates.CreateBuilder().SetX((int)(m.CropPosition.X * m.Size.Width)).SetY((int)(m.CropPosition.Y * m.Size.Height))
                                : Coordinates.CreateBuilder().SetX(0).SetY(0);
                            var cropSize = m.HasCropSize
                                ? Size.CreateBuilder().SetWidth((int)(m.CropSize.Width * m.Size.Width)).SetHeight((int)(m.CropSize.Height * m.Size.Height)).Build()
                                : m.Size;
                            v.Cell = VideoCellChange.CreateBuilder().SetPosition(m.Position).SetSize(m.Size).SetCropPosition(crop).SetCropSize(cropSize).Build();
                        });
                    case CmdType.VIDEO_OVERLAY:
                        return this.WithVideo(msg.VideoOverlay.Handle, r, v => { });
                    case CmdType.VIDEO_ELEMENT_CONTROL:
                        return this.WithVideo(msg.VideoElementControl.Handle, r, v =>
                        {
                            // The answer is the element's data, sent as an event (message id 0) after the reply.
                            var c = msg.VideoElementControl;
                            byte[] answer = v.Element.Answer(c.Data.ToByteArray());
                            events.Add(ResponseMsg.CreateBuilder().SetMsgId(0).SetCmd(CmdType.VIDEO_ELEMENT_CONTROL).SetStatus((int)Status.OK)
                                .SetVideoElementData(VideoElementControl.CreateBuilder().SetHandle(c.Handle).SetElementId(c.ElementId)
                                    .SetLength((uint)answer.Length).SetData(ByteString.CopyFrom(answer))).Build());
                        });
                    case CmdType.VIDEO_SET_MAX_TO_PRIMARY:
                        return this.WithVideo(msg.VideoSetMaxToPrimary.Handle, r, v => { });
                    case CmdType.VIDEO_SET_MAX_TO_SECONDARY:
                        return this.WithVideo(msg.VideoSetMaxToSecondary.Handle, r, v => { });
                    case CmdType.VIDEO_SET_MAX_TO_IFRAME:
                        return this.WithVideo(msg.VideoSetMaxToIFrame.Handle, r, v => { });
                    case CmdType.VIDEO_SET_LOW_LATENCY_MODE:
                        return this.WithVideo(msg.VideoSetLowLatencyMode.StreamHandle, r, v => { });
                    case CmdType.ENABLE_LIVE_TIMESTAMP:
                        return this.WithVideo(msg.EnableLiveTimestamp.Handle, r, v => { });
                    case CmdType.CONFIGURE_ANALYTICS_OVERLAY:
                        return this.WithVideo(msg.ConfigureAnalyticsOverlay.Handle, r, v => { });
                    case CmdType.CONFIGURE_LATENCY_MEASUREMENT_MODE:
                        return this.WithVideo(msg.ConfigureLatencyMeasurementMode.Handle, r, v => { });
                    case CmdType.PTZ_NOTIFICATION:
                        return this.WithVideo(msg.PtzNotification.StreamHandle, r, v => { });
                    case CmdType.SPINNER_CONFIGURE:
                        return r;
                    case CmdType.SPINNER_SHOW:
                        return this.WithVideo(msg.SpinnerShow.StreamHandle, r, v => { });
                    case CmdType.VIDEO_GETINFO:
                        return this.WithVideo(msg.GetVideoInfo.Handle, r, v => r.SetLongIntValue(v.Anchor).SetVideoInfo(VideoInfo.CreateBuilder()
                            .SetUrl(v.Url).SetDims(v.Size).SetFrameRate(v.Paused ? 0f : 30f).SetTransport(Transport.TCP).SetEncoding(VideoEncoding.H264)));
                    case CmdType.VIDEO_STATS_GET:
                        return this.WithVideo(msg.GetVideoStats.Handle, r, v => r.SetVideoStats(VideoStats.CreateBuilder()
                            .SetCurrentMode(StartUpMode.PRIMARY_FULL_FRAME).SetDecodedFramerate(v.Paused ? 0f : 30f).SetRenderedFramerate(v.Paused ? 0f : 30f)));
                    case CmdType.VIDEO_GET_CELLINFO:
                        return this.WithVideo(msg.GetVideoCellInfo.Handle, r, v => r.SetVideoCellChange(v.Cell));
                    case CmdType.VIDEO_SNAPSHOT:
                        return this.WithVideo(msg.VideoSnapshot.Handle, r, v => r
                            .SetName(this.Snapshot($"video{msg.VideoSnapshot.Handle}.png", v.Size.Width, v.Size.Height))
                            .SetLongIntValue(Time(v)));
                    case CmdType.GROUP_ADD_VIDEO:
                        return this.WithVideo(msg.GroupModification.Handle, r, v => this._group.Add(msg.GroupModification.Handle));
                    case CmdType.GROUP_DELETE_VIDEO:
                        return this._group.Remove(msg.GroupModification.Handle) ? r : r.SetStatus((int)Status.NOT_IN_USE);
                    case CmdType.GROUP_ADD_MULTI_VIDEO:
                        if (msg.GroupModificationMulti.HandleList.Any(h => !this._videos.ContainsKey(h)))
                        {
                            return r.SetStatus((int)Status.NOT_IN_USE);
                        }

                        this._group.UnionWith(msg.GroupModificationMulti.HandleList);
                        return r;
                    case CmdType.GROUP_DELETE_MULTI_VIDEO:
                        this._group.ExceptWith(msg.GroupModificationMulti.HandleList);
                        return r;
                    case CmdType.GROUP_ADD_ALL_VIDEO:
                        this._group.UnionWith(this._videos.Keys);
                        return r;
                    case CmdType.GROUP_DELETE_ALL_VIDEO:
                        this._group.Clear();
                        return r;
                    case CmdType.GROUP_PLAY_VIDEO:
                        return this.InGroup(r, (h, v) => this.Play(v, msg.GroupPlay.Playparams, h, events));
                    case CmdType.GROUP_PAUSE_VIDEO:
                        return this.InGroup(r, (h, v) => Pause(v));
                    case CmdType.GROUP_STEPFORWARD_VIDEO:
                        return this.InGroup(r, (h, v) => this.Step(v, msg.GroupStepForward.Anchor, h, events));
                    case CmdType.GROUP_STEPBACKWARD_VIDEO:
                        return this.InGroup(r, (h, v) => this.Step(v, msg.GroupStepBackward.Anchor, h, events));
                    case CmdType.AUDIO_ADD:
                        uint audio = this._nextHandle++;
                        this._audio[audio] = new Stream_ { Url = msg.AudioAdd.Url, Speed = msg.AudioAdd.Speed, Anchor = msg.AudioAdd.Anchor };
                        return r.SetHandle(audio);
                    case CmdType.AUDIO_DELETE:
                        return this._audio.Remove(msg.AudioDelete.Handle) ? r : r.SetStatus((int)Status.NOT_IN_USE);
                    case CmdType.AUDIO_PLAY:
                        return this.Known(this._audio, msg.AudioPlay.Handle, r);
                    case CmdType.AUDIO_PAUSE:
                        return this.Known(this._audio, msg.AudioPause.Handle, r);
                    case CmdType.AUDIO_GETINFO:
                        return this._audio.TryGetValue(msg.GetAudioInfo.Handle, out var a)
                            ? r.SetSingleValue(48000f).SetLongIntValue(a.Anchor)
                            : r.SetStatus((int)Status.NOT_IN_USE);
                    case CmdType.CONFIGURE_DNN_ANALYTICS_OVERLAY:
                        return r;
                    case CmdType.EXPORT_ADD:
                        uint export = this._nextHandle++;
                        this._exports.Add(export);
                        return r.SetHandle(export);
                    case CmdType.EXPORT_DELETE:
                        return r.SetStatus((int)(this._exports.Count > 0 ? Status.OK : Status.NOT_IN_USE));
                    default:
                        return r.SetStatus((int)Status.CMD_UNKNOWN);
                }
            }
        }

        private TSStatus BuildStatus(int client) => TSStatus.CreateBuilder()
            .SetLockStatus(this._lockOwner != null).SetLockOwner(this._lockOwner?.ToString() ?? "")
            .SetConfigurationStatus(this._videos.Count + this._layers.Count == 0 ? "empty" : "configured")
            .SetLayerCount(this._layers.Count).SetVideoStreamCount(this._videos.Count).SetAudioStreamCount(this._audio.Count)
            .SetCPULoad(0).SetDesktopConnected(this.DesktopConnected).SetApiVersion(this.ApiVersion).SetSystemVersion(this.SystemVersion)
            .AddRangeLayerIds(this._layers.Keys).AddRangeVideoIds(this._videos.Keys).AddRangeAudioIds(this._audio.Keys).Build();

        private static long Now() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

        /// <summary>The stream's time: live (anchor 0) is now; else the anchor asked for, moved on at the speed asked for.</summary>
        private static long Time(Stream_ v) =>
            v.Anchor == 0 ? Now() : v.Anchor + (v.Paused ? 0 : (long)((Now() - v.Since) * v.Speed));

        private static void Pause(Stream_ v)
        {
            v.Anchor = Time(v);
            v.Paused = true;
        }

        private void Play(Stream_ v, PlayParams p, uint handle, List<ResponseMsg> events)
        {
            v.Paused = false;
            v.Anchor = p.Anchor;
            v.Speed = p.Speed;
            v.Since = Now();
            this.VideoOut(handle, events);
        }

        private void Step(Stream_ v, long anchor, uint handle, List<ResponseMsg> events)
        {
            v.Paused = true;
            v.Anchor = anchor;
            this.VideoOut(handle, events);
        }

        /// <summary>A stream whose source is there puts out video.</summary>
        private void VideoOut(uint handle, List<ResponseMsg> events)
        {
            var v = this._videos[handle];
            v.Started = true;
            v.Down = SourceMissing(v);
            events.Add(v.Down && IsPull(v.Url)
                ? ResponseMsg.CreateBuilder().SetMsgId(0).SetCmd(CmdType.TSVXDERROR).SetHandle(handle).SetStatus((int)VxdError.VXDERR_HTTP)
                    .SetErrorInfo(ErrorInfo.CreateBuilder().SetErrorCode((uint)v.Pulled).SetRequestMessage("GET " + v.Url).SetResponseMessage(v.Pulled.ToString())).Build()
                : VideoEventMsg(handle, v.Down ? VideoEvent.VEVENT_NETWORKDN : VideoEvent.VEVENT_VIDEOOUT));
        }

        private static ResponseMsg VideoEventMsg(uint handle, VideoEvent e) =>
            ResponseMsg.CreateBuilder().SetMsgId(0).SetCmd(CmdType.VIDEO_EVENT).SetHandle(handle).SetStatus((int)e).Build();

        private static bool IsPull(string url) => url?.StartsWith("http", StringComparison.OrdinalIgnoreCase) == true;

        /// <summary>A file source (file: URL or path) that is not (or no longer) there; a JPEG-pull source whose pull gives no JPEG.</summary>
        private static bool SourceMissing(Stream_ v)
        {
            return IsPull(v.Url) ? !PullFrame(v) : SourceMissing(v.Url);
        }

        /// <summary>GETs one picture from the stream's URL; its answer's status is kept for an error.</summary>
        private static bool PullFrame(Stream_ v)
        {
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(v.Url);
                request.Timeout = 2000;
                request.CookieContainer = new CookieContainer();
                if (!string.IsNullOrEmpty(v.Auth))
                {
                    request.CookieContainer.Add(request.RequestUri, new Cookie("auth_token", v.Auth));
                }

                using (var response = (HttpWebResponse)request.GetResponse())
                using (var body = new MemoryStream())
                {
                    response.GetResponseStream().CopyTo(body);
                    byte[] picture = body.ToArray();
                    v.Pulled = response.StatusCode;
                    // A JPEG picture starts with the start-of-image marker.
                    return picture.Length > 2 && picture[0] == 0xFF && picture[1] == 0xD8;
                }
            }
            catch (WebException e)
            {
                v.Pulled = (e.Response as HttpWebResponse)?.StatusCode ?? HttpStatusCode.ServiceUnavailable;
                return false;
            }
        }

        private static bool SourceMissing(string url)
        {
            string path = Uri.TryCreate(url, UriKind.Absolute, out var uri) && uri.IsFile ? uri.LocalPath : url;
            return path != null && path.IndexOfAny(Path.GetInvalidPathChars()) < 0 && Path.IsPathRooted(path) && !File.Exists(path);
        }

        /// <summary>
        /// Sends a new stream's first "video out" (or "network down", or an HTTP error) a tick after its answer, each
        /// playing stream's time to its client, "network down" when its file source goes and "video out" when it is back.
        /// </summary>
        private void Tick()
        {
            while (!this._stopped)
            {
                Thread.Sleep(this.TimestampInterval);
                var sends = new List<Tuple<Action<ResponseMsg>, ResponseMsg>>();
                lock (this._lock)
                {
                    foreach (var pair in this._videos)
                    {
                        var v = pair.Value;
                        if (!this._senders.TryGetValue(v.Client, out var send))
                        {
                            continue;
                        }

                        // A paused JPEG-pull stream pulls no pictures after its first.
                        if (v.Started ? !(v.Paused && IsPull(v.Url)) && v.Down != SourceMissing(v) : Now() - v.Since >= this.TimestampInterval.TotalMilliseconds)
                        {
                            var events = new List<ResponseMsg>();
                            this.VideoOut(pair.Key, events);
                            sends.Add(Tuple.Create(send, events[0]));
                        }

                        if (v.Started && !v.Paused && !v.Down)
                        {
                            sends.Add(Tuple.Create(send, ResponseMsg.CreateBuilder().SetMsgId(0).SetCmd(CmdType.VIDEO_EVENT).SetHandle(pair.Key)
                                .SetStatus((int)VideoEvent.VEVENT_TIMESTAMP).SetTimestamp(Timestamp.CreateBuilder().SetTimeInMs(Time(v))).Build()));
                        }
                    }
                }

                foreach (var s in sends)
                {
                    try
                    {
                        s.Item1(s.Item2);
                    }
                    catch (Exception e) when (e is IOException || e is ObjectDisposedException)
                    {
                    }
                }
            }
        }

        /// <summary>The layers; the local unit takes a window handle it is given as a layer of the screen's size.</summary>
        private Dictionary<uint, Size> Layers(uint handle)
        {
            if (this.Local && handle != 0 && !this._layers.ContainsKey(handle))
            {
                this._layers[handle] = Size.CreateBuilder().SetWidth(this.ScreenWidth).SetHeight(this.ScreenHeight).Build();
            }

            return this._layers;
        }

        /// <summary>
        /// Writes a blank image where the client reads it: the local unit's to %TEMP%/Snapshot (its full path), an
        /// enhanced unit's to its FTP folder (its name there); the client reads a unit on a loopback address as a local
        /// one, from %TEMP%/Snapshot, so such a unit writes it there too.
        /// </summary>
        private string Snapshot(string name, int width, int height)
        {
            string path = this.Local ? Path.Combine(Path.GetTempPath(), "Snapshot", name) : Path.Combine(this.Root, name);
            BlankPng.Write(path, width, height);
            if (!this.Local && IPAddress.IsLoopback(this.CommandEndPoint.Address))
            {
                string local = Path.Combine(Path.GetTempPath(), "Snapshot", name);
                Directory.CreateDirectory(Path.GetDirectoryName(local));
                File.Copy(path, local, true);
            }

            return this.Local ? path : name;
        }

        private ResponseMsg.Builder Known<T>(Dictionary<uint, T> map, uint handle, ResponseMsg.Builder r) =>
            map.ContainsKey(handle) ? r : r.SetStatus((int)Status.NOT_IN_USE);

        private ResponseMsg.Builder WithVideo(uint handle, ResponseMsg.Builder r, Action<Stream_> act)
        {
            if (!this._videos.TryGetValue(handle, out var v))
            {
                return r.SetStatus((int)Status.NOT_IN_USE);
            }

            act(v);
            return r;
        }

        private ResponseMsg.Builder InGroup(ResponseMsg.Builder r, Action<uint, Stream_> act)
        {
            if (this._group.Count == 0)
            {
                return r.SetStatus((int)Status.NOT_IN_USE);
            }

            foreach (uint h in this._group)
            {
                act(h, this._videos[h]);
            }

            return r;
        }

        private void Log(string line) => this._syslog.Add($"{DateTime.UtcNow:O} {line}");

        /// <summary>Writes a file into the FTP folder and returns its path there.</summary>
        private string WriteFile(string folder, string name, string content)
        {
            Directory.CreateDirectory(Path.Combine(this.Root, folder));
            File.WriteAllText(Path.Combine(this.Root, folder, name), content);
            return folder + "/" + name;
        }

        private string FtpPath(string path) => Path.Combine(this.Root, (path ?? "").TrimStart('/'));

        /// <summary>
        /// Reads a password or token as the client encodes it with the Blowfish stand-in (stubs/BlowfishDLL): the text in
        /// slices of 8 characters, each zero padded to its block.
        /// </summary>
        private static string Decode(ByteString encoded) => Encoding.ASCII.GetString(encoded.ToByteArray()).Replace("\0", string.Empty);
    }
}
