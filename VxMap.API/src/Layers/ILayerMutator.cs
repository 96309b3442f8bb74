/*
 * Declares batch add, update and remove of feature collections, one mutator per layer as IMap
 * hands it out.
 */
using System.Collections.Generic;
using VxMap.API.Models;

namespace VxMap.API.Layers
{
	public interface ILayerMutator
	{
		void AddFeatures(IReadOnlyCollection<Feature> features);
		void UpdateFeatures(IReadOnlyCollection<Feature> features);
		void RemoveFeatures(IReadOnlyCollection<Feature> features);
	}
}
