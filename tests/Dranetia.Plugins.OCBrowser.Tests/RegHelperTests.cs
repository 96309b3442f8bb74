using System;
using Microsoft.Win32;
using Xunit;

namespace Dranetia.Plugins.OCBrowser.Tests
{
    public class RegHelperTests
    {
        [Fact]
        public void CreatesTheWholePathThenWritesAndReadsAValue()
        {
            var subKey = @"Software\OCBrowserTests\" + Guid.NewGuid().ToString("N") + @"\Settings";
            var helper = new RegHelper(subKey);

            using (var created = Registry.CurrentUser.OpenSubKey(subKey))
            {
                Assert.NotNull(created);
            }
            Assert.True(helper.SetRegKeyDWordValue("Zoom", 125));
            Assert.Equal("125", helper.GetRegKeyStringValue("Zoom"));
            Assert.Null(helper.GetRegKeyStringValue("Missing"));
        }
    }
}
