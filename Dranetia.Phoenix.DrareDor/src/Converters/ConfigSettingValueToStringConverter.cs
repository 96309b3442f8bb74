using System.Collections.Generic;
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.DrareDor.Models;

namespace Dranetia.Phoenix.DrareDor.Converters
{
    /// <summary>
    /// Resolves the value of the device setting to the appropriate string date type.
    /// </summary>
    public class ConfigSettingValueToStringConverter : IValueConverter
    {
        /// <summary>
        /// Gets or sets the string to use to represent a null/unknown (not-yet-populate) value;
        /// defaults to the "value not set" label.
        /// </summary>
        public string UnknownString { get; set; } = PhoenixStrings.ConfigValueNotSetLabel;

        /// <inheritdoc />
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return GetDisplayValue(value as Dictionary<string, DeviceSettingValueModel>, this.UnknownString).Item1;
        }

        /// <inheritdoc />
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Resolves the values in the dictionary and returns the single common value for all, if a single common value exists,
        /// MIXED, if there is no common value or not enough values, and UNKNOWN, if there is no value.
        /// </summary>
        /// <param name="valueDict">dictionary of values</param>
        /// <param name="expectedValueCount">Optional expected value count; if specified, and the count of items in the dictionary is LESS, then MIXED will be returned.</param>
        /// <returns></returns>
        public static Tuple<object, ConfigSettingValueType> GetCommonValue(IDictionary<string, DeviceSettingValueModel> valueDict, int? expectedValueCount = null)
        {
            DeviceSettingValueModel commonValueModel = null;
            // A null dictionary counts as zero values.
            int valueCount = valueDict?.Count ?? 0;

            // Example: an expected count of 3 with only 2 entries returns MIXED even when both
            // values agree.
            if (expectedValueCount != null && valueCount < expectedValueCount.Value)
            {
                return new Tuple<object, ConfigSettingValueType>(null, ConfigSettingValueType.MIXED);
            }

            if (valueCount > 0)
            {
                commonValueModel = valueDict.Values.FirstOrDefault();
                // Values are compared with object.Equals, so boxed values of different types, such
                // as 1 and 1L, count as mixed.
                if (!valueDict.Values.All(v => object.Equals(v.Value, commonValueModel.Value)))
                {
                    return new Tuple<object, ConfigSettingValueType>(null, ConfigSettingValueType.MIXED);
                }
            }

            // Reached with a null model when the dictionary is empty, or when all models share an
            // empty value.
            if (commonValueModel == null || commonValueModel.IsEmpty)
            {
                return new Tuple<object, ConfigSettingValueType>(null, ConfigSettingValueType.UNKNOWN);
            }

            return new Tuple<object, ConfigSettingValueType>(commonValueModel.Value, ConfigSettingValueType.ORIGINAL);
        }

        /// <summary>
        /// Resolves the values in the dictionary and returns the display text of the single common value for all, if a single common value exists,
        /// the mixed values label, if there is no common value or not enough values, and the unknown string, if there is no value.
        /// </summary>
        /// <param name="valueDict">dictionary of values</param>
        /// <param name="unknownString">The value to use if there is no value.</param>
        /// <param name="expectedValueCount">Optional expected value count; if specified, and the count of items in the dictionary is LESS, then the mixed values label will be returned.</param>
        /// <returns></returns>
        public static Tuple<CopyableText, ConfigSettingValueType> GetDisplayValue(IDictionary<string, DeviceSettingValueModel> valueDict, string unknownString = null, int? expectedValueCount = null)
        {
            // A null or empty label falls back to the "value not set" label, so the UNKNOWN case
            // never shows blank text.
            if (unknownString.IsNullOrEmpty())
            {
                unknownString = PhoenixStrings.ConfigValueNotSetLabel;
            }

            var commonValue = GetCommonValue(valueDict, expectedValueCount);

            var valueType = commonValue.Item2;
            switch (valueType)
            {
                case ConfigSettingValueType.ORIGINAL:
                    var baseValue = commonValue.Item1;
                    if (baseValue is bool)
                    {
                        // Boolean values show as the Yes or No label instead of "True" or "False".
                        return new Tuple<CopyableText, ConfigSettingValueType>(new CopyableText((bool)baseValue ? PhoenixStrings.YesButtonContent : PhoenixStrings.NoButtonContent, true), valueType);
                    }
                    // Only ORIGINAL text is marked as copyable; the mixed and unknown labels are
                    // not.
                    return new Tuple<CopyableText, ConfigSettingValueType>(new CopyableText(baseValue.ToString(), true), valueType);

                case ConfigSettingValueType.MIXED:
                    return new Tuple<CopyableText, ConfigSettingValueType>(new CopyableText(PhoenixStrings.SettingMixedValuesLabel, false), valueType);

                case ConfigSettingValueType.UNKNOWN:
                    return new Tuple<CopyableText, ConfigSettingValueType>(new CopyableText(unknownString, false), valueType);

                default:
                    throw new NotSupportedException();
            }
        }
    }
}
