using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Dranetia.Phoenix.DataTypes.Enum;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Login.PostLoginChecks;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Server;
using Dranetia.Serenity.Transport;
using NSubstitute;
using Xunit;

namespace OpsCenter.Tests
{
    // After a login the session runs every registered check against the system; the offline local
    // administrator has none to run.
    public class PostLoginChecksRunnerTests
    {
        [Fact]
        public async Task Every_check_runs_after_a_server_login_and_none_after_the_local_admin_login()
        {
            string host = "site-" + Guid.NewGuid().ToString("N");
            var store = SerenityStore.ForHost(host);
            store.Name = "Harbour";
            store.AddUser("operator", "pw");
            ISerSystem system = await (await new SerClientFactory(null, new SerenitySerializer())
                .CreateClientAsync(host, "operator", "pw", 443, true, "client")).GetSystemAsync();
            var configuration = new ConfigurationModel();
            configuration.Sites.Add(new SystemConfigurationModel("Old name", host, 443, true, ServerConnectionBandwidth.Kbits10000));
            var login = Substitute.For<ILoginManager>();
            login.ConfigurationModel.Returns(configuration);
            var other = Substitute.For<ISystemCheck>();
            int built = 0;
            var runner = new PostLoginChecksRunner(new Lazy<IEnumerable<ISystemCheck>>(() =>
            {
                built++;
                return new ISystemCheck[] { new SystemNameCheck(login), other };
            }));

            await runner.Run(new LocalSystem("admin"), "localhost");
            Assert.Equal(0, built);

            await runner.Run(system, host);
            Assert.Equal("Harbour", configuration.CurrentSite.ServerAlias);
            login.Received(1).SaveConfiguration(configuration);
            await other.Received(1).Run(system, host);
        }
    }
}
