/*
 * PTZ component that focuses in or out and stops focusing.
 */
using System.Threading.Tasks;

namespace Dranetia.Phoenix.UI.Cell.Ptz.Components
{
    public interface IFocusComponent : IPtzComponent
    {
        Task FocusIn();
        Task FocusOut();
        Task Stop();
    }
}
