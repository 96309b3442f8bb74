/*
 * Pairs a map feature with the layer it came from, both fixed at construction.
 */
using Esri.ArcGISRuntime.Data;

namespace EsriImpl.Models
{
	public class CalloutFeatureModel
	{
		public CalloutFeatureModel(Feature feature, IEsriLayer esriLayer)
		{
			Feature = feature;
			EsriLayer = esriLayer;
		}

		public Feature Feature { get; }
		public IEsriLayer EsriLayer { get; }
	}
}
