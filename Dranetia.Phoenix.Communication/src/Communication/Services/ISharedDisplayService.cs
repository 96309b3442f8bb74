/*
 * Contract for querying and controlling shared display mode: whether it is configured, starting
 * it, checking whether it runs, and stopping it.
 */
using System.ServiceModel;

namespace Communication.Services
{
    [ServiceContract]
    public interface ISharedDisplayService
    {
        [OperationContract]
        bool IsConfiguredForSharedDisplay();

        [OperationContract]
        bool StartSharedDisplayMode();

        [OperationContract]
        bool IsSharedDisplayModeRunning();

        [OperationContract]
        bool StopSharedDisplayMode();
    }
}
