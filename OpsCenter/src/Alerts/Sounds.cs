using System.IO;

namespace Dranetia.Phoenix.UI.Alerts
{
    /// <summary>
    /// The alert sounds embedded in the assembly. AlertSound.wav is a short silent placeholder: the product's sound is
    /// missing.
    /// </summary>
    internal static class Sounds
    {
        /// <summary>The default alert sound, played when an alert names none of its own.</summary>
        internal static UnmanagedMemoryStream AlertSound =>
            (UnmanagedMemoryStream)typeof(Sounds).Assembly.GetManifestResourceStream("Dranetia.Phoenix.UI.Alerts.AlertSound.wav");
    }
}
