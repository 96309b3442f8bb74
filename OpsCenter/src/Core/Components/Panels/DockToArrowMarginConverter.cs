/*
 * Works out the margin for a popup's arrow from which side it is docked to and how far along that
 * side it sits. The binding supplies both values, and the result is one of four settable base
 * margins with the offset added.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Dranetia.Phoenix.UI.Core.Components.Panels
{
    public class DockToArrowMarginConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // values[0] must be a Dock and values[1] a boxed double. Any other type makes the
            // unboxing cast throw.
            var dock = (Dock)values[0];
            var offset = (double)values[1];

            switch (dock)
            {
                case Dock.Left:
                    // Thickness is a struct, so tl is a copy and LeftValue itself stays unchanged.
                    // For an arrow on the left or right edge, the offset moves it down, so
                    // LeftValue (0,4,0,0) with offset 10 gives (0,14,0,0).
                    Thickness tl = LeftValue;
                    tl.Top += offset;
                    return tl;
                case Dock.Right:
                    Thickness tr = RightValue;
                    tr.Top += offset;
                    return tr;
                case Dock.Top:
                    // For an arrow on the top or bottom edge, the offset moves it along the
                    // horizontal axis through Left instead of Top.
                    Thickness tt = TopValue;
                    tt.Left += offset;
                    return tt;
                case Dock.Bottom:
                    Thickness tb = BottomValue;
                    tb.Left += offset;
                    return tb;
                default:
                    // Reached only for a Dock value outside the four named members.
                    throw new NotSupportedException();
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // The conversion is one-way and the margin cannot be turned back into a dock and
            // offset.
            throw new NotSupportedException();
        }

        public Thickness LeftValue { get; set; }
        public Thickness TopValue { get; set; }
        public Thickness RightValue { get; set; }
        public Thickness BottomValue { get; set; }
        public Thickness FillValue { get; set; }
    }
}
