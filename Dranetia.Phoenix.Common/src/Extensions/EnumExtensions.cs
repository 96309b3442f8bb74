using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Dranetia.Phoenix.Common.Resources;

namespace Dranetia.Phoenix.Common.Extensions
{
    /// <summary>The display texts of enum values, from PhoenixStrings under the key "EnumType_Value".</summary>
    public static partial class EnumExtensions
    {
        public static string GetResourceManagerKey(this Enum value) => value.GetType().Name + "_" + value;

        /// <summary>The localized text of the value; else its [Description]; null when it has neither.</summary>
        public static string GetLocalizedDescription(this Enum value)
        {
            if (value == null)
            {
                return null;
            }
            string text = PhoenixStrings.ResourceManager.GetString(value.GetResourceManagerKey(), PhoenixStrings.Culture);
            if (text != null)
            {
                return text;
            }
            FieldInfo field = value.GetType().GetField(value.ToString());
            return field?.GetCustomAttribute<DescriptionAttribute>()?.Description;
        }

        /// <summary>Value and text of every value of the enum type (or of the given ones), for a combo box; a value
        /// with several names (an alias) is listed once.</summary>
        public static IList GetLocalizedDescriptionList(this Type enumType, IEnumerable<Enum> values = null)
        {
            IEnumerable<Enum> chosen = values ?? Enum.GetValues(enumType).Cast<Enum>().Distinct();
            return chosen.Select(v => new KeyValuePair<Enum, string>(v, v.GetLocalizedDescription() ?? v.ToString())).ToList();
        }
    }
}
