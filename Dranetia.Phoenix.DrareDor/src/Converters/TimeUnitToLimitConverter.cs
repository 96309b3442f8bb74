using System;
using System.Globalization;
using System.Windows.Data;

namespace Dranetia.Phoenix.DrareDor.Converters
{
    /// <summary>
    /// Gives a duration field its lower limit, upper limit or maximum text length for the time unit it
    /// is entered in (the DNN analytics editor's TimeUnitToMinValue/MaxValue/MaxLength converters).
    /// Every unit takes 1 to 120, the range the editor allows while the field is being typed in.
    /// </summary>
    public sealed class TimeUnitToLimitConverter : IValueConverter
    {
        public const decimal MinDuration = 1M;
        public const decimal MaxDuration = 120M;

        /// <summary>Which limit this instance gives: Min, Max or MaxLength.</summary>
        public string Limit { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            decimal limit;
            switch (Limit)
            {
                case "Min":
                    limit = MinDuration;
                    break;
                case "MaxLength":
                    limit = MaxDuration.ToString(CultureInfo.InvariantCulture).Length;
                    break;
                default:
                    limit = MaxDuration;
                    break;
            }

            return targetType == typeof(int) ? (object)(int)limit : limit;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
