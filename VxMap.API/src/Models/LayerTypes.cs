/*
 * Separates base layers from feature layers; LayerMetadata defaults to Feature.
 */
namespace VxMap.API.Models
{
	public enum LayerTypes
	{
		Base,
		Feature
	}
}
