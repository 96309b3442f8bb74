/*
 * Holds a display-video settings view that only loads its markup, and a model that turns a device
 * and an optional monitor id into display text. When an id is set, the text is the device name, "
 * / ", a monitor label from the resources (left out for a monitor wall) and the id. Without an id
 * it is just the device name. NameWithSuffix and ToString give the same text shortened from the
 * middle.
 */
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Serenity.Interfaces;
using System;
using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Tabs.Rules.Responses
{
    /// <summary>
    /// Interaction logic for DisplayVideoSettingsView.xaml
    /// </summary>
    public partial class DisplayVideoSettingsView : UserControl
    {
        public DisplayVideoSettingsView()
        {
            InitializeComponent();
        }
    }

    public class DestinationMonitorModel : SeObservableObject
    {
        #region Constants

        /// <summary>
        /// Length above which CenterTrimText shortens text; a trimmed result ends up this long plus
        /// the three-character marker.
        /// </summary>
        private const int MAX_WIDTH = 27;

        #endregion

        public DestinationMonitorModel(ISerDevice serDevice)
        {
            SerDevice = serDevice;
        }

        public bool IsMonitorWall => SerDevice?.DeviceType == DeviceType.MonitorWall;

        public string MonitorId { get; set; }

        public string Name
        {
            get
            {
                var monitorLabel = IsMonitorWall ? "" : Common.Resources.PhoenixStrings.MonitorText + " ";
                var idString = String.IsNullOrEmpty(MonitorId) ? String.Empty : $" / {monitorLabel}{MonitorId}";
                return !string.IsNullOrEmpty(idString) ? $"{SerDevice.Name}{idString}" : SerDevice.Name;
            }
        }

        public string NameWithSuffix
        {
            get
            {
                var monitorLabel = IsMonitorWall ? "" : Common.Resources.PhoenixStrings.MonitorText + " ";
                var idString = String.IsNullOrEmpty(MonitorId) ? String.Empty : $" / {monitorLabel}{MonitorId}";
                return !String.IsNullOrEmpty(idString) ? $"{CenterTrimText($"{SerDevice.Name}{idString}")}" : SerDevice.Name;
            }
        }

        public ISerDevice SerDevice { get; private set; }

        private string CenterTrimText(string untrimmedText)
        {
            // Text of exactly MAX_WIDTH characters also comes back unchanged, because the loop
            // below does not run for it.
            if (untrimmedText.Length < MAX_WIDTH)
            {
                return untrimmedText;
            }

            var returnString = untrimmedText;

            // Each pass drops the middle character and rebuilds the result with "..." at the new
            // middle, so a 31-character label takes four passes, stops at 27 characters and
            // returns 30.
            while (untrimmedText.Length > MAX_WIDTH)
            {
                var middleOfString = untrimmedText.Length / 2;

                if (middleOfString <= 0)
                {
                    break;
                }

                untrimmedText = untrimmedText.Remove(middleOfString, 1);
                returnString = untrimmedText.Insert(middleOfString, "...");
            }

            return returnString;
        }

        public override string ToString()
        {
            return NameWithSuffix;
        }
    }
}
