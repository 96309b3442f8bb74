using System;
using System.Globalization;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;

namespace Dranetia.Phoenix.UI.Tab.TabMode
{
    /// <summary>
    /// This converter will convert the ReplacementMethodType in
    /// the EnumView control to its display caption for the sequence mode.
    /// Any other value converts to null.
    /// </summary>
    public class ReplacementMethodToCaptionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The type check also rejects null and unrelated types, so such bindings yield null
            // instead of throwing.
            if (value is ReplacementMethodType)
            {
                ReplacementMethodType replacementMethod = (ReplacementMethodType)value;

                switch (replacementMethod)
                {
                    case ReplacementMethodType.ONE_AT_A_TIME:
                        return PhoenixStrings.SequenceReplacementModeOneAtATimeLabel;
                    case ReplacementMethodType.FULL_GRID_AT_ONCE:
                        return PhoenixStrings.SequenceReplacementModeFullGridLabel;
                    default:
                        break;
                }
            }
            // Unknown enum members also land here and show no caption until a case is added for
            // them.
            return null;
        }      

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way only; a two-way binding on this converter throws.
            throw new NotSupportedException();
        }
    }
}
