/*
 * Maps a TabScope to one of three icons for bindings; subclasses supply the icons, a bool
 * converter parameter can hide the other-user icon, and any other input gives null.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace Dranetia.Phoenix.UI.Tab.Converters
{
	public abstract class TabScopeIconConverterBase:IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if(!(value is TabScope))
			{
				return null;
			}

			TabScope tabScope = (TabScope)value;

			// Do we need to show trim other user icon?
			// Saved Tile -> value is false
			// Recent Investigation -> value true
			bool showTrimOtherUserIcon = true;

			// A parameter that is not a bool leaves the flag true, so the other-user icon shows by
			// default.
			if(parameter is Boolean)
			{
				showTrimOtherUserIcon = (Boolean)parameter;
			}

			switch(tabScope)
			{
				case TabScope.OtherUser:
					if(!showTrimOtherUserIcon)
					{
						return null;
					}

					return OtherUserIcon;
				case TabScope.Global:
					return GlobalIcon;
				case TabScope.Collaborative:
					return CollaborativeIcon;
				default:
					return null;
			}
		}

		/// <summary>
		/// The icons are static, so every subclass shares one set; a subclass that sets them
		/// changes what all the others return.
		/// </summary>
		protected static DrawingImage GlobalIcon { get; set; }

		protected static DrawingImage OtherUserIcon { get; set; }

		protected static DrawingImage CollaborativeIcon { get; set; }

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
