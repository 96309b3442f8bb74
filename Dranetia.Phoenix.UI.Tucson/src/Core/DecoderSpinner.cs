/*
 * Prepares the frames of a loading spinner as raw pixel buffers sized for the monitor's DPI. It
 * reads the spinner width, height and frame images from application resources, throwing if any is
 * missing, then scales the size by the DPI ratio at the monitor's center. Each frame is decoded
 * again at the scaled size, converted to premultiplied BGRA and rasterized. The pixel bytes are
 * stored in FrameData at the same index as the resource frame.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Dranetia.Phoenix.Common.PerMonitorDpi;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.UI.Tucson.Core.Configuration;

namespace Dranetia.Phoenix.UI.Tucson.Core
{
	public class DecoderSpinner : IDecoderSpinner
	{
		public byte[][] FrameData { get; }

		public int ScaledSpinnerWidth { get; }

		public int ScaledSpinnerHeight { get; }

		public DecoderSpinner(Monitor mon, IDispatcher dispatcher)
		{
			// The `as double?` casts yield null when a resource is not a double, which the checks
			// below turn into exceptions.
			var spinnerWidth = Application.Current.FindResource("SpinnerWidth") as double?;
			var spinnerHeight = Application.Current.FindResource("SpinnerHeight") as double?;
			var frames = Application.Current.FindResource("LoadingSpinnerFrames") as BitmapImage[];

			if (!spinnerWidth.HasValue)
			{
				throw new InvalidOperationException("SpinnerWidth resource not found.");
			}
			if (!spinnerHeight.HasValue)
			{
				throw new InvalidOperationException("SpinnerHeight resource not found.");
			}
			if (frames == null)
			{
				throw new InvalidOperationException("LoadingSpinnerFrames resource not found.");
			}

			// HACK: all of the spinner code needs to be based on video canvas bounds rather than monitor approx.
			var centerOfMonitor = mon.TopLeft + (new Vector(mon.Width, mon.Height) / 2.0);

			double dpiScaler = 0;
			// Must get DPI from UI thread because asking for it from the 
			// Tucson thread can return a falsely small value.
			dispatcher.Dispatch(() => dpiScaler = MonitorDpi.GetScaleRatioForPoint(centerOfMonitor));

			// The cast truncates: a 50-pixel height at scale 1.25 gives 62.5, stored as 62.
			ScaledSpinnerWidth = (int)(spinnerWidth * dpiScaler);
			ScaledSpinnerHeight = (int)(spinnerHeight * dpiScaler);
			FrameData = new byte[frames.Length][];
			for (int i = 0; i < frames.Length; ++i)
			{
				var frame = new BitmapImage();
				frame.BeginInit();
				frame.UriSource = frames[i].UriSource;
				// Decoding straight to the scaled size gives the rasterized buffer the dimensions
				// held in ScaledSpinnerWidth and ScaledSpinnerHeight.
				frame.DecodePixelWidth = ScaledSpinnerWidth;
				frame.DecodePixelHeight = ScaledSpinnerHeight;
				frame.EndInit();

				var convertedBitmap = new FormatConvertedBitmap();
				convertedBitmap.BeginInit();
				convertedBitmap.Source = frame;
				convertedBitmap.DestinationFormat = PixelFormats.Pbgra32;
				convertedBitmap.EndInit();

				var imageData = Rasterizer.RleRawRasterizer.Rasterize(convertedBitmap);
				FrameData[i] = imageData.Pixels;
			}
		}
	}
}
