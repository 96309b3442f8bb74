using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Dranetia.Phoenix.DrareDor.Converters
{
	/// <summary>
	/// Converts system tree item hierarchical levels to tree view item indents.
	/// </summary>
	public class LevelToIndentConverter : IValueConverter
	{
		#region Fields
		private const double INDENT_SIZE = 19.0;
		#endregion Fields

		#region Functions
		/// <summary>
		/// Converts a value.
		/// </summary>
		/// <param name="o">The value produced by the binding source.</param>
		/// <param name="type">The type of the binding target property.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>A converted value.</returns>
		public object Convert(object o, Type type, object parameter, CultureInfo culture)
		{
			// The parameter sets the top, right and bottom margins; a null parameter gives zero.
			var top = System.Convert.ToInt32(parameter);
			// The level must be a boxed int or the cast throws. Example: level 2 with parameter 3
			// gives a left margin of 38 and 3 on the other sides.
			return new Thickness((int)o * INDENT_SIZE, top, top, top);
		}
		/// <summary>
		/// Convert back.
		/// </summary>
		/// <param name="o">thickness</param>
		/// <param name="type">unused</param>
		/// <param name="parameter">unused</param>
		/// <param name="culture">unused</param>
		/// <returns>an exception since this is not supported</returns>
		public object ConvertBack(object o, Type type, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
		#endregion Functions
	}
}
