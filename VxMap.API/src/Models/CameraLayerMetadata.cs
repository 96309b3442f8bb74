/*
 * Extends point-layer metadata with a camera-number field, set through a builder whose constructor
 * seeds the shared AbstractBuilder with a fresh, privately constructed CameraLayerMetadata.
 */
using VxMap.API.Models.Geometry;

namespace VxMap.API.Models
{
	public class CameraLayerMetadata : LayerMetadata<MapPoint>
	{
		private CameraLayerMetadata(){}

		public Field CameraNumberField { get; private set; }

		public new class Builder : AbstractBuilder<CameraLayerMetadata>
		{
			public Builder():base(new CameraLayerMetadata())
			{
			}

			public Builder MarkCameraNumberField(Field cameraNumberField)
			{
				LayerMetadata.CameraNumberField = cameraNumberField;
				return this;
			}
		}
	}

	public static class BuilderExtensions
	{
		/// <summary>
		/// Base builder methods return the AbstractBuilder type, so this extension lets a chain
		/// continue into MarkCameraNumberField; the builder must be a CameraLayerMetadata.Builder,
		/// or the cast gives null.
		/// </summary>
		public static LayerMetadata<MapPoint>.AbstractBuilder<CameraLayerMetadata> MarkCameraNumberField(
			this LayerMetadata<MapPoint>.AbstractBuilder<CameraLayerMetadata> builder, Field cameraNumberField)
		{
			(builder as CameraLayerMetadata.Builder).MarkCameraNumberField(cameraNumberField);
			return builder;
		}
	}
}
