using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Converters;

namespace Dranetia.Phoenix.UI.Cell.Converters
{
    /// <summary>
    /// Used to format the time based on the information about the video cell VS.UI.103
    /// </summary>
    public class CameraDateTimeConverter: IMultiValueConverter
    {
        /// <summary>
        /// Converts current value
        /// </summary>
        private UtcToLocalTimeConverter _converter;

        /// <summary>
        /// Converter
        /// </summary>
        public UtcToLocalTimeConverter Converter
        {
            get
            {
                if (_converter == null)
                {
                    _converter = new UtcToLocalTimeConverter();
                }
                return _converter;
            }
        }

        /// <summary>
        /// Convert values to Text from supplied information VS.UI.103
        /// </summary>
        /// <param name="values">Values would be the CurrentCellViewModel, CurrentTime, ApplayBack Time</param>
        /// <param name="targetType">Target Type for data conversion</param>
        /// <param name="parameter">Additional Information</param>
        /// <param name="culture">Culture information</param>
        /// <returns>string based on if PlayBack has been triggered, or live.</returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A binding with the wrong number of values shows the current local time rather than
            // nothing.
            if (values.Length != 3)
            {
                return Converter.Convert(DateTime.SpecifyKind(DateTime.UtcNow, DateTimeKind.Utc).ToLocalTime(), targetType, parameter, culture);
            }

            VideoCellViewModelBase currentCellViewModel = values[0] as VideoCellViewModelBase;

            // Unset values stay null, so the result falls through to the current time below rather
            // than throwing on the cast.
            DateTime? currentTime = null;
            if (values[1] != DependencyProperty.UnsetValue)
            {
                currentTime = (DateTime)values[1];
            }
   
            DateTime? applayBackTime = null;
            if (values[2] != DependencyProperty.UnsetValue)
            {
                applayBackTime = (DateTime)values[2];
            }

            if (currentCellViewModel != null && currentTime != null && applayBackTime != null)
            {
                // Once sync playback has been triggered the shared playback time is shown;
                // otherwise the cell's own current time is shown.
                DateTime resultTime = currentCellViewModel.CellPlaybackHelper.HasSyncPlaybackTriggered() ? applayBackTime.Value : currentTime.Value;
                return Converter.Convert(resultTime, targetType, parameter, culture);
            }

            return Converter.Convert(DateTime.SpecifyKind(DateTime.UtcNow, DateTimeKind.Utc).ToLocalTime(), targetType, parameter, culture);
        }

        /// <summary>
        /// Not used.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetTypes">Target Types</param>
        /// <param name="parameter">Optional parameter.</param>
        /// <param name="culture">Current culture.</param>
        /// <returns>Not used.</returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
