/*
 * Map-side layer contract: visibility and tooltip flags for any layer, plus asynchronous feature
 * add, update and remove for a layer typed by geometry.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using VxMap.API.Models;
using VxMap.API.Models.Geometry;

namespace Framework.Models.Interfaces
{
    public interface IThirdPartyLayer
    {
        bool IsVisible { get; set; }

        bool IsLabelVisibilityEnabled { get; set; }

        bool HasToolTipDefinition { get; }
    }

    /// <summary>
    /// T is covariant, so a layer of a Geometry subtype can be used where
    /// IThirdPartyLayer&lt;Geometry&gt; is expected.
    /// </summary>
    public interface IThirdPartyLayer<out T> : IThirdPartyLayer where T : Geometry
    {
        Task AddFeatures(IReadOnlyCollection<Feature> features);

        Task UpdateFeatures(IReadOnlyCollection<Feature> features);

        Task RemoveFeatures(IReadOnlyCollection<Feature> features);
    }
}
