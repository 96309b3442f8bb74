/*
 * Helpers on Region that compare areas and convert a region to WPF's integer rectangle.
 */
using System.Windows;
using Dranetia.Phoenix.UI.Tucson.Transport;

namespace Dranetia.Phoenix.UI.Tucson.Extensions
{
  public static class RegionExtensions
  {
    /// <summary>
    /// Compares width times height and gives false when either region is null. Equal areas also
    /// give false, for example 4x5 against 2x10.
    /// </summary>
    public static bool IsLargerThan(this Region region, Region otherRegion)
    {
      if (region == null || otherRegion == null)
      {
        return false;
      }

      var area1 = region.Width * region.Height;
      var area2 = otherRegion.Width * otherRegion.Height;

      return area1 > area2;
    }

		public static Int32Rect ConvertToInt32Rect(this Region region)
		{
			// The casts drop the fraction, so 10.7 becomes 10. Width and height are cut on their
			// own and are not derived from the far edges.
			var left = (int)region.X;
			var top = (int)region.Y;
			var normWidth = (int)region.Width;
			var normHeight = (int)region.Height;
			return new Int32Rect(left, top, normWidth, normHeight);
		}
	}
}
