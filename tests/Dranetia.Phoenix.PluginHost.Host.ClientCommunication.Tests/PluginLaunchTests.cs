using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Interfaces.Plugins;
using Dranetia.Phoenix.Interfaces.Streaming;
using Dranetia.Phoenix.PluginHost.Extensions;
using Dranetia.Phoenix.PluginHost.IPC.Services;
using Dranetia.Phoenix.PluginHost.IPC.Services.ContainerStateService;
using Dranetia.Phoenix.PluginHostInterfaces;
using Grpc.Core;
using NSubstitute;
using Xunit;

namespace Dranetia.Phoenix.PluginHost.Host.ClientCommunication.Tests
{
    // The plug-ins reach a client cell: the build lays them out where discovery looks, and a content plug-in is the
    // type that the tab opens in a plug-in cell.
    public class PluginLaunchTests
    {
        static PluginLaunchTests() => TestSupport.PresentationFrameworkSignatures.Resolve();

        [Fact]
        public void TheBuiltClientHoldsEachPlugInInItsOwnFolderBesideTheHostProcess()
        {
            // tests/<this>/bin/Debug -> the repository root.
            var client = Path.Combine(Directory.GetCurrentDirectory(), "..", "..", "..", "..", "OpsCenter", "bin", "Debug");
            Assert.True(File.Exists(Path.Combine(client, "PluginHostProcess.exe")));
            foreach (var name in new[] { "Dranetia.Phoenix.EventViewer", "VxMap.VxOpsPlugin", "Mapping" })
            {
                Assert.True(File.Exists(Path.Combine(client, "Plugins", name, name + ".dll")), name);
                Assert.True(File.Exists(Path.Combine(client, "Plugins", name, "Dranetia.Phoenix.PluginHostInterfaces.dll")), name);
            }
        }

        [Fact]
        public async Task AContentPlugInThatAPlugInLaunchesOpensAsTheTypeTheTabHandles()
        {
            var assistant = Substitute.For<IPluginRequestAssistant>();
            var pairs = Substitute.For<IPluginPairContainer>();
            pairs.GetAssistant(Arg.Any<ServerCallContext>()).Returns(assistant);
            var request = new LaunchContentRequest { Contents = new LaunchContents() };
            request.Contents.Contents.Add(new LaunchContentItem { Content = new LaunchContentPlugin { PluginId = "1", PluginKey = "k" }.Serialize() });

            var response = await new ContainerStateServiceImpl(pairs, new Logger()).LaunchContent(request, null);

            Assert.True(response.Success);
            assistant.Received(1).LaunchContent(Arg.Is<List<ICellStartInfo>>(l =>
                l.OfType<IPluginStartInfo>().Single().ID == "1" && l.OfType<IPluginStartInfo>().Single().Type == PluginType.Generic));
        }
    }
}
