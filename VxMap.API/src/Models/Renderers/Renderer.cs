/*
 * Defines the renderer base: an optional rotation field and whether its angles are arithmetic or
 * geographic.
 */
using VxMap.API.Models.Symbols;
using VxMap.API.Util;

namespace VxMap.API.Models.Renderers
{
	public enum RotationType
	{
		Arithmetic,//cartesian system
		Geographic,// Compass
	}

	public abstract class Renderer : MarshalByRefNoCleanup
	{
		public Maybe<Field> RotationField { get; set; }
		public RotationType RotationType { get; set; }
	}
}
