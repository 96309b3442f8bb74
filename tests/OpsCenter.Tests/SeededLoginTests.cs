using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.DataTypes.Enum;
using Dranetia.Phoenix.Shared.Util;
using Communication.Services;
using Dranetia.Phoenix.Communication.Client;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Login.Messages;
using Dranetia.Phoenix.UI.Login.PostLoginChecks;
using Dranetia.Serenity.Enums;
using Dranetia.Serenity.Server;
using Dranetia.Serenity.Transport;
using NSubstitute;
using TestSupport;
using Xunit;

namespace OpsCenter.Tests
{
    // 029's login against the run's seeded system: refused while the system is unlicensed, as the client's code says;
    // once the test licenses the store, signed in, on to the post-login checks, and its token opens a session in a
    // second process of the run (SessionCheck.exe, as a plug-in host process gets it).
    public class SeededLoginTests
    {
        [Fact]
        public async Task An_unlicensed_system_refuses_the_login_and_a_licensed_one_signs_in_for_every_process_of_the_run()
        {
            var port = RunSeed.Port;
            var configuration = new ConfigurationModel();
            configuration.Sites.Add(new SystemConfigurationModel("Site", "127.0.0.1", 443, true, ServerConnectionBandwidth.Kbits10000));
            var login = Substitute.For<ILoginManager>();
            login.ConfigurationModel.Returns(configuration);
            var repository = new SerRepository();
            var messenger = Substitute.For<GalaSoft.MvvmLight.Messaging.IMessenger>();
            // The services that the login's path doesn't reach (decoders, dialogs, time) are left out.
            var service = new UserLoginService(repository, login, new SecurityManager(repository),
                Substitute.For<IServiceClientFactory<IMaintenanceService>>(), messenger, null, null, null, null);
            var site = new SystemModel { Address = "127.0.0.1", Port = 443, UseSsl = true, Username = "operator", Password = "operator-pw" };
            var results = new List<Tuple<bool, LoginCallbackParams>>();
            Func<bool, LoginCallbackParams, Task> callback = (ok, p) =>
            {
                results.Add(Tuple.Create(ok, p));
                return Task.CompletedTask;
            };

            await service.AttemptLogin(site, callback);
            Assert.False(results[0].Item1);
            Assert.False(results[0].Item2.SerenitySystem.IsLicensed);
            Assert.Null(results[0].Item2.SerenityUser);

            var license = StoreLicense.Of(SerenityStore.ForHost("127.0.0.1"));
            license.System_Type = SystemType.Virtual;
            try
            {
                await service.AttemptLogin(site, callback);
            }
            finally
            {
                license.System_Type = SystemType.Unlicensed;
            }

            Assert.True(results[1].Item1);
            var system = results[1].Item2.SerenitySystem;
            Assert.Equal("operator", results[1].Item2.SerenityUser.Name);
            Assert.Equal(443, system.SerBasePort);
            Assert.Equal("http://127.0.0.1:" + port, system.SerBaseURI);
            await new PostLoginChecksRunner(new Lazy<IEnumerable<ISystemCheck>>(() => new ISystemCheck[] { new SystemNameCheck(login) }))
                .Run(system, site.Address);
            Assert.Equal("Harbour", configuration.CurrentSite.ServerAlias);
            // The site is matched to the connected system: its connected message starts the licence check.
            await service.LoginToServerSucceeded(system, results[1].Item2.SerenityUser);
            messenger.Received().Send(Arg.Is<SystemConnectionChangedMessage>(m => m.ConnectedSystem == site));

            Assert.Equal("operator", SecondProcess(system.SerBaseURI, system.SerAuthToken));
            var forged = system.SerAuthToken.Replace(BitConverter.ToString(System.Text.Encoding.UTF8.GetBytes("operator")).Replace("-", ""),
                BitConverter.ToString(System.Text.Encoding.UTF8.GetBytes("admin")).Replace("-", ""));
            Assert.Null(SecondProcess(system.SerBaseURI, forged));
        }

        private static string SecondProcess(string baseUri, string token)
        {
            var start = new ProcessStartInfo("mono", $"SessionCheck.exe {baseUri} {token}")
            {
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            using (var process = Process.Start(start))
            {
                var output = process.StandardOutput.ReadToEnd().Trim();
                process.WaitForExit();
                return process.ExitCode == 0 ? output : null;
            }
        }
    }
}
