using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Dranetia.Serenity.Enums;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Server;
using SerenityApiClient;
using Shared;
using Xunit;

namespace SerenityApiClient.Tests
{
    // Each test has a system of its own on the in-memory stand-in server, set up as the test needs.
    public class CallsTests : IDisposable
    {
        private const string PORT = "443";
        private readonly string _host = "sup-" + Guid.NewGuid().ToString("N");
        private readonly string _logFile = Path.GetTempFileName();
        private readonly Logger _logger;
        private readonly SerenityStore _store;

        public CallsTests()
        {
            _logger = new Logger(_logFile);
            _store = SerenityStore.ForHost(_host);
            License.System_Type = SystemType.Virtual;
        }

        public void Dispose()
        {
            _logger.Dispose();
            File.Delete(_logFile);
        }

        private StoreLicense License => StoreLicense.Of(_store);

        private void Version(string version) => _store.SupportedVersions.Add(new Version(version));

        private void AddUser(string name, string password, params string[] roles)
        {
            var user = (StoreUser)_store.AddUser(name, password);
            user.Roles = roles.Select(r => (ISerRole)new StoreRole(r)).ToList();
        }

        private Task<bool> Authenticate(string user, string password, string port = PORT) =>
            new Calls(_logger).Authenticate(user, password, _host, port);

        private Task<bool> CheckSup(string user, string password) => new Calls(_logger).CheckSUP(user, password, _host, PORT);

        [Fact]
        public async Task AnAdministratorOfASystemWithACurrentSupMayUpgrade()
        {
            Version("5.2");
            AddUser("operator", "secret", "administrator");
            License.Features.Add(new StoreFeature { ActivationId = "ACT-1", Name = "Recording", Count = 16 });
            License.LicenseSup = new StoreLicenseSup { Expiration = DateTime.UtcNow.AddDays(30) };

            var calls = new Calls(_logger);
            Assert.True(await calls.Authenticate("operator", "secret", _host, PORT));
            Assert.True(await calls.CheckSUP("operator", "secret", _host, PORT));
        }

        [Fact]
        public async Task OnlyTheAdminAccountOrAnAdministratorOfALicensedSystemIsAccepted()
        {
            Version("5.2");
            AddUser("operator", "secret", "viewer");
            AddUser("admin", "admin-secret");

            Assert.False(await Authenticate("operator", "wrong"));
            Assert.False(await Authenticate("operator", "secret"));
            Assert.False(await Authenticate("operator", ""));
            Assert.False(await Authenticate("admin", "admin-secret", "not-a-port"));
            Assert.True(await Authenticate("admin", "admin-secret"));
        }

        [Fact]
        public async Task OnAnUnsetSystemTheUsersRightToEditTheSystemStandsInForTheAdministratorRole()
        {
            Version("5.2");
            License.System_Type = SystemType.Unlicensed;
            ((StoreUser)_store.AddUser("installer", "secret")).Roles = new[] { (ISerRole)_store.AddRole("Installers", PermissionId.Config) }.ToList();
            ((StoreUser)_store.AddUser("viewer", "secret")).Roles = new[] { (ISerRole)_store.AddRole("Viewers", PermissionId.Playback) }.ToList();

            Assert.True(await Authenticate("installer", "secret"));
            Assert.False(await Authenticate("viewer", "secret"));

            // A physical system is unset while its cluster is not Normal; once it is, the role must be "administrator".
            License.System_Type = SystemType.Physical;
            _store.Cluster.Status = VxConfigStatus.Yellow;
            Assert.True(await Authenticate("installer", "secret"));
            _store.Cluster.Status = VxConfigStatus.Normal;
            Assert.False(await Authenticate("installer", "secret"));
        }

        [Fact]
        public async Task AnExpiredSupFailsUnlessEveryFeatureIsAnEvaluationOnFivePointTwo()
        {
            Version("5.2");
            AddUser("admin", "secret");
            License.LicenseSup = new StoreLicenseSup { Expiration = DateTime.UtcNow.AddDays(-1) };
            License.Features.Add(new StoreFeature { ActivationId = "E2-EVAL", Name = "Recording", Count = 4 });

            Assert.True(await CheckSup("admin", "secret"));

            License.Features.Add(new StoreFeature { ActivationId = "ACT-2", Name = "Cameras", Count = 4 });
            Assert.False(await CheckSup("admin", "secret"));
        }

        [Fact]
        public async Task BelowFivePointTwoTheUnexpiredSupFeaturesDecide()
        {
            Version("5.0");
            AddUser("admin", "secret");
            License.Features.Add(new StoreFeature { ActivationId = "ACT-1", Name = "VX-SUP-1Y", Count = 5, Expiration = DateTime.UtcNow.AddDays(-1) });

            Assert.False(await CheckSup("admin", "secret"));

            License.Features.Add(new StoreFeature { ActivationId = "ACT-2", Name = "VX-SUP-1Y", Count = 2, Expiration = DateTime.UtcNow.AddDays(200) });
            Assert.True(await CheckSup("admin", "secret"));
        }

        [Fact]
        public async Task FromFivePointTwoAMissingSupResourceFails()
        {
            Version("5.2");
            AddUser("admin", "secret");
            License.Features.Add(new StoreFeature { ActivationId = "ACT-1", Name = "VX-SUP-1Y", Count = 5 });

            Assert.False(await CheckSup("admin", "secret"));
        }
    }
}
