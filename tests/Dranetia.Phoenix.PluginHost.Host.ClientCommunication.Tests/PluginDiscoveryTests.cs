using System;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dranetia.Phoenix.Interfaces.Log;
using Dranetia.Phoenix.Interfaces.Plugins;
using Dranetia.Phoenix.PluginHost.Process;
using NSubstitute;
using Xunit;

namespace Dranetia.Phoenix.PluginHost.Host.ClientCommunication.Tests
{
    // Discovery scans Plugins/<Name>/<Name>.dll and reads the PLUGIN line that the host process prints for each. Mono
    // can't construct the plug-ins (WPF), so the describe step gives a line in the host process's own format.
    public class PluginDiscoveryTests
    {
        static PluginDiscoveryTests()
        {
            TestSupport.PresentationFrameworkSignatures.Resolve();
            TestSupport.PresentationCoreSignatures.Resolve();
        }

        private static string Describe(string assembly, bool isOverlay = false) =>
            Program.DescribeLine("0", "key", Path.GetFileNameWithoutExtension(assembly), "1.0", isOverlay, "about") + "\r\n";

        [Fact]
        public async Task TheBuiltClientsThreePlugInsAreFoundAsContentPlugIns()
        {
            // tests/<this>/bin/Debug -> the repository root.
            var client = Path.GetFullPath(Path.Combine(Directory.GetCurrentDirectory(), "..", "..", "..", "..", "OpsCenter", "bin", "Debug"));

            var service = new PluginDiscoveryService(Substitute.For<ILogger>(), client, a => Describe(a));
            var found = await service.AvailablePlugins.Take(3).ToList().Timeout(TimeSpan.FromSeconds(30));

            Assert.Equal(new[] { "Dranetia.Phoenix.EventViewer", "Mapping", "VxMap.VxOpsPlugin" }, found.Select(p => p.Name).OrderBy(n => n));
            Assert.All(found, p => Assert.Equal(PluginType.Generic, p.Type));
            Assert.All(found, p => Assert.Equal(Path.Combine(client, "Plugins", p.Name, p.Name + ".dll"), p.AssemblyPath));
            Assert.All(found, p => Assert.Equal("about", p.Description));
        }

        [Fact]
        public async Task AnOverlayIsTypedSoAndAFolderWithoutItsDllOrAPlugInTheHostCantDescribeIsLeftOut()
        {
            var root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            foreach (var name in new[] { "Dead", "Failing", "Over" })
            {
                Directory.CreateDirectory(Path.Combine(root, "Plugins", name));
                File.WriteAllText(Path.Combine(root, "Plugins", name, name + ".dll"), string.Empty);
            }
            Directory.CreateDirectory(Path.Combine(root, "Plugins", "Empty"));
            var logger = Substitute.For<ILogger>();

            var service = new PluginDiscoveryService(logger, root, a =>
                a.Contains("Dead") ? "Unhandled Exception:\n" : a.Contains("Failing") ? throw new InvalidOperationException() : Describe(a, true));
            var found = await service.AvailablePlugins.Take(1).Timeout(TimeSpan.FromSeconds(30));
            for (var i = 0; i < 200 && !logger.ReceivedCalls().Any(); i++) await Task.Delay(50);

            Assert.Equal(PluginType.Overlay, found.Type);
            Assert.Equal("Over", service.FoundPlugins.Single().Name);
            logger.Received(1).Exception(Arg.Is<string>(m => m.Contains("Failing")), Arg.Any<Exception>());
            Directory.Delete(root, true);
        }

        [Fact]
        public async Task ACellRestoredBeforeDiscoveryHasEndedGetsItsPlugInOnceItIsDescribed()
        {
            var root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(root, "Plugins", "Map"));
            File.WriteAllText(Path.Combine(root, "Plugins", "Map", "Map.dll"), string.Empty);
            var described = new ManualResetEventSlim();
            var factory = new PluginFactory(Substitute.For<ILogger>(), null,
                new PluginDiscoveryService(Substitute.For<ILogger>(), root, a => described.Wait(TimeSpan.FromSeconds(30)) ? Describe(a) : null), null);

            var get = Task.Run(() => factory.Get("0", "key"));
            await Task.Delay(200);
            Assert.False(get.IsCompleted);
            described.Set();

            Assert.Equal("Map", (await get).Value.Name);
            Directory.Delete(root, true);
        }
    }
}
