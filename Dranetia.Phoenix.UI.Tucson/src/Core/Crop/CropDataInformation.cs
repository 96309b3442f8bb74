/*
 * Plain data holder pairing a video resolution rectangle, a crop rectangle and a current zoom
 * percentage.
 */
using System.Windows;

namespace Dranetia.Phoenix.UI.Tucson.Core.Crop
{
	public class CropDataInformation
	{
		public Rect VideoResolution { get; set; }
		public Rect CropBounds { get; set; }
		public double CurrentZoomPercentage { get; set; }
	}
}
