using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Analytics;
using Dranetia.Phoenix.Common.Components.ObjectDetectionDesignerControl.ShapeModels;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Tabs.Config;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.TrafficXpert;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.ViewModels;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using Dranetia.Phoenix.DrareDor.Utils;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Serenity.Enums;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Server;
using Dranetia.Serenity.Transport;
using NSubstitute;
using Xunit;

namespace Dranetia.Phoenix.DrareDor.Tests
{
    // 004's VX-site client (SerenityClientService) logged in to the SDK stand-in's in-memory system: the system tab's
    // settings, the recording tab's storage assignments, device replacement and the maps tab's drawings.
    [Collection("Stand-in sessions")]
    public class SerenityClientServiceTests
    {
        private readonly string _host = "site-" + Guid.NewGuid().ToString("N");
        private readonly SerenityStore _store;
        private readonly CustomSerenityClientService _service;
        private readonly ISerSystem _system;

        public SerenityClientServiceTests()
        {
            _store = SerenityStore.ForHost(_host);
            ((StoreUser)_store.AddUser("admin", "pw")).Roles = new List<ISerRole> { _store.AddRole("Administrators", PermissionId.FULLRIGHTS) };
            var system = _system = new SerClientFactory(null, new SerenitySerializer()).CreateClientAsync(_host, "admin", "pw", 443, true, "toolbox").Result.GetSystemAsync().Result;
            var security = Substitute.For<ISecurityManager>();
            security.SerSystem.Returns(system);
            security.Repository.Returns(new SerRepository());
            var sites = Substitute.For<ISiteListManager>();
            sites.SelectedSite.Returns(new DrareDorSiteModel { SystemId = _store.Id });
            _service = new CustomSerenityClientService(null, Substitute.For<IGrpcClientService>(), sites, Substitute.For<IDispatcher>(),
                security, Substitute.For<IAppEnvironment>(), new Lazy<IGlobalWindowManager>(() => null), Substitute.For<IUserSession>(), Substitute.For<IFileIO>(),
                new Lazy<ISerenityDeviceChangeService>(() => null));
        }

        [Fact]
        public async Task SmtpSettingsAreSavedReadBackAndTestedAgainstTheMailServer()
        {
            var mailServer = new TcpListener(IPAddress.Loopback, 0);
            mailServer.Start();
            var port = ((IPEndPoint)mailServer.LocalEndpoint).Port;
            var smtp = new DrareDorSmtpModel { Host = "127.0.0.1", Port = port, FromAddress = "vx@site", Timeout = 5 };
            Assert.True(await _service.SetSmtpConfigAsync(smtp));
            var saved = await _service.GetSmtpConfigAsync();
            Assert.Equal(("127.0.0.1", port, "vx@site"), (saved.Host, saved.Port, saved.FromAddress));
            Assert.Contains(await _system.GetRetroactiveWebSocketEvents(10), e => e.Situation_Type == "admin/config_smtp_modified");

            var greeting = Task.Run(() =>
            {
                using (var client = mailServer.AcceptTcpClient())
                {
                    var ready = Encoding.ASCII.GetBytes("220 mail ready\r\n");
                    client.GetStream().Write(ready, 0, ready.Length);
                    client.GetStream().Read(new byte[16], 0, 16);
                }
            });
            Assert.True(await _service.CheckSmtpConnectionAsync(saved, "ops@site"));
            await greeting;

            // No server listening any more: the test fails.
            mailServer.Stop();
            Assert.False(await _service.CheckSmtpConnectionAsync(saved, "ops@site"));
        }

        [Fact]
        public async Task ADeviceAssignedToARecorderRecordsThereUntilItsSourcesAreUnassigned()
        {
            var camera = _store.AddDevice("Gate", "10.0.0.5", DeviceType.Camera);
            var source = _store.AddDataSource("Gate cam", 1, camera);
            var recorder = new StoreDataStorage(_store, "Recorder A", DataStorageType.RECORDER);

            Assert.True(await _service.AssignDeviceToDataStorage(recorder.ID, new List<string> { camera.Id }));
            Assert.Equal(source.ID, Assert.Single(await recorder.GetDataSourcesAsync(_store.Id)).ID);
            Assert.False(await _service.AssignDeviceToDataStorage(recorder.ID, new List<string> { "no-such-device" }));

            var response = await _service.UnassignDevicesFromDataStorage(recorder.ID, new[] { new DrareDorDataSourceModel { DataSourceID = source.ID } });
            Assert.Empty(response.FailedDeviceIds);
            Assert.Empty(await recorder.GetDataSourcesAsync(_store.Id));
            Assert.Equal(new[] { "admin/device_unassigned", "admin/device_assigned" },
                (await _system.GetRetroactiveWebSocketEvents(10)).Select(e => e.Situation_Type).Where(t => t == "admin/device_assigned" || t == "admin/device_unassigned"));
        }

        // The recorder window that adding a third-party camera opens where a recorder is required
        // (MapDeviceRecorderWindowViewModel): its dropdown, read as a binding reads it on each change notice, never offers a
        // read-only recorder.
        [Fact]
        public async Task TheRecorderWindowForANewCameraOffersNoReadOnlyRecorder()
        {
            new StoreDataStorage(_store, "Writable recorder", DataStorageType.RECORDER);
            new StoreDataStorage(_store, "Read-only archive", DataStorageType.RECORDER) { IsReadonly = true };
            var window = new MapDeviceRecorderWindowViewModel(_service);
            window.Initialize(true, false, false, true);
            var offered = new List<string>();
            window.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(window.AssignableRecorders))
                {
                    offered = window.AssignableRecorders.Select(r => r.Name).ToList();
                }
            };

            await window.LoadCommand.ExecuteAsync(null);
            Assert.Contains("Writable recorder", offered);
            Assert.DoesNotContain("Read-only archive", offered);
        }

        [Fact]
        public async Task AReplacedDeviceTakesTheNewDevicesAddressAndTheNewEntryGoes()
        {
            var old = _store.AddDevice("Lobby", "10.0.0.7", DeviceType.Camera);
            var replacement = _store.AddDevice("new", "10.0.0.8", DeviceType.Camera);

            await _service.ReplaceDevice(old.Id, replacement.Id);

            var left = Assert.Single(await _system.GetDevicesAsync());
            Assert.Equal((old.Id, "10.0.0.8"), (left.Id, left.Ip));
            await Assert.ThrowsAsync<Dranetia.Serenity.Exceptions.DeviceNotFoundException>(() => _service.ReplaceDevice(old.Id, replacement.Id));
        }

        [Fact]
        public async Task AnAnalyticSessionIsAddedToADevicesSourceAndListedForTheDevice()
        {
            var camera = _store.AddDevice("Dock", "10.0.0.9", DeviceType.Camera);
            var source = _store.AddDataSource("Dock cam", 2, camera);
            var other = _store.AddDataSource("Elsewhere", 3, _store.AddDevice("Yard", "10.0.0.10", DeviceType.Camera));

            Assert.Equal(AddAnalyticSessionResponseType.ADDED, await _service.AddAnalyticSession(new AnalyticSessionModel { DeviceId = camera.Id, DataSourceId = source.ID }));
            Assert.Equal(AddAnalyticSessionResponseType.FAILED, await _service.AddAnalyticSession(new AnalyticSessionModel { DeviceId = camera.Id, DataSourceId = other.ID }));

            Assert.Equal(source.ID, Assert.Single(await _service.GetAnalyticSessionsAsync(camera.Id)).DataSourceId);
        }

        [Fact]
        public void TheObjectCounterGroupCountsEachCountingLineUnderItsOwnObjectKind()
        {
            // As the DNN analytics editor draws its counting lines: two for vehicles, one for people.
            var line = new List<System.Windows.Point> { new System.Windows.Point(0, 0), new System.Windows.Point(10, 10) };
            var session = new AnalyticSessionModel(new AnalyticBehaviorModel[]
            {
                new CounterAnalyticBehaviorModel(line, ObjectDetectionType.Vehicle, 1),
                new CounterAnalyticBehaviorModel(line, ObjectDetectionType.Vehicle, 1),
                new CounterAnalyticBehaviorModel(line, ObjectDetectionType.Human, 1),
            }, null) { Id = "session-1" };

            var group = new ObjectCounterSettingGroupModel(Substitute.For<IDispatcher>(), _service, new List<AnalyticSessionModel> { session });

            var counts = group.ChildSettings.ToDictionary(s => s.Values.Keys.Single(), s => (string)s.Values.Values.Single().Value);
            Assert.Equal(("1 " + PhoenixStrings.ObjectCounterSingularLabel, "2 " + PhoenixStrings.ObjectCounterPluralLabel), (counts["people"], counts["vehicles"]));
        }

        [Fact]
        public async Task TheMapsTabListsTheDrawingsThatHoldAnImage()
        {
            _store.AddDrawing("Floor 1", "raster", DrawingImageType.PNG, new byte[] { 1, 2, 3 });
            _store.AddDrawing("Empty", "raster", DrawingImageType.PNG);

            var drawings = await _service.GetVxMapsDrawings();

            Assert.Equal("Floor 1", Assert.Single(drawings).Name);
        }

        // The raster map dialog's save: the dialog closes and hands back the saved map as SavedMap.
        [Fact]
        public async Task ARasterMapSavedFromItsDialogIsHandedBack()
        {
            var image = Path.GetTempFileName();
            File.WriteAllBytes(image, new byte[] { 1, 2, 3 });
            var dialog = new AddRasterMapDialogViewModel(Substitute.For<IGlobalWindowManager>(), new Dranetia.Phoenix.Common.Disk.FileIO(), _service)
                { Name = "Floor 2", FilePath = image };

            await dialog.SaveCommand.ExecuteAsync(Substitute.For<ICloseable>());
            File.Delete(image);

            Assert.Equal("Floor 2", dialog.SavedMap?.Name);
        }
    }
}
