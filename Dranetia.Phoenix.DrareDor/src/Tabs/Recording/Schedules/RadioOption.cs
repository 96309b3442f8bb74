/*
 * A bindable radio-button choice that pairs a display name with a string value and a group name,
 * plus factories for two fixed sets of choices. IsChecked and IsEnabled are written through the
 * base Set helper, while FriendlyName, Value and GroupName are fixed at construction. Each factory
 * call builds new instances, so callers get independent checked and enabled state.
 */
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Resources;
using System.Collections.ObjectModel;

namespace Dranetia.Phoenix.DrareDor.Tabs.Recording.Schedules
{
    internal class RadioOption : SeObservableObject
    {
        #region Fields
        private bool _isChecked;
        #endregion

        #region Properties
        public string FriendlyName { get; private set; }
        public string Value { get; private set; }
        public string GroupName { get; private set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Options from both factories share the default group name unless the caller passes
        /// another one.
        /// </summary>
        public RadioOption(string friendlyName, string value, string groupName = "radioOptionGroup")
        {
            FriendlyName = friendlyName;
            Value = value;
            GroupName = groupName;
        }
        #endregion

        #region Properties
        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                Set(ref _isChecked, value);
            }
        }

        /// <summary>
        /// New options start enabled.
        /// </summary>
        private bool _isEnabled = true;
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                Set(ref _isEnabled, value);
            }
        }

        /// <summary>
        /// Recomputed on each read by inserting FriendlyName into a resource format string. No
        /// change notification is tied to it, and FriendlyName cannot change after construction.
        /// </summary>
        public string DisabledTooltip
        {
            get { return string.Format(DrareDorStrings.EventTriggeredTriggerTooltip, FriendlyName); }
        }
        #endregion

        #region Static Helpers
        /// <summary>
        /// Values use a category/name form, and the display names come from shared resources.
        /// </summary>
        public static ObservableCollection<RadioOption> GetAssociatedEventOptions()
        {
            ObservableCollection<RadioOption> retvalOptions = new ObservableCollection<RadioOption>
            {
                new RadioOption(PhoenixStrings.SituationType_Analytic_Motion, "analytic/motion"),
                new RadioOption(PhoenixStrings.SituationType_System_AlarmActive, "system/alarm_active")
            };

            return retvalOptions;
        }

        /// <summary>
        /// Nine analytic choices in a fixed order; each value is "analytic/" followed by the name
        /// in lower snake case.
        /// </summary>
        public static ObservableCollection<RadioOption> GetAnalyticOptions()
        {
            ObservableCollection<RadioOption> retvalOptions = new ObservableCollection<RadioOption>
            {
                new RadioOption(PhoenixStrings.SituationType_Analytic_AbandonedObject, "analytic/abandoned_object"),
                new RadioOption(PhoenixStrings.SituationType_Analytic_AdaptiveMotion, "analytic/adaptive_motion"),
                new RadioOption(PhoenixStrings.SituationType_Analytic_DirectionalMotion, "analytic/directional_motion"),
                new RadioOption(PhoenixStrings.SituationType_Analytic_Loitering, "analytic/loitering"),
                new RadioOption(PhoenixStrings.SituationType_Analytic_ObjectCount, "analytic/object_count"),
                new RadioOption(PhoenixStrings.SituationType_Analytic_ObjectInZone, "analytic/object_in_zone"),
                new RadioOption(PhoenixStrings.SituationType_Analytic_ObjectRemoval, "analytic/object_removal"),
                new RadioOption(PhoenixStrings.SituationType_Analytic_Sabotage, "analytic/sabotage"),
                new RadioOption(PhoenixStrings.SituationType_Analytic_StoppedVehicle, "analytic/stopped_vehicle")
            };

            return retvalOptions;
        }
        #endregion
    }
}
