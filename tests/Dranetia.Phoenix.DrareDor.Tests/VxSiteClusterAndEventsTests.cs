using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.Settings;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Tabs.Events;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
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
    // 004's VX-site client logged in as an administrator to a physical system of the SDK stand-in: the system tab's
    // members and cluster, and an event's notifications, sources and sound.
    [Collection("Stand-in sessions")]
    public class VxSiteClusterAndEventsTests
    {
        private readonly string _host = "site-" + Guid.NewGuid().ToString("N");
        private readonly SerenityStore _store;
        private readonly ISerSystem _system;
        private readonly CustomSerenityClientService _service;

        public VxSiteClusterAndEventsTests()
        {
            _store = SerenityStore.ForHost(_host);
            _store.Physical = true;
            AddUser(_store, "admin", PermissionId.FULLRIGHTS);
            _system = LogIn(_host, "admin");
            var security = Substitute.For<ISecurityManager>();
            security.SerSystem.Returns(_system);
            security.Repository.Returns(new SerRepository());
            var dispatcher = Substitute.For<IDispatcher>();
            dispatcher.When(d => d.Dispatch(Arg.Any<Action>(), Arg.Any<System.Windows.Threading.DispatcherPriority>())).Do(call => call.Arg<Action>()());
            var sites = Substitute.For<ISiteListManager>();
            sites.SelectedSite.Returns(new DrareDorSiteModel { SystemId = _store.Id, Address = _host });
            _service = new CustomSerenityClientService(null, Substitute.For<IGrpcClientService>(), sites, dispatcher,
                security, Substitute.For<IAppEnvironment>(), new Lazy<IGlobalWindowManager>(() => null), Substitute.For<IUserSession>(), Substitute.For<IFileIO>(),
                new Lazy<ISerenityDeviceChangeService>(() => null));
        }

        [Fact]
        public async Task AMemberIsAddedAndTheClusterKeepsTheNodesAndModeTheSystemTabSaves()
        {
            var memberHost = "member-" + Guid.NewGuid().ToString("N");
            AddUser(SerenityStore.ForHost(memberHost), "root", PermissionId.FULLRIGHTS);
            var member = new DrareDorMemberModel { Host = memberHost, UserName = "root", Password = "root-pw", Port = 443 };
            Assert.Equal(AddMemberResponseType.ADDED, await _service.AddMember(member));
            Assert.Equal(MemberState.Attached, (await _service.GetMemberByIdAsync(member.ID)).State);

            // As ManageSystemViewModel saves: the new cores and database nodes first, then the layout with its own core.
            Assert.True((await _service.AddNewClusterNodes(new List<string> { "core-2.site" }, new List<string> { "db-1.site" })).IsSuccess);
            var saved = await _service.SetNewClusterConfig(ClusterAvailabilityMode.HIGH_AVAILABILITY, new List<string> { _host }, new List<string>(), "mg", "vip.site", null);
            Assert.True(saved.IsSuccess);

            var cluster = await _service.GetConfigVxCluster();
            Assert.Equal(new[] { (_host, "core"), ("core-2.site", "core"), ("db-1.site", "vxdb") }, cluster.Nodes.Select(n => (n.Host, n.NodeType)));
            Assert.Equal(("vip.site", Common.Model.ClusterAvailabilityMode.HIGH_AVAILABILITY), (cluster.VxCoreVIP, cluster.AvailabilityMode));
            Assert.Equal(2, (await _system.GetRetroactiveWebSocketEvents(10)).Count(e => e.Situation_Type == "admin/cluster_modified"));
        }

        [Fact]
        public async Task AnEventKeepsItsNotifiedUsersLinkedSourcesAndSound()
        {
            _store.AddSituation("test/door_forced", "Door forced", true, false);
            var source = _store.AddDataSource("Door", 1, _store.AddDevice("Door cam", "door.site", DeviceType.Camera));
            var userId = (await _system.GetUserAsync()).Id;
            var sound = Path.GetTempFileName();
            File.WriteAllBytes(sound, new byte[] { 1, 2, 3 });

            var situation = await _service.GetSituationAsync("test/door_forced");
            situation.Users = new List<string> { userId };
            Assert.True(await _service.SaveNotificationPreferences(situation));
            Assert.True(await _service.LinkDataSourcesFromSituation(situation, new[] { source.ID }));
            Assert.True(await _service.SetAudioAsync(situation, sound));

            var again = await _service.GetSituationAsync("test/door_forced", null, true);
            Assert.Equal(userId, Assert.Single(again.Users));
            var linked = new List<DrareDorDataSourceModel>();
            await _service.GetSituationAssociatedDataSourcesAsync(again, CancellationToken.None, linked.AddRange);
            Assert.Equal(source.ID, Assert.Single(linked).DataSourceID);
            Assert.Equal(new byte[] { 1, 2, 3 }, (await _service.SituationAudioClip(again)).Bytes);
            Assert.True(await _service.DeleteAudioAsync(again));
            Assert.Null(await _service.SituationAudioClip(again));
            Assert.False(await _service.SetAudioAsync(again, sound + ".missing"));
        }

        [Fact]
        public async Task SavingSeveralEventsKeepsTheSeverityAndLogOfEachThatTheUserLeftAlone()
        {
            var forced = _store.AddSituation("test/door_forced", "Door forced", false, false);
            var held = _store.AddSituation("test/door_held", "Door held", false, false);
            (forced.Severity, forced.Log, held.Severity, held.Log) = (2, true, 8, false);
            await forced.SaveAsync();
            await held.SaveAsync();
            async Task<DrareDorSituationModel[]> Both() =>
                new[] { await _service.GetSituationAsync("test/door_forced"), await _service.GetSituationAsync("test/door_held") };

            // As the events tab opens the dialog for its selection (TabViewModelFactory); the user ticks only Windows event logging.
            var dialog = new EditEventDetailsWindowViewModel(_service, await Both());
            dialog.Situation.WindowsEventLogging = true;
            var window = Substitute.For<ICloseable>();
            dialog.SaveEventDetailsCommand.Execute(window);
            Assert.True(SpinWait.SpinUntil(() => window.ReceivedCalls().Any(), 10000));

            Assert.Equal(new[] { (2, true, true), (8, false, true) }, (await Both()).Select(s => (s.Severity, s.Log, s.WindowsEventLogging)));

            // The mixed placeholder shows severity 5 and logging on; setting them back to what it shows applies them to both.
            dialog = new EditEventDetailsWindowViewModel(_service, await Both());
            (dialog.Situation.Severity, dialog.Situation.Log) = (3, false);
            (dialog.Situation.Severity, dialog.Situation.Log) = (5, true);
            window = Substitute.For<ICloseable>();
            dialog.SaveEventDetailsCommand.Execute(window);
            Assert.True(SpinWait.SpinUntil(() => window.ReceivedCalls().Any(), 10000));

            Assert.Equal(new[] { (5, true, true), (5, true, true) }, (await Both()).Select(s => (s.Severity, s.Log, s.WindowsEventLogging)));
        }

        // The event settings dialog, as the events tab opens it (TabViewModelFactory), when the system refuses the save
        // (its answer is a substitute: the stand-in keeps every save): the error shows, and the lowered limit can be saved again.
        [Fact]
        public async Task ALoweredEventLimitTheSystemRefusedCanBeSavedAgain()
        {
            var config = Substitute.For<ISerConfigEvent>();
            config.LocalEventLimit = 500;
            config.SaveAsync().Returns(false);
            var system = Substitute.For<ISerSystem>();
            system.GetEventConfig().Returns(config);
            var client = Substitute.For<ISerenityClientService>();
            client.GetSerSystem(Arg.Any<CancellationTokenSource>()).Returns(system);
            var dialog = new EventConfigurationWindowViewModel(client, Substitute.For<ISiteListManager>());
            await dialog.LoadConfigurationDetailsCommand.ExecuteAsync();
            dialog.LocalEventLimit = 100;
            var window = Substitute.For<ICloseable>();

            await dialog.SaveEventConfigurationCommand.ExecuteAsync(window);

            window.DidNotReceive().Close();
            Assert.True(dialog.IsErrorPanelVisible);
            Assert.Equal((true, true), (dialog.SaveEventConfigurationCommand.CanExecute(window), dialog.IsWarningVisible));
        }

        internal static void AddUser(SerenityStore store, string name, PermissionId permission) =>
            ((StoreUser)store.AddUser(name, name + "-pw")).Roles = new List<ISerRole> { store.AddRole(name + "s", permission) };

        internal static ISerSystem LogIn(string host, string name)
        {
            // The user before signs out first, as 004's logout does (UserSession.Logout).
            new SerenityConnectionStore().RemoveConnection(SerenityStore.ForHost(host).Id);
            return new SerClientFactory(null, new SerenitySerializer()).CreateClientAsync(host, name, name + "-pw", 443, true, "toolbox").Result.GetSystemAsync().Result;
        }
    }

    // A device's firmware update as the device settings editor sends it. Mono fails reaching the app's internals
    // (SettingsProcessor) from a class that made substitutes of the app's own interfaces, so this one makes none.
    [Collection("Stand-in sessions")]
    public class VxSiteFirmwareTests
    {
        private readonly string _host = "site-" + Guid.NewGuid().ToString("N");
        private readonly SerenityStore _store;
        private readonly ISerSystem _system;
        private readonly CustomSerenityClientService _service;

        public VxSiteFirmwareTests()
        {
            _store = SerenityStore.ForHost(_host);
            VxSiteClusterAndEventsTests.AddUser(_store, "admin", PermissionId.FULLRIGHTS);
            _system = VxSiteClusterAndEventsTests.LogIn(_host, "admin");
            var security = Substitute.For<ISecurityManager>();
            security.SerSystem.Returns(_system);
            _service = new CustomSerenityClientService(null, null, null, null, security, null, null, null, null, null);
        }

        [Fact]
        public async Task AnUploadedFileUpdatesADeviceAnUnknownOneIsRefusedAndTheUsersRoleLimitsTheDevice()
        {
            var camera = (StoreDevice)_store.AddDevice("Gate", "gate.site", DeviceType.Camera);
            camera.State = "Online";
            var path = Path.GetTempFileName();
            File.WriteAllBytes(path, new byte[] { 7, 8, 9 });
            string fileId;
            using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                fileId = await _service.AddFile("fw-hash", stream);
            }

            Assert.Equal(fileId, (await _service.GetFileInfo("fw-hash")).FileId);
            Assert.Equal(new byte[] { 7, 8, 9 }, (await _service.GetFile(fileId)).ToArray());
            var model = new DrareDorDeviceModel(_store.Id, camera);
            var processor = new SettingsProcessor(_system, new CancellationTokenSource());
            DeviceSettingValueModel Firmware(string id) => new DeviceSettingValueModel(camera.Id, "Software|fwUpdate", id, null) { ConfigItem = model };
            Assert.Empty(await processor.SetConfig(new[] { Firmware(fileId) }));
            Assert.Contains(await _system.GetRetroactiveWebSocketEvents(10), e => e.Situation_Type == "admin/device_modified" && e.Source_Device_ID == camera.Id);
            Assert.False(Assert.Single(await processor.SetConfig(new[] { Firmware("no-such-file") })).IsSuccess);
            Assert.True(await _service.RemoveFile(fileId));
            Assert.Null(await _service.GetFileInfo("fw-hash"));

            // A user who may set devices up, but neither update their software nor delete them.
            VxSiteClusterAndEventsTests.AddUser(_store, "tech", PermissionId.ManageDevices);
            var ids = (await new SettingsProcessor(VxSiteClusterAndEventsTests.LogIn(_host, "tech"), new CancellationTokenSource()).GetConfig(model)).Select(s => s.Id).ToList();
            Assert.Contains("Maintenance|maintenanceGroup", ids);
            Assert.DoesNotContain("Software|firmwareGroup", ids);
            Assert.True(model.SiteAllowsDelete);
            Assert.False(new DrareDorDeviceModel(_store.Id, camera).SiteAllowsDelete);
        }
    }
}
