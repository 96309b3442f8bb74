using System;
using System.Windows.Markup;

namespace Dranetia.Phoenix.Common.Converters
{
    /// <summary>
    /// Base of the product's value converters: a converter can be written inline in XAML
    /// (<c>Converter={local:MyConverter}</c>) without a resource.
    /// </summary>
    public abstract class ConverterBase : MarkupExtension
    {
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        /// <summary>True when there are at least <paramref name="count"/> values and none of those is unset.</summary>
        protected static bool Validate(object[] values, int count)
        {
            if (values == null || values.Length < count)
            {
                return false;
            }

            for (var i = 0; i < count; i++)
            {
                if (values[i] == System.Windows.DependencyProperty.UnsetValue)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>The value when it is a <typeparamref name="T"/>, else <paramref name="defaultValue"/>.</summary>
        protected static T GetValueOrDefault<T>(object value, T defaultValue)
        {
            return value is T typed ? typed : defaultValue;
        }

        /// <summary>The value as a member of the enum <typeparamref name="T"/>, read from its name when it is not one already.</summary>
        protected static T ParseEnum<T>(object value) where T : struct
        {
            return value is T typed ? typed : (T)Enum.Parse(typeof(T), Convert.ToString(value), true);
        }
    }
}
