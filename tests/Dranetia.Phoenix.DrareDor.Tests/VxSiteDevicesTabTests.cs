using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.Settings;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.ButtonTemplate;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using Dranetia.Phoenix.DrareDor.Utils;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Server;
using Dranetia.Serenity.Transport;
using NSubstitute;
using Xunit;

namespace Dranetia.Phoenix.DrareDor.Tests
{
    // The devices tab's VX-site operations through 004's site client, logged in to a system of the SDK stand-in: removing
    // devices (the delete option "VX system"), an audio source's video associations and a device's
    // settings backup and restore on their buttons and its settings saved from the settings editor.
    [Collection("Stand-in sessions")]
    public class VxSiteDevicesTabTests
    {
        private readonly string _host = "site-" + Guid.NewGuid().ToString("N");
        private readonly SerenityStore _store;

        public VxSiteDevicesTabTests()
        {
            _store = SerenityStore.ForHost(_host);
            var admin = (StoreUser)_store.AddUser("admin", "admin-pw");
            admin.Roles = new[] { (ISerRole)_store.AddRole("Administrators", PermissionId.FULLRIGHTS) }.ToList();
        }

        private async Task<CustomSerenityClientService> LogIn()
        {
            var factory = new SerClientFactory(null, new SerenitySerializer());
            var client = await factory.CreateClientAsync(_host, "admin", "admin-pw", 443, false, "DrareDor");
            var security = Substitute.For<ISecurityManager>();
            security.SerSystem.Returns(client.CachedSystem);
            security.Repository.Returns(new SerRepository());
            var sites = Substitute.For<ISiteListManager>();
            sites.SelectedSite.Returns(new DrareDorSiteModel { Address = _host, SystemId = _store.Id });
            return new CustomSerenityClientService(factory, Substitute.For<IGrpcClientService>(), sites, Substitute.For<IDispatcher>(),
                security, Substitute.For<IAppEnvironment>(), new Lazy<IGlobalWindowManager>(() => null), Substitute.For<IUserSession>(),
                Substitute.For<Common.Interfaces.IFileIO>(), new Lazy<ISerenityDeviceChangeService>(() => null));
        }

        [Fact]
        public async Task DevicesRemovedFromTheVxSiteAreGoneAndOneTheSiteDoesNotHoldFails()
        {
            _store.AddDevice("Gate camera", "127.0.0.1", DeviceType.Camera);
            _store.AddDevice("Yard camera", "127.0.0.1", DeviceType.Camera);
            var service = await LogIn();

            var gate = (await service.GetAllDevices(_store.Id, null, CancellationToken.None, null)).Single(d => d.Name == "Gate camera");
            var unknown = new DrareDorDeviceModel { DeviceID = "not-on-site", SiteId = _store.Id };
            var failed = await service.DeleteDevices(new[] { gate, unknown }, DeviceDeleteOptions.VX_SYSTEM);

            Assert.Equal(new[] { "not-on-site" }, failed);
            Assert.Equal(new[] { "Yard camera" }, (await service.GetAllDevices(_store.Id, null, CancellationToken.None, null)).Select(d => d.Name));
        }

        // The status dialog after devices were added (GlobalWindowManager.ShowAddDeviceStatusDialog): each group of
        // failures under its own title, the recorder assignment's emphasised with the recorder's name.
        [Fact]
        public void AddedDevicesThatFailedAndOnesTheRecorderRefusedAreListedUnderTheirOwnTitles()
        {
            var formatter = new ResultFormatter(Substitute.For<IDeviceListManager>(), Substitute.For<IAppResourceHelper>());
            var responses = new List<KeyValuePair<string, ServiceResponse>>
            {
                new KeyValuePair<string, ServiceResponse>("Gate camera", new ServiceResponse { Message = "Timeout" }),
                new KeyValuePair<string, ServiceResponse>("Yard camera", new ServiceResponse { ErrorField = "data_storage_id", Message = "Recorder full" }),
            };

            var paragraphs = formatter.GetAddDeviceFailureMessage(responses, "Harbour", false, "Harbour recorder");

            Assert.Equal(new[] { (PhoenixStrings.AddDeviceFailureMessageSubTitle, "Harbour"), (PhoenixStrings.AddDeviceFailureMapRecorderMessageSubTitle, "Harbour recorder") },
                paragraphs.Select(p => (p.HeaderText, p.HeaderTextEmphasis)));
        }

        [Fact]
        public async Task AnAudioSourceIsAssociatedWithTheCameraTheDialogLinks()
        {
            var audio = _store.AddDataSource("Gate microphone", 1);
            var gate = _store.AddDataSource("Gate camera", 2);
            _store.AddDataSource("Yard camera", 3);
            var service = await LogIn();

            // As the video associations dialog saves: a selected camera not yet linked is linked.
            var rel = (await service.GetVideoRels(audio.ID)).Items.Single(r => r.ResourceRef.Id == gate.ID);
            Assert.False(rel.Linked);
            await rel.SetLink(true);

            var linked = (await service.GetVideoRels(audio.ID)).Items.Where(r => r.Linked).Select(r => r.ResourceRef.Id);
            Assert.Equal(new[] { gate.ID }, linked);
            // A source the site doesn't hold has no associations.
            Assert.Empty((await service.GetVideoRels("gone")).Items);
        }

        [Fact]
        public async Task TheSettingsBackupButtonSavesTheDevicesBackupAndTheRestoreButtonPutsItBack()
        {
            _store.ConfigSections.Add("backup_settings");
            _store.ConfigSections.Add("restore_settings");
            var camera = (StoreDevice)_store.AddDevice("Gate camera", "127.0.0.1", DeviceType.Camera);
            camera.State = "Online";
            var thermal = await camera.GetSerThermalEtdConfigAsync();
            thermal.Timeout = 42;
            await thermal.SaveAsync();
            var service = await LogIn();
            var gate = (await service.GetAllDevices(_store.Id, null, CancellationToken.None, null)).Single(d => d.Name == "Gate camera");
            var settings = (await service.GetConfigAsync(gate)).SelectMany(s => s is DeviceSettingGroupModel g ? g.ChildSettings : new[] { s }).ToList();
            // The settings loader (ConfigLoadRequest) hands each value its device.
            settings.ForEach(s => s.Values.Values.ToList().ForEach(v => v.ConfigItem = gate));
            var windows = Substitute.For<IGlobalWindowManager>();
            var file = Path.GetTempFileName();
            windows.ShowSaveFileDialog(null, null, null, null).ReturnsForAnyArgs(file);
            windows.ShowOpenFileDialog(null, null, null, null).ReturnsForAnyArgs(file);

            // Each as its button in the settings list runs it (ButtonTemplateDataContextConverter's view model).
            void Press(string id)
            {
                var button = new ButtonTemplateViewModelBase(settings.Single(s => s.Id == id), true, windows, service, new ICanConfig[] { gate });
                button.ButtonCommand.Execute(null);
                Assert.True(SpinWait.SpinUntil(() => !button.IsExecutingCommand, 10000));
            }

            Press("Backup|backup");
            Assert.Equal(new StreamReader(await (await camera.GetConfigAsync()).GetSettingsBackupData()).ReadToEnd(), File.ReadAllText(file));
            thermal.Timeout = 7;
            await thermal.SaveAsync();
            Press("Backup|restore");

            Assert.Equal(42, (await camera.GetSerThermalEtdConfigAsync()).Timeout);
            windows.DidNotReceiveWithAnyArgs().ShowErrorDialog(null, null);
            windows.DidNotReceiveWithAnyArgs().ShowCommandErrorDialog(null, null, null);
            File.Delete(file);
        }

        // Settings saved from the editor for two devices, one of which the site removed meanwhile.
        [Fact]
        public async Task AHostWhoseDeviceIsGoneFailsAloneAndTheOtherHostsAnswersAreKept()
        {
            _store.AddDevice("Gate camera", "127.0.0.1", DeviceType.Camera);
            _store.AddDevice("Yard camera", "127.0.0.1", DeviceType.Camera);
            var service = await LogIn();
            var devices = await service.GetAllDevices(_store.Id, null, CancellationToken.None, null);
            var (gate, yard) = (devices.Single(d => d.Name == "Gate camera"), devices.Single(d => d.Name == "Yard camera"));
            var system = service.GetSerSystem(new CancellationTokenSource());
            Assert.True(await (await system.GetDevicesAsync(yard.ID)).Single().DeleteDeviceAsync());

            var responses = await new SettingsProcessor(system, new CancellationTokenSource())
                .SetConfig(new[] { Value(gate, "Backup|backup", true), Value(yard, "Maintenance|reboot", true) });

            Assert.Equal(new[] { (gate.ID, true), (yard.ID, false) }, responses.Select(r => (r.HostId, r.IsSuccess)).OrderBy(r => r.HostId == yard.ID));
        }

        // Settings of two streams of one camera, changed together in the settings editor.
        [Fact]
        public async Task TwoStreamsOfOneSourceEachGetAndSaveTheirOwnValues()
        {
            var source = (StoreDataSource)_store.AddDataSource("Gate", 1, _store.AddDevice("Gate camera", "127.0.0.1", DeviceType.Camera));
            var service = await LogIn();
            var model = (await service.GetAllDevices(_store.Id, null, CancellationToken.None, null)).Single().DataSources.Single();
            var values = new[] { "Primary", "Secondary" }.Select((stream, i) => Value(model, $"Stream|{model.ID}|{stream}|Bitrate", 2048 >> (2 * i)));

            Assert.Empty(await new SettingsProcessor(service.GetSerSystem(new CancellationTokenSource()), new CancellationTokenSource())
                .SetConfig(values.ToList()));

            Assert.Equal(new[] { 2048000, 512000 }, (await source.GetConfigVideoEncodingsAsync()).Select(e => e.Bitrate));
        }

        // A new region chosen in the time settings while its preselected zone is kept: only the region is sent.
        [Fact]
        public async Task ANewRegionAloneIsSavedWithTheZoneItPreselects()
        {
            var camera = _store.AddDevice("Gate camera", "127.0.0.1", DeviceType.Camera);
            var time = await (await camera.GetConfigAsync()).GetConfigTimeAsync();
            time.TimeZone = "Europe/Berlin";
            await time.SaveAsync();
            var service = await LogIn();
            var gate = (await service.GetAllDevices(_store.Id, null, CancellationToken.None, null)).Single();
            var america = Services.Settings.TimeZoneInfo.PosixRegionNames.Single(r => r.Value == "America").Key;

            Assert.Empty(await new SettingsProcessor(service.GetSerSystem(new CancellationTokenSource()), new CancellationTokenSource())
                .SetConfig(new[] { Value(gate, "Time|timeZoneRegion", america) }));

            var zone = Services.Settings.TimeZoneInfo.PosixTimeZoneNames[Services.Settings.TimeZoneInfo.TimeZones[america][0]];
            Assert.Equal("America/" + zone, (await (await camera.GetConfigAsync()).GetConfigTimeAsync()).TimeZone);
        }

        private static DeviceSettingValueModel Value(ICanConfig item, string settingId, object value) =>
            new DeviceSettingValueModel(item.ID, settingId, value, null) { ConfigItem = item };
    }
}
