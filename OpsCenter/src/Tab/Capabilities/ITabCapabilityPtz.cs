/*
 * Declares the commands that activate Ptz and digital Ptz for a tab.
 */
namespace Dranetia.Phoenix.UI.Tab.Capabilities
{
    public interface ITabCapabilityPtz : ITabCapability
    {
        void ExecuteActivateDigitalPtzCommand();
        void ExecuteActivatePtzCommand();
    }
}
