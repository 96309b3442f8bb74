namespace Dranetia.Phoenix.ExportPlayer.DataTypes
{
    /// <summary>
    /// The kind of camera an exported clip comes from; it picks the cell's PTZ (digital, Evolution or Optera).
    /// </summary>
    public enum ExportType
    {
        None,
        Default,
        Evolution,
        Optera
    }
}
