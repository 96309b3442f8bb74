/*
 * Contract for a discoverable layer the user can load, unload, show or hide, with name and
 * base-layer flags.
 */
using System.Threading.Tasks;

namespace Framework.Models.Interfaces
{
    public interface IThirdPartyLayerModel
    {
        string Name { get; }

        bool IsLoaded { get; }

        bool IsVisible { get; set; }

        bool IsLabelVisibilityEnabled { get; set; }

        bool IsBaseLayer { get; }

        Task Load(); 

        Task Unload();
    }
}
