using System.Globalization;
using Dranetia.Phoenix.Common.Resources;
using Xunit;

namespace Dranetia.Phoenix.Common.Tests
{
    public class PhoenixStringsTests
    {
        [Fact]
        public void TextsComeFromTheEmbeddedResourcesAndFormatTheirArguments()
        {
            PhoenixStrings.Culture = CultureInfo.GetCultureInfo("de-DE");

            Assert.Equal("OK", PhoenixStrings.OkButton);
            Assert.Contains("10.0.0.7", string.Format(PhoenixStrings.CameraNameToolTipTextFormat, "10.0.0.7", 1920, 1080, 30));
        }
    }
}
