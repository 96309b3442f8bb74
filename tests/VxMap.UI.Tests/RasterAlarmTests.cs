using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Common.IO;
using DataTypes.Constants;
using Dranetia.Serenity.Transport;
using TestSupport;
using VxMap.Business;
using VxMap.Business.Models;
using VxMap.UI.Models;
using VxMap.UI.Services;
using VxMap.VxAPI.Models;
using VxMap.VxAPI.Services;
using Xunit;

namespace VxMap.UI.Tests
{
    // An unacknowledged door alarm on the seeded raster map: the alarm manager hands the map the red-bordered icon name,
    // and the raster marker blinks its own icon's alarm image (the raster view draws only the plain icon names). The same
    // door's details panel may close before its event subscription exists.
    public class RasterAlarmTests
    {
        [Fact]
        public async Task A_door_alarm_blinks_the_raster_marker_under_its_own_icon_until_it_clears()
        {
            var auth = new AuthModel { HostBase = new Uri($"http://127.0.0.1:{RunSeed.Port}/"), UserName = "admin" };
            foreach (var c in "admin-pw") auth.Password.AppendChar(c);
            var logger = new MainViewModelTests.NullLogger();
            var repository = new VxRepository(auth, new SerClientFactory(null, new SerenitySerializer()), new SerRepository(), logger, new FileIO());
            var settings = new SettingsManager(repository, logger, null);
            var factory = new MapModelFactory(null, null, null, null, settings, null);
            var maps = new MapManager(repository, null, factory, logger);
            await settings.Initialize();
            await maps.LoadMaps();
            var map = (RasterMapModel)factory.CreateMapModel(maps.Maps.Single(m => m.Name == "Ground floor").Drawing);
            var door = new DevicePlacement(new Point(0.5, 0.5), "m1", "door-1", DoorIconNames.DOOR_OPEN, "Door", 0, "AccessPoint");
            map.Markers.Add(door);

            await map.UpdateVxResource("door-1", DoorIconNames.DOOR_OPEN_RED_BORDER);
            Assert.True(door.BlinkAlarm);
            Assert.Equal(DoorIconNames.DOOR_OPEN, map.GetIconName("door-1"));

            await map.UpdateVxResource("door-1", DoorIconNames.DOOR_OPEN);
            Assert.False(door.BlinkAlarm);
        }

        [Fact]
        public async Task A_door_details_panel_closed_before_its_event_subscription_exists_unsubscribes()
        {
            var auth = new AuthModel { HostBase = new Uri($"http://127.0.0.1:{RunSeed.Port}/"), UserName = "admin" };
            foreach (var c in "admin-pw") auth.Password.AppendChar(c);
            var logger = new MainViewModelTests.NullLogger();
            var clients = new SerClientFactory(null, new SerenitySerializer());
            var repository = new VxRepository(auth, clients, new SerRepository(), logger, new FileIO());
            var system = await (await clients.CreateClientAsync("127.0.0.1", "admin", "admin-pw", "VxMaps", "test")).GetSystemAsync(false);
            var controller = (await system.GetDevicesAsync()).Single(d => d.Name == "Gate door controller");
            var gate = (await controller.GetAccessPointsAsync()).Single(a => a.Name == "Gate door");

            var details = await new FeatureDetailsViewModelFactory(null, logger, repository, null).GetAccessPointDetailsViewModel(gate.ID, null);
            details.UnsubscribeToEvents();
        }
    }
}
