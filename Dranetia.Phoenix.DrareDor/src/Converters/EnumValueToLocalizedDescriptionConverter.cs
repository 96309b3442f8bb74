/*
 * Converts an enum value into a localized string for WPF bindings. It builds a resource key from
 * the enum's last namespace segment, its type name and its value name, then looks that key up in
 * DrareDorStrings for the binding's culture. Null or non-enum input yields null, and converting
 * back throws.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using Dranetia.Phoenix.DrareDor.Resources;

namespace Dranetia.Phoenix.DrareDor.Converters
{
    public class EnumValueToLocalizedDescriptionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            if (value == null)
            {
                return null;
            }

            if (!(value is Enum))
            {
                return null;
            }

            string enumValue = value.ToString();
            var enumType = value.GetType();
            // Example: value Done of an enum Status in namespace A.Models gives the key
            // ModelsStatusDoneText.
            var key = enumType.Namespace.Split('.').Last() + enumType.Name + enumValue + "Text";
            var resource = DrareDorStrings.ResourceManager.GetString(key, cultureInfo);

            // If no resource is found, the caller gets the key itself by default, or null when
            // MissingValueReturnKey is false.
            return resource ?? (this.MissingValueReturnKey ? key : null);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            throw new NotSupportedException();
        }

        public bool MissingValueReturnKey { get; set; } = true;
    }
}
