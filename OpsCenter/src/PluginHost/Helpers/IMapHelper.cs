/*
 * Centers a camera on the map, chosen from the given event.
 */
using System.Threading.Tasks;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.PluginHost.Helpers
{
    public interface IMapHelper
    {
        Task CenterCameraOnMap(ISerEvent evnt);
    }
}
