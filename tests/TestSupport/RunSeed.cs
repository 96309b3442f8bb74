// Test support: the run's example seed (stubs/Dranetia.Serenity/seed.example.json) on a free port of this machine,
// named to the SDK stand-in through SERENITY_SEED as a run names it; child processes inherit the variable.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace TestSupport
{
    internal static class RunSeed
    {
        private static readonly Lazy<int> Seeded = new Lazy<int>(() =>
        {
            var folder = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(folder.FullName, "stubs/Dranetia.Serenity/seed.example.json")))
            {
                folder = folder.Parent;
            }

            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var seed = Path.Combine(Path.GetTempPath(), "seed-" + Guid.NewGuid().ToString("N") + ".json");
            File.WriteAllText(seed, File.ReadAllText(Path.Combine(folder.FullName, "stubs/Dranetia.Serenity/seed.example.json"))
                .Replace("\"port\": 48443", "\"port\": " + port));
            Environment.SetEnvironmentVariable("SERENITY_SEED", seed);
            // The run ends with the test process: neither its seed nor the state its processes kept is left behind.
            AppDomain.CurrentDomain.ProcessExit += (s, e) =>
            {
                File.Delete(seed);
                File.Delete(Path.ChangeExtension(seed, ".state.json"));
            };
            return port;
        });

        /// <summary>The port the seeded system's HTTP side listens on.</summary>
        internal static int Port => Seeded.Value;
    }
}
