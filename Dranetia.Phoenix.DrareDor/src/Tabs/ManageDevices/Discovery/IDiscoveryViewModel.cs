using Dranetia.Phoenix.DrareDor.Models.Interface;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.Discovery
{
    /// <summary>
    /// Discovery view model that checks its input and builds the request to run.
    /// </summary>
    public interface IDiscoveryViewModel
    {
        /// <summary>
        /// Validates the view model.
        /// </summary>
        /// <returns>Returns true if the object is valid.</returns>
        bool ValidateObject();

        /// <summary>
        /// Validates the object and sets the DeviceDiscoveryRequest to be used.
        /// </summary>
        IInvokeDiscoveryRequest GetInvokeDiscoveryRequest();
    }
}
