using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using Grpc.Core;
using Dranetia.Phoenix.Common.Themes;
using Dranetia.Phoenix.PluginHost.IPC.Services;
using Dranetia.Phoenix.PluginHostInterfaces;

namespace Dranetia.Phoenix.PluginHost.Process
{
    /// <summary>
    /// The plug-in host process. "--describe ASSEMBLY" prints the plug-in's PLUGIN line and ends;
    /// "--plugin ASSEMBLY --client ADDRESS:PORT --instance ID" serves <see cref="PluginServiceImpl"/> on 127.0.0.1 (its
    /// port is the first output line), creates Plugin(IHost) with <see cref="PluginProcessHost"/> at the client's Run
    /// and runs until the client stops it.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            var describe = Argument(args, "--describe");
            // Described, the plug-in's calls on the host go nowhere.
            var host = describe == null
                ? new PluginProcessHost(new Channel(Argument(args, "--client"), ChannelCredentials.Insecure), Argument(args, "--instance"))
                : new PluginProcessHost(null, null);
            if (describe != null)
            {
                var plugin = CreatePlugin(describe, host);
                Console.WriteLine(DescribeLine(plugin.PluginID, plugin.GetPluginKey(), plugin.Name, plugin.Version, plugin.IsOverlay, plugin.Description));
                return 0;
            }

            var application = new Application { ShutdownMode = ShutdownMode.OnExplicitShutdown };
            // The client's shared dictionaries, as the plug-ins had them in the client (e.g. the drag window's border style).
            ThemeHelper.ImportGlobalResourceDictionaries(application.Resources);
            var server = new Server
            {
                // The plug-in is created at the client's Run, when the client knows this instance and has given the system.
                Services = { IPC.Services.PluginService.PluginService.BindService(new PluginServiceImpl(() => CreatePlugin(Argument(args, "--plugin"), host), host,
                    application.Dispatcher)) },
                Ports = { new ServerPort("127.0.0.1", 0, ServerCredentials.Insecure) }
            };
            server.Start();
            Console.WriteLine(PluginHostProtocol.Port + server.Ports.First().BoundPort);
            application.Run();
            server.ShutdownAsync().Wait();
            return 0;
        }

        private static PluginBase CreatePlugin(string assemblyPath, PluginProcessHost host)
        {
            var type = Assembly.LoadFrom(assemblyPath).GetTypes()
                .First(t => typeof(PluginBase).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(new[] { typeof(IHost) }) != null);
            return (PluginBase)Activator.CreateInstance(type, host);
        }

        /// <summary>The PLUGIN line that describes a plug-in (PluginDiscoveryService reads it).</summary>
        public static string DescribeLine(string id, string key, string name, string version, bool isOverlay, string description) =>
            PluginHostProtocol.Plugin + string.Join("\t", id, key, name, version, isOverlay, description);

        private static string Argument(string[] args, string name)
        {
            var index = Array.IndexOf(args, name);
            return index >= 0 && index + 1 < args.Length ? args[index + 1] : null;
        }
    }
}
