/*
 * Decides whether one of the settings panel images is visible. The converter parameter names the
 * image that owns the binding. From the view context, lock state and admin flag it computes which
 * single image should show, and it returns Visible only when that name matches the parameter.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;

namespace Dranetia.Phoenix.DrareDor.Converters
{
    public class DeviceSettingsPanelTypeVisibilityConverter : IMultiValueConverter
    {
        #region Constants
        const string LOCKED_IMAGE = "LockedImage";
        const string AUTH_VXSYSTEM_IMAGE = "AuthorizedInVxSystemImage";
        #endregion
        /// <summary>
        /// Convert method for showing proper image on settings panel when template is swapped based on LockState and VX Admin.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Each image element binds with its own name as the parameter, for example
            // "LockedImage" or "AuthorizedInVxSystemImage".
            string sourceImageControl = parameter.ToString();
            string visibleImageControl = null;


            // Fewer than three values, any null or unset value, or an empty parameter hides the
            // image.
            if (values.Count() < 3 || (values.Any(item => item == null || item == DependencyProperty.UnsetValue) || sourceImageControl.IsNullOrEmpty()))
                return Visibility.Collapsed;

            var viewContexts = (ViewContexts)values[0];
            var isLocked = System.Convert.ToBoolean(values[1]);
            var isVxAdmin = System.Convert.ToBoolean(values[2]);


            // In the VX site context, locked takes priority over admin. If the site is neither
            // locked nor admin, visibleImageControl stays null and both images collapse.
            if (viewContexts== ViewContexts.VX_SITE)
            {
                if (isLocked)
                {
                    visibleImageControl = LOCKED_IMAGE;
                }
                else if (isVxAdmin)
                {
                    visibleImageControl = AUTH_VXSYSTEM_IMAGE;
                }
            }
            else
            {
                // Outside the VX site context the locked image is chosen whatever the lock flag
                // says.
                visibleImageControl = LOCKED_IMAGE;
            }
            
            return ConvertToVisibility(visibleImageControl, sourceImageControl);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }


        /// <summary>
        /// The comparison ignores case, and a null chosen name never equals a non-empty parameter.
        /// Example: with VX_SITE, not locked, admin and parameter "AuthorizedInVxSystemImage", the
        /// result is Visible. The same values with "LockedImage" give Collapsed.
        /// </summary>
        private Visibility ConvertToVisibility(string visibleImageControl, string sourceImageControl)
        {
            if (!string.Equals(visibleImageControl, sourceImageControl, StringComparison.OrdinalIgnoreCase))
                return Visibility.Collapsed;

            return Visibility.Visible;
        }

    }
}
