/*
 * Turns a monitor wall model into the display name the UI shows, for bindings and for direct
 * callers such as the tab sorter. The name is the wall's Name, else its Id, else empty, and when
 * multiple sites are enabled the wall's system name is appended.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.UI.Login;
using CommonServiceLocator;
using Dranetia.Serenity.Interfaces.Custom;

namespace Dranetia.Phoenix.UI.Tab.MonitorWallTab
{
    public class MonitorWallFriendlyNameConverter : IValueConverter
    {
        /// <summary>
        /// Resolved once, when the type is first used, so the service locator must already be
        /// configured by then.
        /// </summary>
        private static ILoginManager _loginManager = ServiceLocator.Current.GetInstance<ILoginManager>();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var monitorWall = value as MonitorWallModel;
            if (monitorWall == null)
            {
                // Binding.DoNothing leaves the bound target's current value unchanged instead of
                // blanking it when the value is not a wall model.
                return Binding.DoNothing;
            }

            return MonitorWallFriendlyNameConverter.GetFriendlyName(monitorWall);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public static string GetFriendlyName(MonitorWallModel monitorWall)
        {
            var name = string.Empty;
            if (monitorWall.Name.HasValue())
            {
                name = monitorWall.Name;
            }
            else if (monitorWall.Id.HasValue())
            {
                name = monitorWall.Id;
            }

            // With multiple sites, Name "Lobby" and SystemName "East" give "Lobby / East"; a wall
            // with neither name nor id gives " / East".
            if (_loginManager.ConfigurationModel.UseMultipleSites)
            {
                return $"{name} / {monitorWall.SystemName}";
            }

            return name;
        }

    }
}
