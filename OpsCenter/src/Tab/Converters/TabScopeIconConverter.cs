/*
 * Maps a TabScope to its scope icon. An optional bool parameter can hide the other-user icon. The
 * icons are public so a subclass or XAML can replace them.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace Dranetia.Phoenix.UI.Tab.Converters
{
    public class TabScopeIconConverter : IValueConverter {
        /// <summary>
        /// Set from application resources when the instance is constructed; a missing key or a
        /// non-ImageSource resource leaves null.
        /// </summary>
        public ImageSource GlobalIcon { get; set; } =
            Application.Current.Resources["Global12x12StatusAImage"] as ImageSource;

        public ImageSource OtherUserIcon { get; set; } =
            Application.Current.Resources["ExternalUser12x12Mode3AImage"] as ImageSource;

        public ImageSource CollaborativeIcon { get; set; } =
            Application.Current.Resources["Collabtab12x12Mode3AImage"] as ImageSource;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any value that is not a TabScope shows no icon.
            if (!(value is TabScope)) return null;

            var tabScope = (TabScope) value;
            // Only a real bool parameter changes this. A XAML ConverterParameter written as the
            // text False is a string, so the icon is still shown.
            var showOtherCollabUser = true;
            if (parameter is bool) {
                showOtherCollabUser = (bool) parameter;
            }
            switch (tabScope)
            {
                case TabScope.OtherUser:
                    if (!showOtherCollabUser) return null;
                    return OtherUserIcon;
                case TabScope.Global:
                    return GlobalIcon;
                case TabScope.Collaborative:
                    return CollaborativeIcon;
            }
            // Any scope without a case above gives no icon.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
