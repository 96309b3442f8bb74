using System;
using TestSupport;
using WindowsVersion.Enums;
using Xunit;

namespace WindowsVersion.Tests
{
    public class VersionTests
    {
        [Theory]
        [InlineData("WinNT", "6.1", null, WindowsOsVersion.Windows7)]
        [InlineData("WinNT", "6.3", null, WindowsOsVersion.Windows81)]
        [InlineData("WinNT", "6.3", 10, WindowsOsVersion.Windows10)]
        [InlineData("ServerNT", "6.3", 10, WindowsOsVersion.WindowsServer2016)]
        [InlineData("ServerNT", "6.2", null, WindowsOsVersion.NotSupported)]
        [InlineData("LanmanNT", "6.3", 10, WindowsOsVersion.WindowsServer2016)]
        public void ReadsTheVersionFromProductTypeAndCurrentVersion(string productType, string currentVersion, int? major, WindowsOsVersion expected)
        {
            MonoRegistry.SetWindowsVersion(productType, currentVersion, major, major == null ? (int?)null : 0);

            Assert.Equal(expected, Version.GetWindowsVersion());
        }

        [Fact]
        public void OnlyTheMinorNumberPresentFailsToReadTheMajorNumber()
        {
            MonoRegistry.SetWindowsVersion("WinNT", "6.3", null, 0);

            Assert.Throws<FormatException>(() => Version.GetWindowsVersion());
        }
    }
}
