using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Dranetia.Phoenix.DataTypes.Streaming;

namespace Dranetia.Phoenix.UI.Cell.Converters
{
    /// <summary>
    /// Dynamically determines the Visibility of the PTZ Controls.
    /// </summary>
    public class PtzControlsVisibilityConverter : IMultiValueConverter
    {
        /// <summary>
        /// Determines the visibility for the PTZ controls based on the current state and
        /// supporting containers existence.
        /// </summary>
        /// <param name="values">Array of bound properties values.</param>
        /// <param name="targetType">Target return typevalue.</param>
        /// <param name="parameter">Unused.</param>
        /// <param name="culture">Localization.</param>
        /// <returns>
        /// A <see cref="Visibility" /> value used to convey whether the controls should
        /// be shown.
        /// </returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // any unset values will collapse the PTZ - this can occur
            // if this bound to after the containing video cell is destroyed
            if (values.Any(v => Equals(v, DependencyProperty.UnsetValue)))
            {
                // Collapsed rather than Hidden is used here and below, so the controls take no
                // layout space while unbound or when the outer visibility is off.
                return Visibility.Collapsed;
            }

            // check for possible values that should hide visibility
            if ((Visibility) values[0] != Visibility.Visible)
            {
                return Visibility.Collapsed;
            }

            // determine what the real visibility value should be
            // the stream must be live and its stream error must be acceptable
            bool isLive = (bool) values[1];
            // The error list is a deny-list: any StreamError not named below, including new
            // members, counts as acceptable, and a value that is not a StreamError counts as not
            // acceptable.
            bool isAcceptableState = false;
            if (values[2] is StreamError)
            {
                switch ((StreamError) values[2])
                {
                    case StreamError.Degraded:
                    case StreamError.Blocked:
                    case StreamError.OutofMemory:
                    case StreamError.JPEGStreamOverLimit:
                    case StreamError.DeviceError:
                    case StreamError.NotSupported:
                    case StreamError.NoVideoAvailable:
                    case StreamError.NoPermission:
                    case StreamError.DisabledSource:
                    case StreamError.SourceControllerFailure:
                    case StreamError.RTPError:
                    case StreamError.Unlicensed:
                    case StreamError.IncorruptData:
                    case StreamError.NotProtocolMessage:
                        break;
                    default:
                        isAcceptableState = true;
                        break;
                }
            }

            // Hidden keeps the layout space, so a live stream that fails or a recorded stream
            // hides the controls without shifting the tile's other elements.
            if (isAcceptableState && isLive)
            {
                return Visibility.Visible;
            }

            return Visibility.Hidden;
        }

        /// <summary>
        /// Not currently implemented.
        /// </summary>
        /// <param name="value">Unused.</param>
        /// <param name="targetTypes">Unused.</param>
        /// <param name="parameter">Unused.</param>
        /// <param name="culture">Unused.</param>
        /// <returns>Unused.</returns>
        /// <exception cref="NotImplementedException">Always.</exception>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
