namespace Dranetia.Phoenix.UI.Cell.Ptz
{
    /// <summary>
    /// Whether the preset that the call-up dialog asked for was found: the dialog closes, or shows a warning.
    /// </summary>
    public class PresetFoundStatusMessage
    {
        public PresetFoundStatusMessage(bool presetFound)
        {
            PresetFound = presetFound;
        }

        public bool PresetFound { get; }
    }
}
