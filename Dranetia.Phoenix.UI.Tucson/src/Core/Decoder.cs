using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Messaging;
using elnoVex;
using elnoVex.utils;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Interfaces.Log;
using Dranetia.Phoenix.UI.Tucson.Controls;
using Dranetia.Phoenix.UI.Tucson.Core.Configuration;
using Dranetia.Phoenix.UI.Tucson.Core.Update;
using Dranetia.Phoenix.UI.Tucson.Exceptions;
using NodaTime;
using Monitor = Dranetia.Phoenix.UI.Tucson.Core.Configuration.Monitor;

namespace Dranetia.Phoenix.UI.Tucson.Core
{
    /// <summary>
    /// An enhanced decoder: a networked decoder box that drives one monitor. This station locks it,
    /// keeps one decoder layer per layer window, puts overlay graphics on those layers, connects the
    /// decoder's desktop to this station over VNC, and keeps its firmware, FTP password, time and
    /// logs. Every command goes through the decoder's task queue.
    /// </summary>
    public class Decoder : DecoderBase
    {
        private const float SPINNER_FRAME_RATE = 10;

        private readonly IDecoderSpinner _spinner;
        private readonly ConcurrentDictionary<int, uint> _layerHandles = new ConcurrentDictionary<int, uint>();
        private TaskCompletionSource<UpdateInstallStatus> _installCompletion;

        public Decoder(MonitorConfig config, Monitor monitor, TombstoneInterface tombstoneInterface, IClock clock, string ip,
            ILogger logger, IDecoderSpinner spinner)
            : base(monitor, tombstoneInterface, clock, ip, logger)
        {
            MonitorConfig = config;
            _spinner = spinner;
        }

        /// <summary>
        /// The result of a firmware install that the decoder reports as an event or an error.
        /// </summary>
        public class UpdateInstallStatus
        {
            public UpdateInstallStatus(bool isError, string message, string code, uint handle)
            {
                IsError = isError;
                Message = message;
                Code = code;
                Handle = handle;
            }

            public bool IsError { get; }
            public string Message { get; }
            public string Code { get; }
            public uint Handle { get; }
        }

        public MonitorConfig MonitorConfig { get; }

        /// <summary>The monitor this decoder drives.</summary>
        public Monitor Monitor => Monitors[0];

        public TombstoneVersion FirmwareVersion { get; set; }

        public override DecoderKind DecoderKind => DecoderKind.Tombstone;

        protected override void RegisterForMessages()
        {
            Messenger.Default.Register<LayerRaiseMessage>(this, message => RaiseLayer(message.Layer.Id).RunAsync());
            Messenger.Default.Register<LayerRemovedMessage>(this, message => RemoveLayer(message.Layer.Id).RunAsync());
        }

        protected override void OnBeforeVideoAdd(VideoInfo info)
        {
        }

        /// <summary>
        /// The decoder layer of a layer window, added over the whole monitor the first time it is asked for.
        /// With remove, the layer is forgotten and its handle returned (0 when it had none).
        /// </summary>
        protected override uint GetLayerHandle(int layerId, bool remove = false)
        {
            if (remove)
            {
                return _layerHandles.TryRemove(layerId, out var removed) ? removed : 0;
            }

            return _layerHandles.GetOrAdd(layerId, id =>
            {
                uint handle = 0;
                var status = TombstoneInterface.layerAdd(0, 0, Monitor.Width, Monitor.Height, ref handle);
                if (status != Status.eStatus_Success)
                {
                    throw DecoderException.Create(status, $"Could not add a layer for {id} on {IP}: {status}.");
                }
                return handle;
            });
        }

        /// <summary>After a reconnect: layers on the decoder that this station did not make are removed.</summary>
        protected override void DeleteUnknownLayers(TombstoneStatus tombstoneStatus)
        {
            var known = new HashSet<uint>(_layerHandles.Values);
            foreach (var handle in (tombstoneStatus.LayerHandleList ?? new List<uint>()).Where(h => !known.Contains(h)))
            {
                Logger.Debug($"Deleting unknown layer {handle}: {TombstoneInterface.layerDelete(handle)}.");
            }
        }

        /// <summary>After a reconnect: the layers that the decoder lost (a reboot, say) are added again.</summary>
        protected override void RestoreLayers(TombstoneStatus tombstoneStatus)
        {
            var present = new HashSet<uint>(tombstoneStatus.LayerHandleList ?? new List<uint>());
            foreach (var layerId in _layerHandles.Where(pair => !present.Contains(pair.Value)).Select(pair => pair.Key).ToList())
            {
                _layerHandles.TryRemove(layerId, out _);
                GetLayerHandle(layerId);
            }
        }

        private Task RaiseLayer(int layerId)
        {
            return AddTask(() => TombstoneInterface.raiseLayer(GetLayerHandle(layerId)), layerId.ToString());
        }

        private Task RemoveLayer(int layerId)
        {
            return AddTask(() =>
            {
                var handle = GetLayerHandle(layerId, true);
                return handle == 0 ? Status.eStatus_Success : TombstoneInterface.layerDelete(handle);
            }, layerId.ToString());
        }

        public Task GraphicSet(int x, int y, int width, int height, byte[] image, int layerId)
        {
            return AddTask(() => TombstoneInterface.graphicSet(x, y, width, height, image, GetLayerHandle(layerId)), layerId.ToString(), "gcs_GraphicSet");
        }

        public Task GraphicClear(int x, int y, int width, int height, int layerId)
        {
            return AddTask(() => TombstoneInterface.graphicClear(x, y, width, height, GetLayerHandle(layerId)), layerId.ToString(), "gcs_GraphicClear");
        }

        public Task GraphicClearSet(int clearX, int clearY, int clearWidth, int clearHeight,
            int setX, int setY, int setWidth, int setHeight, byte[] image, int layerId)
        {
            return AddTask(() => TombstoneInterface.graphicClearSet(clearX, clearY, clearWidth, clearHeight,
                setX, setY, setWidth, setHeight, image, GetLayerHandle(layerId)), layerId.ToString(), "gcs_GraphicClearSet");
        }

        #region Set-up and maintenance

        public string GetFtpPassword() => MonitorConfig.GetPlaintextFtpPassword();

        /// <summary>
        /// Gives the decoder a new FTP password and keeps it (encrypted) in the monitor configuration;
        /// the old one stays when the decoder refuses it.
        /// </summary>
        public Task<bool> TryUpdateFtpPassword()
        {
            var previous = MonitorConfig.EncryptedFtpPassword;
            var updated = false;
            return AddTask(() =>
            {
                var status = TombstoneInterface.FtpSetPassword(MonitorConfig.GenerateAndSetNewFtpPassword());
                updated = status == Status.eStatus_Success;
                if (!updated)
                {
                    Logger.Warn($"Could not set the FTP password: {status}.");
                    MonitorConfig.EncryptedFtpPassword = previous;
                }
                return status;
            }).ContinueWith(t => !t.IsFaulted && updated);
        }

        /// <summary>Connects the decoder's desktop to this station's VNC server for the decoder's screen.</summary>
        public Task DesktopConnect(string vncPassword)
        {
            var port = MonitorConfig.VncPort ?? (ushort)MonitorConfig.MIN_VNC_PORT;
            return Run(() => TombstoneInterface.desktopConnect(port, vncPassword));
        }

        public Task DesktopDisconnect() => Run(() => TombstoneInterface.desktopDisconnect());

        public Task UploadSpinnerGraphics()
        {
            return Run(() => TombstoneInterface.spinnerConfigure(_spinner.ScaledSpinnerWidth, _spinner.ScaledSpinnerHeight,
                _spinner.FrameData, SPINNER_FRAME_RATE));
        }

        /// <summary>Sets up to three time servers; a missing second or third one (null) is left unset.</summary>
        public Task SetNtpServers(string ntp1, string ntp2, string ntp3) =>
            Run(() => TombstoneInterface.setNTPServers(ntp1, ntp2 ?? string.Empty, ntp3 ?? string.Empty));

        /// <summary>Sets the decoder to this station's time zone.</summary>
        public Task SetTimeZone() => Run(() => TombstoneInterface.setTimeZone(TimeZoneInfo.Local.Id));

        public Task Reboot() => Run(() => TombstoneInterface.Reboot());

        public Task RestoreDefaults() => Run(() => TombstoneInterface.RestoreDefaults());

        public Task InstallValidate() => Run(() => TombstoneInterface.InstallValidate());

        /// <summary>
        /// Installs a firmware file already uploaded to the decoder and waits until the decoder reports
        /// the install as finished; a reported install error throws.
        /// </summary>
        public async Task FileInstall(string fileName)
        {
            var completion = new TaskCompletionSource<UpdateInstallStatus>(TaskCreationOptions.RunContinuationsAsynchronously);
            _installCompletion = completion;
            await Run(() => TombstoneInterface.FileInstall(ref fileName));
            var result = await completion.Task;
            if (result.IsError)
            {
                throw new DecoderOperationException($"Install on {IP} failed: {result.Code} {result.Message}") { DecoderId = IP };
            }
        }

        public void OnInstallComplete(UpdateInstallStatus status)
        {
            Logger.Info($"Install finished: error={status.IsError}, {status.Code} {status.Message}");
            _installCompletion?.TrySetResult(status);
        }

        /// <summary>Asks the decoder to write its system log; returns the log's file name on the decoder.</summary>
        public async Task<string> GetSysLog()
        {
            string fileName = null;
            await Run(() => TombstoneInterface.GetSyslog(ref fileName));
            return fileName;
        }

        public async Task<System.Windows.Size> GetResolution()
        {
            int width = 0, height = 0;
            await Run(() => TombstoneInterface.getResolution(ref width, ref height));
            return new System.Windows.Size(width, height);
        }

        /// <summary>Queues a command; a failed status throws.</summary>
        private Task Run(Func<Status> command, [System.Runtime.CompilerServices.CallerMemberName] string name = "Unspecified")
        {
            return AddTask(() =>
            {
                var status = command();
                if (status != Status.eStatus_Success)
                {
                    var exception = DecoderException.Create(status, $"{name} on {IP} failed: {status}.");
                    exception.DecoderId = IP;
                    throw exception;
                }
                return status;
            }, (string)null, name);
        }

        #endregion

        public override void Dispose()
        {
            Messenger.Default.Unregister(this);
            _installCompletion?.TrySetCanceled();
            base.Dispose();
        }
    }
}
