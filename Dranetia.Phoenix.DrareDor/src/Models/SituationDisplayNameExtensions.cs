namespace Dranetia.Phoenix.DrareDor.Models
{
    /// <summary>Which situation (event) types may carry a name of the administrator's choosing.</summary>
    public static class SituationDisplayNameExtensions
    {
        /// <summary>
        /// The server's own "system/…" situations keep the name the product gives them; every other type (analytics,
        /// inputs, rules, external sources) may be renamed.
        /// </summary>
        public static bool IsCustomDisplayNameSupported(this string situationType)
        {
            return !string.IsNullOrWhiteSpace(situationType) && !situationType.StartsWith("system/", System.StringComparison.OrdinalIgnoreCase);
        }
    }
}
