/*
 * Maps an available width to one of three fixed sizes, chosen by a string parameter, so a
 * notification panel can shrink its buttons, panel height and font as it narrows. The width falls
 * into one of four bands (below 200, below 300, below 600, or 600 and up), and each band has its
 * own button width, panel height and font size.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Dranetia.Phoenix.UI.Cell.Notification
{
    public class ActualWidthToDoubleConverter : IValueConverter
    {
        public const string BUTTON_WIDTH_KEY = "ButtonWidth";
        public const string PANEL_HEIGHT_KEY = "PanelHeight";
        public const string FONT_SIZE_KEY = "FontSize";

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed double; any other type fails this unboxing with an
            // InvalidCastException.
            var width = (double) value;

            // Bands are tested from narrowest upward, so a width of 250 skips this band and, with
            // PanelHeight, yields 27.0.
            if (width < 200.0)
            {
                switch (parameter.ToString())
                {
                    case BUTTON_WIDTH_KEY:
                        // Returned as boxed double, matching the converter's name and the double
                        // targets.
                        return 20.0;
                    case PANEL_HEIGHT_KEY:
                        return 24.0;
                    case FONT_SIZE_KEY:
                        return 9.0;
                }
            }
            else if (width < 300.0)
            {
                switch (parameter.ToString())
                {
                    case BUTTON_WIDTH_KEY:
                        return 20.0;
                    case PANEL_HEIGHT_KEY:
                        return 27.0;
                    case FONT_SIZE_KEY:
                        return 10.0;
                }
            }
            else if (width < 600.0)
            {
                switch (parameter.ToString())
                {
                    case BUTTON_WIDTH_KEY:
                        return 40.0;
                    case PANEL_HEIGHT_KEY:
                        return 30.0;
                    case FONT_SIZE_KEY:
                        return 11.0;
                }
            }
            else
            {
                switch (parameter.ToString())
                {
                    case BUTTON_WIDTH_KEY:
                        return 60.0;
                    case PANEL_HEIGHT_KEY:
                        return 33.0;
                    case FONT_SIZE_KEY:
                        return 12.0;
                }
            }

            // Reached only when the parameter matches none of the three keys, whichever band was
            // chosen.
            throw new ArgumentException("invalid parameter value.");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
