using System;
using System.Linq;
using System.Threading.Tasks;
using Common.IO;
using Dranetia.Serenity.Transport;
using TestSupport;
using VxMap.Business.Models;
using VxMap.UI.Infrastructure.Results;
using VxMap.UI.Models;
using VxMap.UI.Services;
using VxMap.UI.ViewModels;
using VxMap.VxAPI.Models;
using VxMap.VxAPI.Services;
using Xunit;

// The run's seed fills the same in-memory system (127.0.0.1) that the other tests here use: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VxMap.UI.Tests
{
    // The map panel on the run's seeded system: the versions it answers let 025 list its maps, and the seeded drawing
    // opens as a raster map with its image.
    public class SeededMapsTests
    {
        [Fact]
        public async Task The_seeded_systems_drawing_is_listed_and_opens_as_a_raster_map()
        {
            var auth = new AuthModel { HostBase = new Uri($"http://127.0.0.1:{RunSeed.Port}/"), UserName = "admin" };
            foreach (var c in "admin-pw") auth.Password.AppendChar(c);
            var logger = new MainViewModelTests.NullLogger();
            var repository = new VxRepository(auth, new SerClientFactory(null, new SerenitySerializer()), new SerRepository(), logger, new FileIO());
            var settings = new SettingsManager(repository, logger, null);
            var factory = new MapModelFactory(null, null, null, null, settings, null);
            var maps = new MapManager(repository, null, factory, logger);

            await settings.Initialize();
            Assert.Equal(LoadMapsResult.Success, await maps.LoadMaps());

            var ground = maps.Maps.Single(m => m.Name == "Ground floor");
            Assert.IsType<RasterMapModel>(factory.CreateMapModel(ground.Drawing));
            Assert.Equal(new byte[] { 0x89, 0x50, 0x4E, 0x47 }, (await repository.GetMapData(ground.Drawing.ImageUri)).Take(4));
        }

        [Fact]
        public void A_double_tap_before_any_map_is_open_lets_no_exception_out()
        {
            var auth = new AuthModel { HostBase = new Uri($"http://127.0.0.1:{RunSeed.Port}/"), UserName = "admin" };
            foreach (var c in "admin-pw") auth.Password.AppendChar(c);
            var logger = new MainViewModelTests.NullLogger();
            var repository = new VxRepository(auth, new SerClientFactory(null, new SerenitySerializer()), new SerRepository(), logger, new FileIO());
            var settings = new SettingsManager(repository, logger, null);
            var maps = new MapManager(repository, null, new MapModelFactory(null, null, null, null, settings, null), logger);
            // Unity sets the injected Logger after construction, as the bootstrapper's container does.
            var mapViewModel = new MapViewModel(repository, settings, null, logger, null, maps, null, null) { Logger = logger };

            // An exception escaping this async void handler would end the program; xunit fails the test instead.
            mapViewModel.GeoViewDoubleTappedCommand.Execute(null);
        }
    }
}
