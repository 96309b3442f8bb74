using System.Collections.Generic;
using System.Threading.Tasks;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Cell
{
    /// <summary>
    /// A cell whose camera has relay outputs the user can switch.
    /// </summary>
    public interface IHaveRelays
    {
        Task<IList<ISerRelayOutput>> GetRelays();
    }
}
