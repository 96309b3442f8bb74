using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization;
using CustomBundleUI.Core;
using CustomBundleUI.Properties;
using Xunit;

namespace CustomBundleUI.Tests
{
    public class NetworkUtilsTests
    {
        [Fact]
        public void APortWithAListenerIsTakenAndTheSearchSkipsItAndTheAssignedOnes()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                var busy = ((IPEndPoint)listener.LocalEndpoint).Port;

                Assert.False(NetworkUtils.IsTcpPortAvailable(busy));
                Assert.False(NetworkUtils.IsTcpPortAvailable(busy + 1, new[] { busy + 1 }));
                var next = NetworkUtils.FindNextAvailableTcpPort(busy, new[] { busy + 1 });
                Assert.True(next >= busy + 2);
                Assert.True(NetworkUtils.IsTcpPortAvailable(next));
            }
            finally
            {
                listener.Stop();
            }
        }
    }

    public class PathValidatorTests
    {
        [Theory]
        [InlineData(null, "strInvalidPath")]
        [InlineData("C:\\rec|ordings", "strInvalidCharsInPath")]
        [InlineData("C:\\Aufnahmen\u00e4", "strPathCannotContainAnyNonEnglishCharacters")]
        [InlineData("recordings\\volume1", "strInvalidRootInPath")]
        [InlineData("C:\\Data:Stream", "strInvalidRootInPath")]
        [InlineData("Q:\\ProServer\\Recordings", "strDriveCannotBeFound")]
        public void EachBadPathGetsTheMessageOfItsFirstFailingRule(string path, string expectedKey)
        {
            Assert.Equal(Resources.ResourceManager.GetString(expectedKey), PathValidator.ValidatePathNonRemovable(path, null, true));
        }
    }

    public class InstallationInfoTests
    {
        [Fact]
        public void TheInstalledProductsAndVersionsComeFromTheInstallationInfoFile()
        {
            var file = Path.GetTempFileName();
            try
            {
                var data = new InstallationData();
                data.Installed.Add(new InstalledProduct { Product = ProductType.OpsCenter, Version = "3.4.1" });
                data.Installed.Add(new InstalledProduct { Product = ProductType.Toolbox, Version = "unknown" });
                using (var stream = File.Create(file))
                    new DataContractSerializer(typeof(InstallationData)).WriteObject(stream, data);

                var info = new InstallationInfo(file);

                Assert.True(info.IsOpsCenterInstalled);
                Assert.Equal(new Version(3, 4, 1), info.GetOpsCenterVersion());
                Assert.True(info.IsVxToolboxInstalled);
                Assert.Equal(new Version(), info.GetVxToolboxVersion());
                Assert.False(info.IsVxProServerInstalled);
                Assert.Null(info.GetVxProServerVersion());
                Assert.False(new InstallationInfo(file + ".missing").IsOpsCenterInstalled);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
