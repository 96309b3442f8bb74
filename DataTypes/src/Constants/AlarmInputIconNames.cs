/*
 * Names the icons for alarm inputs: three kinds (plain, fire, unknown), each in active, inactive
 * and offline states, and each of those also with a red-border variant, eighteen names in all.
 */
namespace DataTypes.Constants
{
    public static class AlarmInputIconNames
    {
        public static string ALARM_INPUT_ACTIVE = "alarm_input_active";
        public static string ALARM_INPUT_INACTIVE = "alarm_input_inactive";
        public static string ALARM_INPUT_OFFLINE = "alarm_input_offline";

        /// <summary>
        /// Red-border variants append _red_border to the base name, the same text as
        /// CameraIconNames.RED_BORDER_SUFFIX.
        /// </summary>
        public static string ALARM_INPUT_ACTIVE_RED_BORDER = "alarm_input_active_red_border";
        public static string ALARM_INPUT_INACTIVE_RED_BORDER = "alarm_input_inactive_red_border";
        public static string ALARM_INPUT_OFFLINE_RED_BORDER = "alarm_input_offline_red_border";

        /// <summary>
        /// Fire and unknown kinds reuse the plain pattern with fire_ or unknown_ in front, so a
        /// name reads as kind, then alarm_input_, then state.
        /// </summary>
        public static string FIRE_ALARM_INPUT_ACTIVE = "fire_alarm_input_active";
        public static string FIRE_ALARM_INPUT_INACTIVE = "fire_alarm_input_inactive";
        public static string FIRE_ALARM_INPUT_OFFLINE = "fire_alarm_input_offline";

        public static string FIRE_ALARM_INPUT_ACTIVE_RED_BORDER = "fire_alarm_input_active_red_border";
        public static string FIRE_ALARM_INPUT_INACTIVE_RED_BORDER = "fire_alarm_input_inactive_red_border";
        public static string FIRE_ALARM_INPUT_OFFLINE_RED_BORDER = "fire_alarm_input_offline_red_border";

        public static string UNKNOWN_ALARM_INPUT_ACTIVE = "unknown_alarm_input_active";
        public static string UNKNOWN_ALARM_INPUT_INACTIVE = "unknown_alarm_input_inactive";
        public static string UNKNOWN_ALARM_INPUT_OFFLINE = "unknown_alarm_input_offline";

        public static string UNKNOWN_ALARM_INPUT_ACTIVE_RED_BORDER = "unknown_alarm_input_active_red_border";
        public static string UNKNOWN_ALARM_INPUT_INACTIVE_RED_BORDER = "unknown_alarm_input_inactive_red_border";
        public static string UNKNOWN_ALARM_INPUT_OFFLINE_RED_BORDER = "unknown_alarm_input_offline_red_border";
    }
}
