/*
 * Names the icons for three kinds, door, door reader and gate, across the same nine states:
 * locked, offline, open, unknown, unlocked, closed, fault, propped and forced. Every state has a
 * plain name and a red-border name, so each kind has eighteen names and the class fifty-four. Each
 * name is the kind, an underscore and the state, with _red_border appended for the border variant;
 * for example gate and propped give gate_propped and then gate_propped_red_border.
 */
namespace DataTypes.Constants
{
    public static class DoorIconNames
    {
        /// <summary>
        /// Plain door names; the order of states here, locked through forced, is repeated in every
        /// group below.
        /// </summary>
        public static string DOOR_LOCKED = "door_locked";
        public static string DOOR_OFFLINE = "door_offline";
        public static string DOOR_OPEN = "door_open";
        public static string DOOR_UNKNOWN = "door_unknown";
        public static string DOOR_UNLOCKED = "door_unlocked";
        public static string DOOR_CLOSED = "door_closed";
        public static string DOOR_FAULT = "door_fault";
        public static string DOOR_PROPPED = "door_propped";
        public static string DOOR_FORCED = "door_forced";
        /// <summary>
        /// Each red-border name is its plain name plus _red_border, the text held in
        /// CameraIconNames.RED_BORDER_SUFFIX, so door_fault becomes door_fault_red_border.
        /// </summary>
        public static string DOOR_LOCKED_RED_BORDER = "door_locked_red_border";
        public static string DOOR_OFFLINE_RED_BORDER = "door_offline_red_border";
        public static string DOOR_OPEN_RED_BORDER = "door_open_red_border";
        public static string DOOR_UNKNOWN_RED_BORDER = "door_unknown_red_border";
        public static string DOOR_UNLOCKED_RED_BORDER = "door_unlocked_red_border";
        public static string DOOR_CLOSED_RED_BORDER = "door_closed_red_border";
        public static string DOOR_FAULT_RED_BORDER = "door_fault_red_border";
        public static string DOOR_PROPPED_RED_BORDER = "door_propped_red_border";
        public static string DOOR_FORCED_RED_BORDER = "door_forced_red_border";

        /// <summary>
        /// Door reader names insert reader_ after door_, as in door_reader_open, so no door reader
        /// name equals a door name even though both start with door_.
        /// </summary>
        public static string DOOR_READER_LOCKED = "door_reader_locked";
        public static string DOOR_READER_OFFLINE = "door_reader_offline";
        public static string DOOR_READER_OPEN = "door_reader_open";
        public static string DOOR_READER_UNKNOWN = "door_reader_unknown";
        public static string DOOR_READER_UNLOCKED = "door_reader_unlocked";
        public static string DOOR_READER_CLOSED = "door_reader_closed";
        public static string DOOR_READER_FAULT = "door_reader_fault";
        public static string DOOR_READER_PROPPED = "door_reader_propped";
        public static string DOOR_READER_FORCED = "door_reader_forced";
        public static string DOOR_READER_LOCKED_RED_BORDER = "door_reader_locked_red_border";
        public static string DOOR_READER_OFFLINE_RED_BORDER = "door_reader_offline_red_border";
        public static string DOOR_READER_OPEN_RED_BORDER = "door_reader_open_red_border";
        public static string DOOR_READER_UNKNOWN_RED_BORDER = "door_reader_unknown_red_border";
        public static string DOOR_READER_UNLOCKED_RED_BORDER = "door_reader_unlocked_red_border";
        public static string DOOR_READER_CLOSED_RED_BORDER = "door_reader_closed_red_border";
        public static string DOOR_READER_FAULT_RED_BORDER = "door_reader_fault_red_border";
        public static string DOOR_READER_PROPPED_RED_BORDER = "door_reader_propped_red_border";
        public static string DOOR_READER_FORCED_RED_BORDER = "door_reader_forced_red_border";

        /// <summary>
        /// Gate names follow the door pattern with gate_ in place of door_, as in gate_forced.
        /// </summary>
        public static string GATE_LOCKED = "gate_locked";
        public static string GATE_OFFLINE = "gate_offline";
        public static string GATE_OPEN = "gate_open";
        public static string GATE_UNKNOWN = "gate_unknown";
        public static string GATE_UNLOCKED = "gate_unlocked";
        public static string GATE_CLOSED = "gate_closed";
        public static string GATE_FAULT = "gate_fault";
        public static string GATE_PROPPED = "gate_propped";
        public static string GATE_FORCED = "gate_forced";
        /// <summary>
        /// Gate red-border names, such as gate_forced_red_border, complete the set; a new state has
        /// to be added to all six groups here to keep the three kinds covering the same states.
        /// </summary>
        public static string GATE_LOCKED_RED_BORDER = "gate_locked_red_border";
        public static string GATE_OFFLINE_RED_BORDER = "gate_offline_red_border";
        public static string GATE_OPEN_RED_BORDER = "gate_open_red_border";
        public static string GATE_UNKNOWN_RED_BORDER = "gate_unknown_red_border";
        public static string GATE_UNLOCKED_RED_BORDER = "gate_unlocked_red_border";
        public static string GATE_CLOSED_RED_BORDER = "gate_closed_red_border";
        public static string GATE_FAULT_RED_BORDER = "gate_fault_red_border";
        public static string GATE_PROPPED_RED_BORDER = "gate_propped_red_border";
        public static string GATE_FORCED_RED_BORDER = "gate_forced_red_border";
    }
}
