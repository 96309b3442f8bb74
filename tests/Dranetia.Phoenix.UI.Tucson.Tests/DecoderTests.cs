using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.Tucson.Core.Configuration;
using Dranetia.Phoenix.UI.Tucson.Core.Update;
using ElnoVexDecoder;
using elnoVex.Common;
using NodaTime;
using Xunit;
using Monitor = Dranetia.Phoenix.UI.Tucson.Core.Configuration.Monitor;

namespace Dranetia.Phoenix.UI.Tucson.Tests
{
    /// <summary>
    /// The enhanced decoder's set-up, as DecoderFactory runs it, against the decoder stand-in on 127.0.0.1.
    /// </summary>
    public sealed class DecoderTests : IDisposable
    {
        private readonly DecoderUnit _unit;
        private readonly elnoVex.Tucson _api;
        private readonly Decoder _decoder;
        private readonly elnoVex.TombstoneInterface _tombstone;

        private class Spinner : IDecoderSpinner
        {
            public byte[][] FrameData { get; } = { new byte[16] };
            public int ScaledSpinnerWidth => 2;
            public int ScaledSpinnerHeight => 2;
        }

        public DecoderTests()
        {
            _unit = new DecoderUnit(new IPEndPoint(IPAddress.Loopback, 0), new IPEndPoint(IPAddress.Loopback, 0),
                Path.Combine(Path.GetTempPath(), "Tucson.Tests." + Guid.NewGuid().ToString("N")));
            _unit.Start();
            var logger = new LoggerUtil(new LoggingConfig());
            _api = new elnoVex.Tucson(null, logger);
            var tombstone = _tombstone = _api.AddTombstone(_unit.CommandEndPoint, logger);
            var monitor = new Monitor(3, 3, new Point(0, 0), 1920, 1080);
            var config = new MonitorConfig(monitor) { ConnectionOption = ConnectionOption.Decoder, DecoderId = "127.0.0.1" };
            _decoder = new Decoder(config, monitor, tombstone, SystemClock.Instance, "127.0.0.1", new DecoderLogger("127.0.0.1"), new Spinner());
            new VideoEventSubscriberFactory(new TimestampProvider(), new SchedulerFactory()).Create(_decoder);
            _decoder.StartTaskLoop();
        }

        public void Dispose()
        {
            _decoder.Dispose();
            _api.Destruct();
            _unit.Dispose();
            Directory.Delete(_unit.Root, true);
        }

        [Fact]
        public async Task An_enhanced_decoder_is_connected_locked_and_set_up_for_this_station()
        {
            await _decoder.Connect().TimeoutAfter(TimeSpan.FromSeconds(20));
            await _decoder.Lock();
            var status = await _decoder.GetStatus();
            _decoder.FirmwareVersion = new TombstoneVersion(status.SysVersion);
            Assert.Equal(0, _decoder.FirmwareVersion.CompareTo(new TombstoneVersion("3.0.0.0")));

            // As DecoderFactory passes a changed time server: the second and third are null.
            await _decoder.SetNtpServers("ntp.example", null, null);
            var resolution = await _decoder.GetResolution();

            Assert.Equal("ntp.example", _unit.NtpServers[0]);
            Assert.Equal(new Size(1920, 1080), resolution);
            Assert.Equal(3, _decoder.Monitor.Id);
        }

        [Fact]
        public async Task Overlay_layers_are_made_on_demand_and_restored_after_the_decoder_lost_them()
        {
            await _decoder.Connect().TimeoutAfter(TimeSpan.FromSeconds(20));
            await _decoder.Lock();
            await _decoder.GraphicSet(0, 0, 2, 2, new byte[16], layerId: 5);
            var layers = (await _decoder.GetStatus()).LayerHandleList;
            Assert.Single(layers);

            // The decoder loses its layers and gains one this station did not make.
            await _decoder.RemoveAllVideoAndGraphics();
            uint stranger = 0;
            _tombstone.layerAdd(0, 0, 10, 10, ref stranger);

            await _decoder.RestoreVideoAndGraphics(System.Threading.CancellationToken.None);
            var restored = (await _decoder.GetStatus()).LayerHandleList;
            Assert.Single(restored);
            Assert.DoesNotContain(stranger, restored);
            await _decoder.GraphicClear(0, 0, 2, 2, layerId: 5);
        }

        [BlowfishFact]
        public async Task The_decoder_gets_a_new_ftp_password_and_connects_its_desktop_to_this_station()
        {
            await _decoder.Connect().TimeoutAfter(TimeSpan.FromSeconds(20));
            await _decoder.Lock();

            Assert.True(await _decoder.TryUpdateFtpPassword());
            Assert.Equal(_unit.FtpPassword, _decoder.GetFtpPassword());
            Assert.Equal(8, _unit.FtpPassword.Length);

            await _decoder.DesktopConnect("vnc-password");
            Assert.True(_unit.DesktopConnected);
            await _decoder.DesktopDisconnect();
            Assert.False(_unit.DesktopConnected);
        }

        [Fact]
        public async Task The_updater_finds_the_shipped_firmware_folder_and_offers_no_update()
        {
            await _decoder.Connect().TimeoutAfter(TimeSpan.FromSeconds(20));
            await _decoder.Lock();
            _decoder.FirmwareVersion = new TombstoneVersion((await _decoder.GetStatus()).SysVersion);

            // As DecoderFactory.AddTombstone runs it for every enhanced decoder, with the folder the build puts beside the program.
            await new DecoderUpdater().Execute(_decoder).TimeoutAfter(TimeSpan.FromSeconds(20));
            Assert.Null(_unit.InstalledPackage);
        }

        [Fact]
        public async Task A_firmware_install_ends_when_the_decoder_reports_it_complete()
        {
            await _decoder.Connect().TimeoutAfter(TimeSpan.FromSeconds(20));
            await _decoder.Lock();
            // The package where DecoderUpdater uploads it: a folder of its name in the decoder's FTP folder.
            const string package = "tombstone_3.1.0.0.tgz";
            Directory.CreateDirectory(Path.Combine(_unit.Root, "tombstone_3.1.0.0"));
            File.WriteAllText(Path.Combine(_unit.Root, "tombstone_3.1.0.0", package), "package");

            await _decoder.FileInstall(package).TimeoutAfter(TimeSpan.FromSeconds(20));
            await _decoder.InstallValidate();
            Assert.Equal(package, _unit.InstalledPackage);
        }

        [BlowfishFact]
        public async Task A_firmware_update_installs_the_package_reboots_and_the_decoder_stays_locked_for_this_station()
        {
            // The stand-in with its program's defaults, on the decoder port AddDecoder uses; the updater reaches its FTP
            // server on port 21 of the decoder's address.
            var (unit, decoder) = StartEnhancedDecoder("127.0.0.4", 43241, 4, ".update");

            // A newer package and its checksum in the folder beside the program, for this test only.
            string folder = Path.Combine(CommonDirectories.AppDirectory, "TombstoneFirmware");
            var files = new[] { "tombstone_3.1.0.0.tgz", "tombstone_3.1.0.0.md5" }.Select(name => Path.Combine(folder, name)).ToList();
            try
            {
                // DecoderFactory.AddDecoder's steps for an enhanced decoder (its spinner needs WPF's resources, so they run here).
                await decoder.Connect().TimeoutAfter(TimeSpan.FromSeconds(20));
                await decoder.Lock();
                decoder.FirmwareVersion = new TombstoneVersion((await decoder.GetStatus()).SysVersion);
                Assert.True(await decoder.TryUpdateFtpPassword());
                Directory.CreateDirectory(folder);
                files.ForEach(file => File.WriteAllText(file, "package"));
                await new DecoderUpdater().Execute(decoder).TimeoutAfter(TimeSpan.FromSeconds(60));
                Assert.Equal("tombstone_3.1.0.0.tgz", unit.InstalledPackage);
                Assert.Equal(0, decoder.FirmwareVersion.CompareTo(new TombstoneVersion("3.1.0.0")));

                // The unit restarts and the decoder connects again; the rest of the set-up needs the lock.
                await Task.Delay(TimeSpan.FromSeconds(2));
                for (var deadline = DateTime.UtcNow.AddSeconds(20); !decoder.IsConnected && DateTime.UtcNow < deadline;)
                {
                    await Task.Delay(100);
                }

                await decoder.RemoveAllVideoAndGraphics(await decoder.GetStatus());
                await decoder.DesktopConnect("vnc-password");
                await decoder.UploadSpinnerGraphics();
                Assert.True(unit.DesktopConnected);
            }
            finally
            {
                files.ForEach(File.Delete);
                decoder.Dispose();
                unit.Dispose();
                Directory.Delete(unit.Root, true);
            }
        }

        [BlowfishFact]
        public async Task A_decoder_log_is_deleted_on_the_decoder_only_once_it_is_saved()
        {
            // The support logs fetch each decoder's log over FTP, on port 21 of its address, by its file name.
            var (unit, decoder) = StartEnhancedDecoder("127.0.0.5", 0, 5, ".logs");
            var tucsonConfig = new TucsonConfig(null);
            tucsonConfig.Add(decoder);
            string remoteLog = Path.Combine(unit.Root, "syslog.txt");
            try
            {
                await decoder.Connect().TimeoutAfter(TimeSpan.FromSeconds(20));
                await decoder.Lock();
                Assert.True(await decoder.TryUpdateFtpPassword());
                File.WriteAllText(remoteLog, "log");

                // The destination folder is gone, so the log can't be saved: it stays on the decoder.
                await new DecoderLogsForSupport(tucsonConfig).GetLogsFromDecoders(Path.Combine(unit.Root, "gone"));
                Assert.True(File.Exists(remoteLog));

                string destination = Path.Combine(unit.Root, "support");
                Directory.CreateDirectory(destination);
                await new DecoderLogsForSupport(tucsonConfig).GetLogsFromDecoders(destination);
                Assert.Equal("log", File.ReadAllText(Path.Combine(destination, "127.0.0.5.log.gz")));
                Assert.False(File.Exists(remoteLog));
            }
            finally
            {
                decoder.Dispose();
                unit.Dispose();
                Directory.Delete(unit.Root, true);
            }
        }

        // An enhanced decoder's stand-in on the address, its FTP server on port 21 there, and the client's decoder for
        // it with its task loop running.
        private (DecoderUnit, Decoder) StartEnhancedDecoder(string address, int commandPort, int monitorNumber, string rootSuffix)
        {
            var ip = IPAddress.Parse(address);
            var unit = new DecoderUnit(new IPEndPoint(ip, commandPort), new IPEndPoint(ip, 21), _unit.Root + rootSuffix);
            unit.Start();
            var monitor = new Monitor(monitorNumber, monitorNumber, new Point(0, 0), 1920, 1080);
            var config = new MonitorConfig(monitor) { ConnectionOption = ConnectionOption.Decoder, DecoderId = address };
            var logger = new LoggerUtil(new LoggingConfig());
            var decoder = new Decoder(config, monitor, _api.AddTombstone(unit.CommandEndPoint, logger), SystemClock.Instance, address,
                new DecoderLogger(address), new Spinner());
            new VideoEventSubscriberFactory(new TimestampProvider(), new SchedulerFactory()).Create(decoder);
            decoder.StartTaskLoop();
            return (unit, decoder);
        }

        [Fact]
        public async Task A_command_the_decoder_refuses_throws()
        {
            // Without Connect the decoder refuses every command.
            await Assert.ThrowsAnyAsync<Exception>(() => _decoder.Reboot());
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
                Skip = "The Blowfish stand-in (stubs/BlowfishDLL) is not built here.";
            }
        }
    }
}
