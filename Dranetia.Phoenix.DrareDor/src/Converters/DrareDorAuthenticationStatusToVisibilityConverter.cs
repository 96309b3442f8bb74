/*
 * Shows exactly one of several status images for a device's authentication state. Each image
 * control binds with its own image name as the converter parameter. Convert picks one image name
 * from the status and returns Visible only for the control whose parameter matches it. The pick
 * depends on whether the bound control name equals the active control name: the active control
 * tells system-authorized and toolbox-authorized apart, while the others fold them into locked or
 * authorized.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Converters;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;

namespace Dranetia.Phoenix.DrareDor.Converters
{
    /// <summary>
    /// Converts a single candidate state to the visibility of a specific image/control.
    /// </summary>
    public class DrareDorAuthenticationStatusToVisibilityConverter : DranetiaBaseValueConverter, IMultiValueConverter
    {
        /// <summary>
        /// Image names are compared case-insensitively with the binding parameter; a control whose
        /// parameter matches none of them always collapses.
        /// </summary>
        private const string AUTH_IMAGE = "AuthorizedImage";
        private const string AUTH_VXSYSTEM_IMAGE = "AuthorizedInVxSystemImage";
        private const string AUTH_VXTOOLBOX_IMAGE = "AuthorizedInVxToolboxImage";
        private const string AUTH_EXPIRED_IMAGE = "AuthExpiredImage";
        private const string CREATE_USER_REQUIRED_IMAGE = "CreateUserRequiredImage";
        private const string LOCKED_IMAGE = "LockedImage";
        private const string UNLOCKED_IMAGE = "UnlockedImage";
        private const string SPINNER_IMAGE = "Spinner";

        #region IValueConverter Members
        /// <summary>
        /// The explicit implementation makes ConvertBack reachable only through the
        /// IMultiValueConverter interface.
        /// </summary>
        object[] IMultiValueConverter.ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Attempts to convert values as a multi-value converter;
        /// Requires at least three values: DeviceAuthenticationStatus value, provided control name, active control name.
        /// </summary>
        /// <param name="values"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var bindingParameter = parameter?.ToString();

            // Fewer than three values, a null or unset value, or an empty parameter returns
            // Binding.DoNothing, which leaves the target's current visibility unchanged instead of
            // collapsing it.
            if (values.Count() < 3 ||
                values.Any(item => item == null || item == DependencyProperty.UnsetValue) ||
                bindingParameter.IsNullOrEmpty())
            {
                return Binding.DoNothing;
            }

            // Unboxing needs values[0] to be a boxed DeviceAuthenticationStatus, and another type
            // throws here. Nulls were rejected above, so GetValueOrDefault never supplies its
            // default.
            var value = ((DeviceAuthenticationStatus?)values[0]).GetValueOrDefault();
            var argumentControlName = GetValueOrDefault<string>(values[1], string.Empty);
            var activeControlName = GetValueOrDefault<string>(values[2], string.Empty);

            string visibleImageControl = null;
            // An ordinal, case-sensitive comparison of the two control names chooses which
            // status-to-image mapping applies.
            if (string.Equals(argumentControlName, activeControlName))
            {
                // the active control shows the full set of states
                switch (value)
                {
                    case DeviceAuthenticationStatus.Unauthenticated:
                        visibleImageControl = LOCKED_IMAGE;
                        break;
                    case DeviceAuthenticationStatus.Authorized:
                        visibleImageControl = AUTH_IMAGE;
                        break;
                    case DeviceAuthenticationStatus.AuthorizedOnVxSystem:
                        visibleImageControl = AUTH_VXSYSTEM_IMAGE;
                        break;
                    case DeviceAuthenticationStatus.AuthorizedOnVxToolbox:
                        visibleImageControl = AUTH_VXTOOLBOX_IMAGE;
                        break;
                    case DeviceAuthenticationStatus.InProgress:
                        visibleImageControl = SPINNER_IMAGE;
                        break;
                    case DeviceAuthenticationStatus.OpenAuthentication:
                        visibleImageControl = UNLOCKED_IMAGE;
                        break;
                    case DeviceAuthenticationStatus.AuthExpired:
                        visibleImageControl = AUTH_EXPIRED_IMAGE;
                        break;
                    case DeviceAuthenticationStatus.CreateUserRequired:
                        visibleImageControl = CREATE_USER_REQUIRED_IMAGE;
                        break;
                }
            }
            else
            {
                // this is strictly used when we call this method mutliple times on the same field.
                switch (value)
                {
                    // Off the active control, AuthorizedOnVxSystem shows as locked and
                    // AuthorizedOnVxToolbox as plain authorized. For example,
                    // AuthorizedOnVxToolbox with parameter AuthorizedImage gives Visible here but
                    // Collapsed on the active control.
                    case DeviceAuthenticationStatus.Unauthenticated:
                    case DeviceAuthenticationStatus.AuthorizedOnVxSystem:
                        visibleImageControl = LOCKED_IMAGE;
                        break;
                    case DeviceAuthenticationStatus.Authorized:
                    case DeviceAuthenticationStatus.AuthorizedOnVxToolbox:
                        visibleImageControl = AUTH_IMAGE;
                        break;
                    case DeviceAuthenticationStatus.InProgress:
                        visibleImageControl = SPINNER_IMAGE;
                        break;
                    case DeviceAuthenticationStatus.OpenAuthentication:
                        visibleImageControl = UNLOCKED_IMAGE;
                        break;
                    case DeviceAuthenticationStatus.AuthExpired:
                        visibleImageControl = AUTH_EXPIRED_IMAGE;
                        break;
                    case DeviceAuthenticationStatus.CreateUserRequired:
                        visibleImageControl = CREATE_USER_REQUIRED_IMAGE;
                        break;
                }

            }

            // A status listed in neither switch leaves visibleImageControl null, and because the
            // parameter is non-empty, every control then collapses.
            return ConvertToVisibility(visibleImageControl, bindingParameter);
        }

        #endregion IValueConverter Members

        /// <summary>
        /// Matches the chosen image name, ignoring case, against this control's own parameter; a
        /// null chosen name never matches a non-empty parameter.
        /// </summary>
        private Visibility ConvertToVisibility(string visibleImageControl, string sourceImageControl)
        {
            return string.Equals(visibleImageControl, sourceImageControl, StringComparison.OrdinalIgnoreCase)
                ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
