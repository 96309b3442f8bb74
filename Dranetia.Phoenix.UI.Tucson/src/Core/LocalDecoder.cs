using elnoVex;
using NodaTime;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.Interfaces.Devices;
using Dranetia.Phoenix.Interfaces.Log;
using Dranetia.Phoenix.UI.Tucson.Core.Configuration;
using Dranetia.Phoenix.UI.Tucson.Core.EvoHacks;
using Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema;
using Dranetia.Phoenix.UI.Tucson.Properties;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.UI.Tucson.Core
{
    /// <summary>
    /// Decoder running on this machine; it launches its own helper processes and treats the decoder
    /// as always locked.
    /// </summary>
    public class LocalDecoder : DecoderBase
    {
        private const string CFG_MGR_PROC_NAME = "CfgMgr";
        
        private const string DBG_PROC_NAME = "Dbg";

        private const string SYS_PROC_NAME = "Sys";
        
        // There were problems with the local decoder when we forcibly killed the local player process. Graceful stops
        // are preferred on app shutdown because it completes any associated backup recordings.
        private const int DELAY_FOR_PLAYER_EXIT = 150;

        /// <summary>
        /// Read once when the type loads, so a later settings change is not picked up by the static
        /// paths below.
        /// </summary>
        public static readonly string LocalDecoderPath = Settings.Default.LocalDecodingSubDirectory;

        private static readonly string DbgPath = Path.Combine(LocalDecoderPath, "Dbg.exe");

        private static readonly string SysPath = Path.Combine(LocalDecoderPath, "StartSys.bat");

        private static readonly TimeSpan DELAY_AFTER_UNLOCK_BEFORE_RESTORE = TimeSpan.FromSeconds(2);

        public LocalDecoder(Monitor monitor, TombstoneInterface tombstoneInterface, IClock clock, string ip, ILogger decoderLogger)
            : base(monitor, tombstoneInterface, clock, ip, decoderLogger)
        {
        }

        public void StartUp()
        {
            // When CfgMgr is shared, these helpers are assumed to be started elsewhere and none
            // are launched here.
            if (!Properties.Settings.Default.ShareCfgMgr)
            {
                var dbgExists = File.Exists(DbgPath);
                var sysExists = File.Exists(SysPath);

                Log.Info($"Was Dbg found at '{DbgPath}'? {dbgExists}.");
                Log.Info($"Was StartSys found at '{SysPath}'? {sysExists}.");

                // Only launch if Dbg and StartSys are in the local decoding folder.
                if (dbgExists & sysExists)
                {
                    var port = Properties.Settings.Default.SysPort;
                    // StartSys is a batch file, so it runs through the command interpreter with
                    // "/c" and the configured port.
                    var sysArgString = $"/c {Path.GetFileName(SysPath)} {port}";
                    var dbgArgString = $"-g -l {Path.Combine(CommonDirectories.CommonAppDataFolder, "Logs")}";
                    StartLocalDecoderProcess(DbgPath, dbgArgString);
                    // Dbg is started before Sys.
                    StartLocalDecoderProcess(GetCmdPath(), sysArgString);
                }
            }
        }

        private void StartLocalDecoderProcess(string processPath, string args = "")
        {
            var startInfo = new ProcessStartInfo(processPath, args);
            startInfo.WorkingDirectory = LocalDecoderPath;
            // Shell execute must be off for CreateNoWindow and the working directory to apply as
            // set.
            startInfo.UseShellExecute = false;
            startInfo.CreateNoWindow = true;

            var process = new Process();
            process.StartInfo = startInfo;

            Logger.Debug($"Starting {processPath}, with args={args}");
            // Process.Start returns false without throwing in some cases; those are only logged,
            // and the process is not tracked afterwards.
            if (!process.Start())
            {
                Logger.Debug($"Could not start process {processPath}");
            }
        }

        public override DecoderKind DecoderKind => DecoderKind.Local;

        /// <summary>
        /// Always locked, so base-class lock handling never waits for an unlock here.
        /// </summary>
        protected override bool IsLocked => true;

        /// <summary>
        /// Left empty so the local decoder subscribes to no messages.
        /// </summary>
        protected override void RegisterForMessages()
        {
         }

        private bool ShouldLoadOpenGlDriver(VideoConfiguration configuration)
        {
            return configuration.PipelineType == PipelineType.SoftwareGPU;
        }

        protected override void OnBeforeVideoAdd(VideoInfo video)
        {
            // ugly hack: for some reason setting the renderer type through elnovex before we
            // have a valid HWND prevents the feeds in that layer from working correctly.
            // so - need to tell the local decoder the graphics method inside the driver dll.
            if (ShouldLoadOpenGlDriver(video.Configuration))
            {
                EvoHackDriverLoader.Load();
            }

            // Only a logging check: a duplicate layer is reported but the video is still added.
            if (Properties.Settings.Default.CheckForDuplicateVideo)
            {
                CheckForDuplicateVideo(video);
            }
        }

        private string GetCmdPath()
        {
            // Gets the CMD path from hardcoded value or environment variable.
            var cmdPath = Environment.GetEnvironmentVariable("COMSPEC");

            if (!string.IsNullOrEmpty(cmdPath))
            {
                return cmdPath;
            }

            // Falls back to resolving CMD.EXE through the search path when COMSPEC is unset or
            // empty.
            return "CMD.EXE"; // Hope that command prompt in on path.
        }

        private void CheckForDuplicateVideo(VideoInfo videoToCompare)
        {
            // Layer id 0 is skipped, so videos without a layer are never reported as duplicates.
            if (videoToCompare == null || videoToCompare.LayerId == 0)
            {
                return;
            }

            var duplicateVideo = _videoMap.Values.FirstOrDefault(existingVideo => existingVideo.LayerId == videoToCompare.LayerId);
            if (duplicateVideo != null)
            {
                Log.Error($"DISCO VIDEO - NewVideo={videoToCompare.VideoId}, " +
                          $"ExistingVideo={duplicateVideo.VideoId}, " +
                          $"WindowHandle={videoToCompare.LayerId}");
            }
        }

        protected override uint GetLayerHandle(int layerId, bool remove = false)
        {
            // The layer id is used directly as the handle; a negative id wraps to a large unsigned
            // value.
            return (uint) layerId;
        }

        public override void Dispose()
        {
            // Returns immediately; the actual teardown and base disposal happen later on a
            // background task.
            AttemptGracefulStop();
        }

        public override Task VideoOverlay(int videoId, bool isOverlayVisible, bool useFilledOverlayBar)
        {
            return Task.CompletedTask;
        }

        private void AttemptGracefulStop()
        {
            // Fire-and-forget; an exception here is not observed by the caller, and base.Dispose
            // would then not run.
            Task.Run(async () =>
            {
                // Let some time pass to allow the local player process to exit on its own.
                await Task.Delay(DELAY_FOR_PLAYER_EXIT);

                var status = await GetStatus();
                // A null status skips the retry and goes straight to base disposal.
                if (status != null)
                {
                    if (status.VideoStreamCount > 0)
                    {
                        Logger.Warn($"{status.VideoStreamCount} local players did not exit. Trying again.");
                        // Removes the remaining streams so players stop gracefully instead of
                        // being killed.
                        await RemoveAllVideoAndGraphics(status);

                        // Give extra time for players to stop between all the attempts to stop them gracefully. 
                        await Task.Delay(DELAY_FOR_PLAYER_EXIT);
                    }
                    else
                    {
                        Logger.Debug("All local players stopped on their own.");
                    }
                }

                base.Dispose();
            });
        }
        private void LogLocalDecoderProcessesState()
        {
            // verify number of local decoder processes is correct
            var cfgMgrIsRunning = Process.GetProcessesByName(CFG_MGR_PROC_NAME).Length == 1;
            var dbgIsRunning = Process.GetProcessesByName(DBG_PROC_NAME).Length == 1;
            var sysIsRunning = Process.GetProcessesByName(SYS_PROC_NAME).Length == 1;
            Log.Info($"LocalDecoder processes running - Sys.exe: {sysIsRunning}, " +
                     $"CfgMgr.exe: {cfgMgrIsRunning}, Dbg.exe: {dbgIsRunning}");
        }

        protected override Duration GetSystemTimeOffset()
        {
            // The local decoder shares the host clock, so no offset is applied.
            return Duration.Zero;
        }
    }
}
