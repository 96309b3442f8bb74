namespace Dranetia.Phoenix.ExportPlayer.Models
{
    /// <summary>
    /// An export archive as the player opens it; the tamper window shows the outcome of its signature check.
    /// </summary>
    public class ExportZipFileModel
    {
        public enum TamperValidationResult
        {
            TamperFree,
            PossiblyTampered,
            SignatureMissing
        }
    }
}
