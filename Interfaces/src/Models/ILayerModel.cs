using System;
using System.Threading.Tasks;

namespace Interfaces.Models
{
    /// <summary>
    /// A layer as the layer list shows it: it can be loaded, unloaded, shown and labelled.
    /// </summary>
    public interface ILayerModel : IDisposable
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
