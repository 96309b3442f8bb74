using System;
using System.Linq;
using System.Threading.Tasks;
using Common.IO;
using Dranetia.Serenity.Transport;
using TestSupport;
using VxMap.UI.Services;
using VxMap.VxAPI.Models;
using VxMap.VxAPI.Services;
using Xunit;

namespace VxMap.UI.Tests
{
    // The map plug-in in its plug-in host processes of the run (each an application domain of its own here, whose
    // statics are its own as a process's are), signed in with the token the client hands them.
    public class PluginProcessTests
    {
        [Fact]
        public async Task A_plug_in_process_signed_in_by_token_lists_the_systems_tags_and_their_sources()
        {
            var client = await ClientAsync();

            Assert.Equal(new[] { "Perimeter", "Gate", "Yard" }, PluginProcess.Start().TagsAndTheirSources(client.SerBaseURI, client.SerAuthToken));
        }

        [Fact]
        public async Task The_map_settings_one_plug_in_process_saves_on_exit_are_read_by_the_next()
        {
            var client = await ClientAsync();
            var scale = 1.5 + new Random().Next(1, 100) / 100.0;

            PluginProcess.Start().SaveIconScale(client.SerBaseURI, client.SerAuthToken, scale);

            Assert.Equal(scale, PluginProcess.Start().IconScale(client.SerBaseURI, client.SerAuthToken));
        }

        private static async Task<Dranetia.Serenity.Interfaces.ISerSystem> ClientAsync()
        {
            Assert.NotEqual(0, RunSeed.Port);
            return await (await new SerClientFactory(null, new SerenitySerializer()).CreateClientAsync("127.0.0.1", "admin", "admin-pw", 443, true, "client")).GetSystemAsync();
        }

        private class PluginProcess : MarshalByRefObject
        {
            static PluginProcess() => WpfSignatures.Resolve();

            public static PluginProcess Start()
            {
                var domain = AppDomain.CreateDomain("plug-in host process " + Guid.NewGuid().ToString("N"), null, AppDomain.CurrentDomain.SetupInformation);
                return (PluginProcess)domain.CreateInstanceAndUnwrap(typeof(PluginProcess).Assembly.FullName, typeof(PluginProcess).FullName);
            }

            public string[] TagsAndTheirSources(string hostBase, string token)
            {
                var repository = Repository(hostBase, token);
                var tags = repository.GetTags().Result.Select(t => t.Name).Where(n => n == "Perimeter").ToList();
                return tags.Concat(repository.GetDataSources(tags).Result.Select(d => d.Name).OrderBy(n => n)).ToArray();
            }

            public void SaveIconScale(string hostBase, string token, double scale)
            {
                var settings = new SettingsManager(Repository(hostBase, token), new MainViewModelTests.NullLogger(), null);
                settings.Initialize().Wait();
                settings.Settings.IconScale = scale;
                settings.PersistSettings().Wait();
            }

            public double IconScale(string hostBase, string token)
            {
                var settings = new SettingsManager(Repository(hostBase, token), new MainViewModelTests.NullLogger(), null);
                settings.Initialize().Wait();
                return settings.Settings.IconScale;
            }

            private static VxRepository Repository(string hostBase, string token)
            {
                var auth = new AuthModel { HostBase = new Uri(hostBase) };
                foreach (var c in token) auth.AuthToken.AppendChar(c);
                return new VxRepository(auth, new SerClientFactory(null, new SerenitySerializer()), new SerRepository(), new MainViewModelTests.NullLogger(), new FileIO());
            }
        }
    }
}
