using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Functional.Option;
using Grpc.Core;
using Dranetia.Phoenix.Interfaces.Log;
using Dranetia.Phoenix.PluginHost.Host.ClientCommunication;
using Dranetia.Phoenix.PluginHost.IPC.Services;
using Dranetia.Phoenix.PluginHost.IPC.Services.ContainerStateService;
using Dranetia.Phoenix.PluginHost.IPC.Services.PluginService;
using Dranetia.Phoenix.Shared.Util;

namespace Dranetia.Phoenix.PluginHost.Host
{
    /// <summary>
    /// The client's plug-in factory. It starts each instance of a plug-in that the discovery service found in its own
    /// plug-in host process (PluginHostProcess.exe beside the client) and serves
    /// the plug-ins' requests (ContainerStateServiceImpl) on 127.0.0.1, handing each to the assistant of the cell that
    /// started that instance. The process tells its own service's port on its first output line; its later lines pass a
    /// fatal error, a close request or credentials to keep (PluginHostProtocol); its end raises the plug-in's Error.
    /// </summary>
    public class PluginFactory : IPluginFactory, IPluginPairContainer
    {
        // The map plug-ins by name: 027's floor map and 020's VxMaps; no part here is a street map.
        private const string MapPluginName = "Legacy Mapping";
        private const string StreetMapPluginName = "Street Map";
        private const string VxMapsPluginName = "VxMaps";

        private readonly ILogger _logger;
        private readonly ISecurityManager _securityManager;
        private readonly IPluginDiscoveryService _discoveryService;
        private readonly IPluginCredentialContainer _credentialContainer;
        private readonly ConcurrentDictionary<string, Tuple<PluginModel, IPluginRequestAssistant>> _pairs =
            new ConcurrentDictionary<string, Tuple<PluginModel, IPluginRequestAssistant>>();
        private readonly object _serverLock = new object();
        private Server _server;
        private int _serverPort;

        public PluginFactory(ILogger logger, ISecurityManager securityManager, IPluginDiscoveryService discoveryService,
            IPluginCredentialContainer credentialContainer)
        {
            _credentialContainer = credentialContainer;
            _logger = logger;
            _securityManager = securityManager;
            _discoveryService = discoveryService;
        }

        public bool IsMapLoaded => IsRunning(MapPluginName);

        public bool IsStreetMapLoaded => IsRunning(StreetMapPluginName);

        public bool IsVxMapsLoaded => IsRunning(VxMapsPluginName);

        public Option<PluginMetaData> Get(string id, string key)
        {
            // A cell of a saved workspace may ask before discovery has ended.
            _discoveryService.Discovered.Wait();
            var plugin = _discoveryService.FoundPlugins.FirstOrDefault(p => p.ID == id && p.Key == key);
            return plugin == null ? Option<PluginMetaData>.None : plugin;
        }

        public async Task<PluginModel> CreateNewInstance(int workspaceLayoutID, int outputWindow, BootMode mode, PluginMetaData pluginMetaData,
            string state, IPluginRequestAssistant requestAssistant, CancellationToken cancelToken)
        {
            var instanceId = Guid.NewGuid().ToString("N");
            var process = PluginDiscoveryService.StartHost($"--plugin \"{pluginMetaData.AssemblyPath}\" --client 127.0.0.1:{EnsureServer()} --instance {instanceId}");
            string portLine;
            using (cancelToken.Register(() => Kill(process)))
            {
                // Whatever the plug-in writes while it is created comes before the port.
                do
                {
                    portLine = await process.StandardOutput.ReadLineAsync();
                } while (portLine != null && !portLine.StartsWith(PluginHostProtocol.Port));
            }
            cancelToken.ThrowIfCancellationRequested();
            if (portLine == null || !portLine.StartsWith(PluginHostProtocol.Port))
            {
                Kill(process);
                throw new InvalidOperationException($"The plug-in host did not start {pluginMetaData.Name}: {portLine}");
            }

            var channel = new Channel($"127.0.0.1:{portLine.Substring(PluginHostProtocol.Port.Length).Trim()}", ChannelCredentials.Insecure);
            var system = _securityManager?.SerSystem;
            var run = new RunRequest
            {
                State = state ?? string.Empty,
                WindowHandle = outputWindow,
                BaseUri = system?.SerBaseURI ?? string.Empty,
                AuthToken = system?.SerAuthToken ?? string.Empty,
                SystemId = system?.ID ?? string.Empty,
                SystemName = system?.Name ?? string.Empty,
                Credentials = _credentialContainer.GetSavedPassword(pluginMetaData.PasswordKey).ValueOr(string.Empty)
            };
            var connection = System.Reactive.Disposables.Disposable.Create(() =>
            {
                _pairs.TryRemove(instanceId, out _);
                channel.ShutdownAsync();
                Kill(process);
            });
            var model = new PluginModel(pluginMetaData, instanceId, new PluginService.PluginServiceClient(channel), run, connection);
            _pairs[instanceId] = Tuple.Create(model, requestAssistant);
            Task.Run(() => WatchHost(process, model, requestAssistant));
            return model;
        }

        public PluginModel GetPlugin(ServerCallContext context) => Pair(context).Item1;

        public IPluginRequestAssistant GetAssistant(ServerCallContext context) => Pair(context).Item2;

        public void Dispose()
        {
            foreach (var pair in _pairs.Values.ToList())
            {
                pair.Item1.Dispose();
            }
            _server?.ShutdownAsync().Wait();
        }

        private Tuple<PluginModel, IPluginRequestAssistant> Pair(ServerCallContext context)
        {
            var instanceId = context.RequestHeaders.FirstOrDefault(h => h.Key == PluginHostProtocol.InstanceHeader)?.Value;
            if (instanceId == null || !_pairs.TryGetValue(instanceId, out var pair))
            {
                throw new RpcException(new Status(StatusCode.NotFound, $"No plug-in instance {instanceId}."));
            }
            return pair;
        }

        private bool IsRunning(string name) => _pairs.Values.Any(p => p.Item1.Name == name);

        private int EnsureServer()
        {
            lock (_serverLock)
            {
                if (_server == null)
                {
                    _server = new Server
                    {
                        Services = { ContainerStateServiceBinding.BindService(new ContainerStateServiceImpl(this, _logger)) },
                        Ports = { new ServerPort("127.0.0.1", 0, ServerCredentials.Insecure) }
                    };
                    _server.Start();
                    _serverPort = _server.Ports.First().BoundPort;
                }
                return _serverPort;
            }
        }

        private void WatchHost(Process process, PluginModel model, IPluginRequestAssistant assistant)
        {
            string line;
            while ((line = process.StandardOutput.ReadLine()) != null)
            {
                try
                {
                    if (line.StartsWith(PluginHostProtocol.Error)) model.RaiseError(line.Substring(PluginHostProtocol.Error.Length));
                    else if (line == PluginHostProtocol.Close) assistant.ShutPluginDown();
                    else if (line.StartsWith(PluginHostProtocol.Credentials))
                        assistant.SetLoginCredentials(Encoding.UTF8.GetString(Convert.FromBase64String(line.Substring(PluginHostProtocol.Credentials.Length))));
                }
                catch (Exception e)
                {
                    _logger.Exception("Plug-in host request failed.", e);
                }
            }
            process.WaitForExit();
            if (!model.IsDisposed)
            {
                model.RaiseError($"The plug-in host process ended ({process.ExitCode}).");
            }
        }

        private static void Kill(Process process)
        {
            try
            {
                if (!process.HasExited) process.Kill();
            }
            catch (InvalidOperationException)
            {
            }
        }
    }
}
