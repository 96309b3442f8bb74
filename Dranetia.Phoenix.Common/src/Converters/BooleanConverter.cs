using System.Collections.Generic;

namespace Dranetia.Phoenix.Common.Converters {
    
    
    /// <summary>
    /// A base that creates convenient implementations of <see cref="T:System.Windows.Data.IValueConverter" />.
    /// </summary>
    /// <typeparam name = "T">
    /// The type of values being targeted by this converter.
    /// </typeparam>
    public abstract class BooleanConverter<T> : System.Windows.Data.IValueConverter {
        
        /// <summary>
        /// Initializes a new instance of <see cref="T:BooleanConverter`1" />.
        /// </summary>
        public BooleanConverter()
        {
        }
        
        /// <summary>
        /// Initializes a new instance of <see cref="T:BooleanConverter`1" />.
        /// </summary>
        /// <param name = "trueValue">
        /// The value to use when the input is true.
        /// </param>
        /// <param name = "falseValue">
        /// The value to use when the input is false.
        /// </param>
        public BooleanConverter(T trueValue, T falseValue)
        {
            True = trueValue;
            False = falseValue;
        }
        
        /// <summary>
        /// Gets or sets the value to supply in the target type when the input is true.
        /// </summary>
        public T True
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets the value to supply in the target type when the input is false.
        /// </summary>
        public T False
        {
            get;
            set;
        }
        
        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name = "value">
        /// The value produced by the binding source.
        /// </param>
        /// <param name = "targetType">
        /// The type of the binding target property.
        /// </param>
        /// <param name = "parameter">
        /// The converter parameter to use.
        /// </param>
        /// <param name = "culture">
        /// The culture to use in the converter.
        /// </param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public virtual object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Anything that is not a boxed true, including null, maps to False.
            return value is bool && (bool)value ? True : False;
        }
        
        /// <summary>
        /// Converts a value. 
        /// </summary>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        /// <param name = "value">
        /// The value that is produced by the binding target.
        /// </param>
        /// <param name = "targetType">
        /// The type to convert to.
        /// </param>
        /// <param name = "parameter">
        /// The converter parameter to use.
        /// </param>
        /// <param name = "culture">
        /// The culture to use in the converter.
        /// </param>
        public virtual object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // ConvertBack returns true only for a value equal to True. For the visibility
            // converter, Hidden and Collapsed both convert back to false.
            return value is T && EqualityComparer<T>.Default.Equals((T)value, True);
        }
    }
}
