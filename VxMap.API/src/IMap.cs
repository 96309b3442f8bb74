/*
 * Defines a map that hands out per-layer feature mutators and a data-source repository.
 */
using VxMap.API.Layers;
using VxMap.API.Models;
using VxMap.API.Models.Geometry;
using VxMap.API.Services;

namespace VxMap.API
{
	public interface IMap
	{
    	ILayerMutator GetMutatorForLayer<T>(LayerMetadata<T> metaData) where T : Geometry;

        IVxRepository VxRepository { get; }
	}
}
