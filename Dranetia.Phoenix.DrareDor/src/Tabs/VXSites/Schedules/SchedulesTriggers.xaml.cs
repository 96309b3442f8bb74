/*
 * Code-behind for the schedule triggers view, together with RadioOption, a bindable choice that
 * carries a display name, a value string and a radio group name. IsChecked and IsEnabled raise
 * change notifications through Set, and DisabledTooltip builds its text from the display name. The
 * two static factories return preset event and analytic options that all use the default group
 * name.
 */
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Resources;

namespace Dranetia.Phoenix.DrareDor.Tabs.VXSites.Schedules
{
    /// <summary>
    /// Interaction logic for SchedulesTriggersView.xaml
    /// </summary>
    public partial class SchedulesTriggersView
    {
        public SchedulesTriggersView()
        {
            InitializeComponent();
        }
    }

    /// <summary>
    /// Meant to back a radio button, where GroupName decides which buttons exclude each other and
    /// Value is the string kept for the chosen option.
    /// </summary>
    internal class RadioOption : SeObservableObject
    {
        private bool _isChecked;
        /// <summary>
        /// Options start enabled and unchecked, so a new list shows every choice as selectable with
        /// none picked.
        /// </summary>
        private bool _isEnabled = true;

        /// <summary>
        /// Options built without a group name all share the default group, so in one view only one
        /// of them can be checked at a time.
        /// </summary>
        public RadioOption(string friendlyName, string value, string groupName = "radioOptionGroup")
        {
            FriendlyName = friendlyName;
            Value = value;
            GroupName = groupName;
        }

        public string FriendlyName { get; private set; }

        public string Value { get; private set; }

        public string GroupName { get; private set; }

        public bool IsChecked
        {
            get => _isChecked;
            set => Set(ref _isChecked, value, nameof(IsChecked));
        }

        public bool IsEnabled
        {
            get => _isEnabled;
            set => Set(ref _isEnabled, value, nameof(IsEnabled));
        }

        /// <summary>
        /// Computed on each read and never announced as changed, which works because FriendlyName
        /// can only be set in the constructor.
        /// </summary>
        public string DisabledTooltip => string.Format(DrareDorStrings.EventTriggeredTriggerTooltip, FriendlyName);

        /// <summary>
        /// Each call builds new instances, so checking an option in one list does not affect a list
        /// taken from another call.
        /// </summary>
        public static ObservableCollection<RadioOption> GetAssociatedEventOptions()
        {
            return new ObservableCollection<RadioOption>
            {
                new RadioOption(PhoenixStrings.SituationType_Analytic_Motion, "analytic/motion"),
                new RadioOption(PhoenixStrings.SituationType_System_AlarmActive, "system/alarm_active")
            };
        }

        public static ObservableCollection<RadioOption> GetSarixAnalyticOptions()
        {
            // Every value here has the form analytic/name, while the associated-event list also
            // includes a system/ value.
            return new ObservableCollection<RadioOption>
            {
                new RadioOption(PhoenixStrings.SituationType_Analytic_AbandonedObject, "analytic/abandoned_object"),
                new RadioOption(PhoenixStrings.SituationType_Analytic_AdaptiveMotion, "analytic/adaptive_motion"),
                new RadioOption(PhoenixStrings.SituationType_Analytic_DirectionalMotion, "analytic/directional_motion"),
                new RadioOption(PhoenixStrings.SituationType_Analytic_Loitering, "analytic/loitering"),
                new RadioOption(PhoenixStrings.SituationType_Analytic_ObjectCount, "analytic/object_count"),
                new RadioOption(PhoenixStrings.SituationType_Analytic_ObjectRemoval, "analytic/object_removal"),
                new RadioOption(PhoenixStrings.SituationType_Analytic_Sabotage, "analytic/sabotage"),
                new RadioOption(PhoenixStrings.SituationType_Analytic_StoppedVehicle, "analytic/stopped_vehicle")
            };
        }
    }
}
