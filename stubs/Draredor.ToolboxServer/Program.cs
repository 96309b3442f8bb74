// Stand-in for the local toolbox server: starts ToolboxServer on 127.0.0.1 at the port given, until Enter or Ctrl+C.
//   mono Draredor.ToolboxServer.exe --port 31457 --user NAME --password PASS [--driver TYPE]... [--cert crt --key key]
//   [--seed FILE] (devices and their settings, see ToolboxServer.Seed)
// Without --cert/--key it serves plain HTTP/2; with them TLS, as 004's client (SslCredentials) expects.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Grpc.Core;

namespace Draredor.ToolboxServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var options = new Dictionary<string, string>();
            var drivers = new List<Driver>();
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--driver") drivers.Add(new Driver { Type = args[i + 1], Name = args[i + 1] });
                else options[args[i]] = args[i + 1];
            }
            options.TryGetValue("--user", out var user);
            options.TryGetValue("--password", out var password);
            int port = options.TryGetValue("--port", out var p) ? int.Parse(p) : 31457;
            ServerCredentials credentials = null;
            if (options.TryGetValue("--cert", out var cert) && options.TryGetValue("--key", out var key))
            {
                credentials = new SslServerCredentials(new[] { new KeyCertificatePair(File.ReadAllText(cert), File.ReadAllText(key)) });
            }
            if (user == null || password == null)
            {
                Console.Error.WriteLine("usage: Draredor.ToolboxServer --user NAME --password PASS [--port N] [--driver TYPE]... [--cert FILE --key FILE] [--seed FILE]");
                return 2;
            }

            var toolbox = new ToolboxServer(user, password, drivers);
            if (options.TryGetValue("--seed", out var seed)) toolbox.Seed(File.ReadAllText(seed));
            var server = toolbox.Start(port, credentials);
            foreach (var bound in server.Ports) Console.WriteLine($"Toolbox stand-in listening on {bound.Host}:{bound.BoundPort}");
            var stop = new ManualResetEventSlim();
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            new Thread(() => { if (Console.ReadLine() != null) stop.Set(); }) { IsBackground = true }.Start();
            stop.Wait();
            server.ShutdownAsync().Wait();
            return 0;
        }
    }
}
