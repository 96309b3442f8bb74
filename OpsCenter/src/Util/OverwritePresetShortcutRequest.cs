/*
 * Plain settable data holder that names a preset shortcut by its text, type and owner.
 */
namespace Dranetia.Phoenix.UI.Util
{
    public class OverwritePresetShortcutRequest
    {
        /// <summary>
        /// The parameterless constructor leaves all three properties at their defaults.
        /// </summary>
        public OverwritePresetShortcutRequest()
        {

        }

        public OverwritePresetShortcutRequest(string shortcut, PresetShortcutType type, string owner)
        {
            Shortcut = shortcut;
            Type = type;
            Owner = owner;
        }

        public string Shortcut { get; set; }
        public PresetShortcutType Type { get; set; }
        public string Owner { get; set; }
    }
}
