using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Dranetia.Phoenix.UI.Alerts
{
    /// <summary>
    /// Used by the UI to configure alert snoozing (ack as snoozed).
    /// </summary>
    public class SnoozeInterval
    {
        public int Value { get; set; }
        public string Name { get; set; }

        public SnoozeInterval(int value)
        {
            Value = value;
            // Requires the application resource "SecondsToLabelConverter" to exist; without it
            // this constructor throws.
            Name = (Application.Current.FindResource("SecondsToLabelConverter") as IValueConverter)
                .Convert(value, typeof(string), null, CultureInfo.CurrentUICulture).ToString();
        }
    }
}
