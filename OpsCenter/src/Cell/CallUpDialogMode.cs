namespace Dranetia.Phoenix.UI.Cell
{
    /// <summary>
    /// What a cell's call-up dialog asks for: a camera, a time to jump to or a preset.
    /// </summary>
    public enum CallUpDialogMode
    {
        CameraCallUp,
        JumpToTime,
        TriggerPreset
    }
}
