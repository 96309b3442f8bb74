/*
 * Exposes a read-only Id and Name for a map device.
 */
namespace Dranetia.Phoenix.DrareDor.Models.Interface {
    public interface IOtherMapDevice {
        string Id { get; }

        string Name { get; }
    }
}
