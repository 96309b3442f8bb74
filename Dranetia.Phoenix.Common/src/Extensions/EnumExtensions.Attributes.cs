using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.Serialization;

namespace Dranetia.Phoenix.Common.Extensions
{
    /// <summary>The attributes on enum values: the wire name ([EnumMember]) and the [Description].</summary>
    public static partial class EnumExtensions
    {
        /// <summary>The attribute of type T on the value's field, or null.</summary>
        public static T GetAttribute<T>(this Enum value) where T : Attribute
        {
            return value?.GetType().GetField(value.ToString())?.GetCustomAttribute<T>();
        }

        /// <summary>The value's [EnumMember] name; its plain name when it has none.</summary>
        public static string GetEnumMemberValue(this Enum value)
        {
            return value?.GetAttribute<EnumMemberAttribute>()?.Value ?? value?.ToString();
        }

        /// <summary>The value's [Description]; its plain name when it has none.</summary>
        public static string GetDescription(this Enum value)
        {
            return value?.GetAttribute<DescriptionAttribute>()?.Description ?? value?.ToString();
        }
    }
}
