/*
 * PTZ component that opens or closes the iris and stops it.
 */
using System.Threading.Tasks;

namespace Dranetia.Phoenix.UI.Cell.Ptz.Components
{
    public interface IIrisComponent : IPtzComponent
    {
        Task Open();
        Task Close();
        Task Stop();
    }
}
