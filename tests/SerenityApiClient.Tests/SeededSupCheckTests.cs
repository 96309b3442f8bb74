using System;
using System.IO;
using System.Threading.Tasks;
using Dranetia.Serenity.Enums;
using Dranetia.Serenity.Server;
using Shared;
using TestSupport;
using Xunit;

namespace SerenityApiClient.Tests
{
    // 006's SUP check (028's Calls) against the run's seeded system: the seeded admin account is accepted and may
    // upgrade once the test gives the system a current SUP; the seeded operator, whose role is not administrator, is
    // refused on a licensed system. The licence and SUP state are the test's own; the seed holds none.
    public class SeededSupCheckTests
    {
        // The seed's data sources name WPF's BitmapImage, which Mono lacks (TestSupport).
        static SeededSupCheckTests() => PresentationCoreSignatures.Resolve();

        [Fact]
        public async Task The_seeded_admin_may_upgrade_once_the_SUP_is_current_and_the_seeded_operator_is_refused()
        {
            Assert.NotEqual(0, RunSeed.Port);
            var logFile = Path.GetTempFileName();
            var license = StoreLicense.Of(SerenityStore.ForHost("127.0.0.1"));
            try
            {
                using (var logger = new Logger(logFile))
                {
                    Assert.True(await new Calls(logger).Authenticate("admin", "admin-pw", "127.0.0.1", "443"));
                    Assert.False(await new Calls(logger).CheckSUP("admin", "admin-pw", "127.0.0.1", "443"));

                    // A system with a purchased (not evaluation) feature: its SUP's expiry decides.
                    license.Features.Add(new StoreFeature { ActivationId = "A-1", Name = "Cameras", Count = 4 });
                    license.LicenseSup = new StoreLicenseSup { Expiration = DateTime.UtcNow.AddDays(-1) };
                    Assert.False(await new Calls(logger).CheckSUP("admin", "admin-pw", "127.0.0.1", "443"));
                    license.LicenseSup = new StoreLicenseSup { Expiration = DateTime.UtcNow.AddDays(30) };
                    Assert.True(await new Calls(logger).CheckSUP("admin", "admin-pw", "127.0.0.1", "443"));

                    license.System_Type = SystemType.Virtual;
                    Assert.False(await new Calls(logger).Authenticate("operator", "operator-pw", "127.0.0.1", "443"));
                }
            }
            finally
            {
                license.System_Type = SystemType.Unlicensed;
                license.LicenseSup = null;
                license.Features.Clear();
                File.Delete(logFile);
            }
        }
    }
}
