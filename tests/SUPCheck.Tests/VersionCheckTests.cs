using System;
using Xunit;

namespace SUPCheck.Tests
{
    // The command line is read in App.OnStartup, a WPF Application that Mono can't load; the version rule is plain.
    public class VersionCheckTests
    {
        [Theory]
        [InlineData("3.4.2", "4.0.0", true)]
        [InlineData("3.2", "3.4", true)]
        [InlineData("3.4", "3.4.5", false)]
        [InlineData("4.1", "3.9", false)]
        [InlineData("", "3.4", false)]
        [InlineData("3.4", " ", false)]
        public void OnlyAMajorOrMinorRiseNeedsTheSupCheck(string installed, string installing, bool expected)
        {
            Assert.Equal(expected, VersionCheck.DoesVersionsRequireSupCheck(installed, installing));
        }

        [Fact]
        public void AMalformedVersionThrows()
        {
            Assert.Throws<FormatException>(() => VersionCheck.DoesVersionsRequireSupCheck("3.x", "4.0"));
        }
    }
}
