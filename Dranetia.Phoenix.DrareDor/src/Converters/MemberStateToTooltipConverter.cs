using System;
using System.Globalization;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.DrareDor.Converters
{
	/// <summary>
	/// Converts memeber's status into a tooltip text.
	/// </summary>
	internal class MemberStateToTooltipConverter : IValueConverter 
	{
        #region Methods
        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>A converted value.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Mirrors the image converter's cases, but Undefined and unrecognised values get the
			// unknown text rather than a warning.
			string ret;

			if ( value is MemberState ) 
			{
				switch ((MemberState)value)
				{
					case MemberState.Attached:
						ret = PhoenixStrings.MemberSystemStateOnlineTooltip;
						break;
					case MemberState.Pending :  
						ret = PhoenixStrings.MemberSystemStatePendingTooltip; 
						break;
					case MemberState.Removing:  
						ret = PhoenixStrings.MemberSystemStateRemovingTooltip;  
						break;
					case MemberState.UnauthorizedAndDetached:
						ret = PhoenixStrings.MemberSystemStateUnauthorizedTooltip;
						break;
					case MemberState.Unknown:  
						ret = PhoenixStrings.MemberSystemStateUnavailableTooltip;  
						break;
					default:
						ret = PhoenixStrings.MemberSystemStateUnknownTooltip;
						break;
				}
			}
			else
			{
				// Null or non-MemberState input shows the same text as an unrecognised state.
				ret = PhoenixStrings.MemberSystemStateUnknownTooltip;
			}

			return ret;
		}

        /// <summary>
        /// ConvertBack
        /// </summary>
        /// <param name="value">unused</param>
        /// <param name="targetType">unused</param>
        /// <param name="parameter">unused</param>
        /// <param name="culture">unused</param>
        /// <returns>an exception since this is not supported</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
        #endregion Methods
	}
}
