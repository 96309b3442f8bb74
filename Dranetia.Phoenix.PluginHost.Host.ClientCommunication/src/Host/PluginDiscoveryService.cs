using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Dranetia.Phoenix.Interfaces.Log;
using Dranetia.Phoenix.Interfaces.Plugins;
using Dranetia.Phoenix.PluginHost.IPC.Services;

namespace Dranetia.Phoenix.PluginHost.Host
{
    /// <summary>
    /// Finds the plug-ins installed as Plugins\&lt;Name&gt;\&lt;Name&gt;.dll beside the client: the plug-in host process
    /// (PluginHostProcess.exe beside the client) describes each, so no plug-in code runs in the client.
    /// </summary>
    public class PluginDiscoveryService : IPluginDiscoveryService
    {
        public const string HostProcessName = "PluginHostProcess.exe";

        private readonly ILogger _logger;
        private readonly ReplaySubject<PluginMetaData> _availablePlugins = new ReplaySubject<PluginMetaData>();
        private readonly List<PluginMetaData> _found = new List<PluginMetaData>();
        private readonly string _baseDirectory;
        private readonly Func<string, string> _describe;

        public PluginDiscoveryService(ILogger logger) : this(logger, AppDomain.CurrentDomain.BaseDirectory, Describe)
        {
        }

        /// <summary>Scans baseDirectory's Plugins folder; describe gives the host process's output for a plug-in.</summary>
        internal PluginDiscoveryService(ILogger logger, string baseDirectory, Func<string, string> describe)
        {
            _logger = logger;
            _baseDirectory = baseDirectory;
            _describe = describe;
            Discovered = Task.Run(() => FindPlugins());
        }

        public IObservable<PluginMetaData> AvailablePlugins => _availablePlugins;

        public Task Discovered { get; }

        public IList<PluginMetaData> FoundPlugins
        {
            get
            {
                lock (_found) return _found.ToList();
            }
        }

        /// <summary>Starts the plug-in host process with its output redirected.</summary>
        public static Process StartHost(string arguments)
        {
            return Process.Start(new ProcessStartInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, HostProcessName), arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                CreateNoWindow = true
            });
        }

        private static string Describe(string assembly)
        {
            var process = StartHost($"--describe \"{assembly}\"");
            var output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return output;
        }

        private void FindPlugins()
        {
            var pluginsDirectory = Path.Combine(_baseDirectory, "Plugins");
            if (!Directory.Exists(pluginsDirectory)) return;
            foreach (var directory in Directory.GetDirectories(pluginsDirectory))
            {
                var assembly = Path.Combine(directory, Path.GetFileName(directory) + ".dll");
                if (!File.Exists(assembly)) continue;
                try
                {
                    var line = _describe(assembly).Split('\n').FirstOrDefault(l => l.StartsWith(PluginHostProtocol.Plugin));
                    if (line == null) continue;
                    var fields = line.TrimEnd('\r').Split('\t');
                    var plugin = new PluginMetaData
                    {
                        ID = fields[1], Key = fields[2], Name = fields[3], Version = fields[4],
                        Type = fields[5] == bool.TrueString ? PluginType.Overlay : PluginType.Generic,
                        Description = fields[6], AssemblyPath = assembly
                    };
                    lock (_found) _found.Add(plugin);
                    _availablePlugins.OnNext(plugin);
                }
                catch (Exception e)
                {
                    _logger.Exception($"Plug-in {assembly} could not be described.", e);
                }
            }
        }
    }
}
