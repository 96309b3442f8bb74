/*
 * Lists three outcomes a tamper check can report, including a missing signature.
 */
namespace Dranetia.Phoenix.ExportPlayer.DataTypes
{
    public enum TamperValidationResult
    {
        TamperFree,
        PossiblyTampered,
        SignatureMissing
    }
}
