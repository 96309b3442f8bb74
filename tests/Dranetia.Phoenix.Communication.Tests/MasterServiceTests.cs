using System.Reflection;
using System.ServiceModel;
using Xunit;

namespace Dranetia.Phoenix.Communication.Tests
{
    public class MasterServiceTests
    {
        private static CommunicationState? HostState(MasterService service, string field)
        {
            var host = (ServiceHost)typeof(MasterService).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(service);
            return host?.State;
        }

        [Fact]
        public void StartOpensBothPipeServicesAndARestartOrStopClosesThem()
        {
            var service = new MasterService();

            service.Start();
            Assert.Equal(CommunicationState.Opened, HostState(service, "_serviceHost"));
            Assert.Equal(CommunicationState.Opened, HostState(service, "_sharedDisplayServiceHost"));

            // Asked to start while running, the service stops and starts again on the same pipes.
            service.Start();
            Assert.Equal(CommunicationState.Opened, HostState(service, "_serviceHost"));
            Assert.Equal(CommunicationState.Opened, HostState(service, "_sharedDisplayServiceHost"));

            service.Stop();
            Assert.Null(HostState(service, "_serviceHost"));
            Assert.Null(HostState(service, "_sharedDisplayServiceHost"));
        }
    }
}
