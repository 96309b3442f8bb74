/*
 * Map view contract for keyboard focus and for listing the data source ids it shows.
 */
using System.Threading.Tasks;
using System.Collections.Generic;

namespace EsriImpl.Controls
{
    public interface IMapView
    {
        bool HasKeyboardFocus { get; }

        Task TryKeyboardFocus();
        Task<List<string>> GetShownDatasourceIds();
    }
}
