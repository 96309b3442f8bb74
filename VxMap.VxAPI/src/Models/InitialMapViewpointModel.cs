/*
 * Holds a map's starting viewpoint: an x/y position, a scale and a spatial reference id. The
 * shorter constructors default the scale to 0 and the WKID to 4326, the WGS 84 longitude/latitude
 * reference.
 */
namespace VxMap.VxAPI.Models
{
	public class InitialMapViewpointModel : Interfaces.Models.IInitialMapViewpointModel
	{
		/// <summary>
		/// Goes through the three-argument constructor, so this shared instance is (0, 0, 0) with
		/// WKID 4326.
		/// </summary>
		private static InitialMapViewpointModel _nullImplementation = new InitialMapViewpointModel(0, 0, 0);
		public InitialMapViewpointModel(double x, double y) : this(x, y, 0, 4326)
		{
		}

		public InitialMapViewpointModel(double x, double y, double scale) : this(x, y, scale, 4326)
		{
		}

		public InitialMapViewpointModel(double x, double y, double scale, int wkid)
		{
			this.X = x;
			this.Y = y;
			this.Scale = scale;
			this.WKID = wkid;
		}

		public double X { get; set; }

		public double Y { get; set; }

		public double Scale { get; set; }

		public int WKID { get; set; }
		public static InitialMapViewpointModel NullImplementation => _nullImplementation;
	}
}
