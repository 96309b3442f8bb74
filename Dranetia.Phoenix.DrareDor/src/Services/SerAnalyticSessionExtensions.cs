using System.Linq;
using Dranetia.Phoenix.Common.Analytics;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Analytics.DNN;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.DrareDor.Services
{
    /// <summary>Turns a site's analytic sessions and their rules into the models the analytics editors use, and back.</summary>
    public static class SerAnalyticSessionExtensions
    {
        public static IAnalyticSession ToAnalyticSessionModel(this ISerAnalyticSession session)
        {
            var model = new SerAnalyticSessionAdapter(session);
            foreach (var behavior in session.SerAnalyticConfig?.AnalyticBehaviors ?? Enumerable.Empty<ISerAnalyticBehavior>())
            {
                model.AnalyticBehaviors.Add(behavior.ToAnalyticBehaviorModel());
            }

            return model;
        }

        public static Serenity.Resources.SerNewAnalyticSession ToSerNewAnalyticSession(this IAnalyticSession session) =>
            new Serenity.Resources.SerNewAnalyticSession { DataSourceId = session.DataSourceId, DataEncodingId = session.DataEncodingId, Source = session.Source };

        /// <summary>The server's rule with the edited name, state and severity set on it.</summary>
        public static ISerAnalyticBehavior ToSerAnalyticBehavior(this IAnalyticSession session, AnalyticBehaviorModel behavior, ISerAnalyticBehavior serBehavior)
        {
            serBehavior.Enabled = behavior.IsEnabled;
            serBehavior.Name = behavior.Name;
            serBehavior.Severity = behavior.OverrideDefaultSeverity ? behavior.Severity.ModelToSerSeverity() : (int?)null;
            return serBehavior;
        }

        public static ISerNewAnalyticBehavior ToSerNewAnalyticBehavior(this IAnalyticSession session, AnalyticBehaviorModel behavior) =>
            DNNAnalyticsExtensions.CreateNewAnalyticBehavior(behavior);
    }
}
