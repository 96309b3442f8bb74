using System.Linq;

namespace Dranetia.Phoenix.Common.Extensions
{
    /// <summary>Reads the values and parameters that WPF hands to converters and commands.</summary>
    public static class ConverterExtensions
    {
        /// <summary>The value at the index when it is a T, else the default.</summary>
        public static T ExtractValue<T>(this object[] values, int index, T defaultValue = default(T))
        {
            return values != null && index >= 0 && index < values.Length && values[index] is T value ? value : defaultValue;
        }

        /// <summary>The parameter itself when it is a T, or the first T of a parameter array.</summary>
        public static T GetFirstOrDefault<T>(this object parameter)
        {
            if (parameter is T value)
            {
                return value;
            }
            return parameter is object[] values ? values.OfType<T>().FirstOrDefault() : default(T);
        }

        public static T GetFirstOrDefault<T>(this object[] values) => values == null ? default(T) : values.OfType<T>().FirstOrDefault();

        /// <summary>The first T of the parameter, or with <paramref name="second"/> the second one (a password and its repetition).</summary>
        public static T GetFirstOrDefault<T>(this object parameter, bool second)
        {
            if (!second)
            {
                return parameter.GetFirstOrDefault<T>();
            }
            return parameter is object[] values ? values.OfType<T>().Skip(1).FirstOrDefault() : default(T);
        }

        /// <summary>The first T1 and the first T2 of a parameter array.</summary>
        public static System.Tuple<T1, T2> ToTuple<T1, T2>(this object[] values) =>
            System.Tuple.Create(values.GetFirstOrDefault<T1>(), values.GetFirstOrDefault<T2>());
    }
}
