// Stand-in for the video server's client SDK (Dranetia.Serenity): how the user's alert list is sorted (ISerPhxUserPreferences.AlertSortType).
namespace Dranetia.Serenity.Interfaces.Custom
{
    public enum AlertSortType
    {
        /// <summary>Newest first.</summary>
        Time,

        /// <summary>By severity, newest first within one severity.</summary>
        Severity,
    }
}
