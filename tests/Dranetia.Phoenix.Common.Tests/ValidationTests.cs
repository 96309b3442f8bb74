using Dranetia.Phoenix.Common.Validation;
using Dranetia.Phoenix.Common.ViewModel;
using Xunit;

namespace Dranetia.Phoenix.Common.Tests
{
    public class ValidationTests
    {
        private sealed class NtpSettings : SeObservableObject
        {
            public bool UseComputerDefault { get; set; }

            [RequiredIf(nameof(UseComputerDefault), false)]
            [ServerAddressFormat]
            public string NtpServer { get; set; }

            [PortValidation]
            public int Port { get; set; } = 123;
        }

        [Fact]
        public void ValidateObjectReportsOnlyTheRulesThatApply()
        {
            var settings = new NtpSettings { UseComputerDefault = true, NtpServer = null };
            Assert.False(settings.ValidateObject());
            Assert.Single(settings.GetErrors(nameof(NtpSettings.NtpServer)));

            settings.NtpServer = "ntp.example.com";
            settings.Port = 0;
            Assert.False(settings.ValidateObject());
            Assert.Empty(settings.GetErrors(nameof(NtpSettings.NtpServer)));
            Assert.Single(settings.GetErrors(nameof(NtpSettings.Port)));

            settings.Port = 123;
            settings.NtpServer = "999.1.1.1";
            Assert.False(settings.ValidateObject());

            settings.NtpServer = "10.0.0.1";
            Assert.True(settings.ValidateObject());
        }
    }
}
