using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using NodaTime;
using Dranetia.Phoenix.Interfaces.Overlays;

namespace Dranetia.Phoenix.UI.Tucson.Controls
{
	/// <summary>
	/// Displays an overlay on a snapshot that may include the snapshot's time and custom text.
	/// </summary>
	public partial class SnapshotOverlay : UserControl
	{
		private const string DEFAULT_BACKGROUND_COLOR_KEY = "ColorD0";
		private const string DEFAULT_FONT_SIZE_KEY = "BaseFontSize";
		private const string DEFAULT_TEXT_COLOR_KEY = "ColorABrush";
		private const string DEFAULT_TIME_COLOR_KEY = "ColorStatusABrush";

		

		// Scale factor needed so the final margin is a reasonable percentage of the width of the overlay.
		// PercentageMarginScaleFactor is a magic number found through in-app trial and error.
		// It is the least-square linear fit between TextSizePercentage and margin.
		private const double PERCENTAGE_MARGIN_SCALE_FACTOR = 0.011;


		/// <summary>
		/// Gets the text to display in the overlay.
		/// </summary>
		public string Text { get; }

		/// <summary>
		/// Gets the time to display in the overlay.
		/// </summary>
		public Instant Time { get; }


		/// <summary>
		/// Constructs a SnapshotOverlay.
		/// </summary>
		/// <param name="text">The text to display in the overlay.</param>
		/// <param name="time">The time to display in the overlay.</param>
		/// <param name="rect">The rectangle containing the original snapshot.</param>
		/// <param name="snapshotPreferences">The snapshot overlay preferences to build this overlay.</param>
		public SnapshotOverlay(string text, Instant time, Rect rect, ISnapshotPreferences snapshotPreferences)
		{
			// A default Instant is rejected as a time that was never set.
			if (time == default(Instant))
			{
				throw new ArgumentOutOfRangeException(nameof(time));
			}
			if (snapshotPreferences == null)
			{
				throw new ArgumentNullException(nameof(snapshotPreferences));
			}
			// A default Rect has zero size, and the font size and margin below are derived from
			// the height.
			if (rect == default(Rect))
			{
				throw new ArgumentOutOfRangeException(nameof(rect));
			}

			Text = text ?? throw new ArgumentNullException(nameof(text));
			Time = time;
			// Set before InitializeComponent so the Text and Time bindings in the XAML resolve
			// against this control.
			DataContext = this;

			// The named grid and text blocks exist only after InitializeComponent, so no styling
			// may come before it.
			InitializeComponent();

			var overlayPosition = snapshotPreferences.OverlayPosition;
			bool alignBottom = overlayPosition == SnapshotOverlayPosition.BottomLeft ||
				overlayPosition == SnapshotOverlayPosition.BottomRight ||
				overlayPosition == SnapshotOverlayPosition.BottomCenter;
			bool alignRight = overlayPosition == SnapshotOverlayPosition.BottomRight ||
								overlayPosition == SnapshotOverlayPosition.TopRight;
			bool alignCenter = overlayPosition == SnapshotOverlayPosition.BottomCenter ||
								overlayPosition == SnapshotOverlayPosition.TopCenter;

			txt_grid.VerticalAlignment = alignBottom ? VerticalAlignment.Bottom : VerticalAlignment.Top;
			txt_grid.HorizontalAlignment = alignRight ? HorizontalAlignment.Right :
				(alignCenter ? HorizontalAlignment.Center : HorizontalAlignment.Left);

			// Opacity preference is a percentage; 75 gives 0.75.
			var solidBack = new SolidColorBrush((Color)FindResource(DEFAULT_BACKGROUND_COLOR_KEY)) { Opacity = snapshotPreferences.TextBackgroundOpacity / 100.0 };
			txt_grid.Background = solidBack;

			bool isThemeSize = (snapshotPreferences.TextSizeType == OverlayTextSizeOptions.ImageSizePercentage);
			// Example: a 1080 px high snapshot at 5 percent gives a 54 px font.
			double fontSize = isThemeSize ?
				rect.Height * (double)snapshotPreferences.TextSizePercentage / 100.0 :
				(double)FindResource(DEFAULT_FONT_SIZE_KEY);
			txt_text.FontSize = fontSize;
			txt_time.FontSize = fontSize;

			// Example: 1080 px height gives Math.Ceiling(11.88) = 12 px, matching the fixed 12 px
			// theme margin.
			double textMargin = isThemeSize ? Math.Ceiling(rect.Height * PERCENTAGE_MARGIN_SCALE_FACTOR) : 12.0;
			txt_text.Margin = new Thickness(textMargin);
			// The time block omits its left margin because the text block's right margin already
			// separates the two.
			txt_time.Margin = new Thickness(0, textMargin, textMargin, textMargin);

			bool isThemeColor = (snapshotPreferences.TextColorType == OverlayColorOptions.Theme);
			Brush textForeground = (isThemeColor ?
				(Brush)FindResource(DEFAULT_TEXT_COLOR_KEY) : Brushes.White);
			txt_text.Foreground = textForeground;

			Brush timeForeground = (isThemeColor ?
				(Brush)FindResource(DEFAULT_TIME_COLOR_KEY) : Brushes.White);
			txt_time.Foreground = timeForeground;

			// Sized to the snapshot so the alignments place the caption at the chosen corner or
			// edge of the image.
			Width = rect.Width;
			Height = rect.Height;
		}
	}
}
