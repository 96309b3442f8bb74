/*
 * Preference categories; GENERAL is 0 and so the default value.
 */
namespace Dranetia.Phoenix.UI.Prime.User
{
    public enum UserPreferences
    {
        GENERAL,
        CONTROL_PANEL,
        CELLS,
        POPUPS_DIALOGS,
        PLUGINS
    }
}
