namespace Dranetia.Phoenix.UI.Cell
{
    /// <summary>
    /// The steering a cell's camera offers: none, mechanical PTZ or digital PTZ.
    /// </summary>
    public enum CameraPtzStatus
    {
        None,
        PTZ,
        DigitalPTZ
    }
}
