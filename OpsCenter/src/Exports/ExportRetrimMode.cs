namespace Dranetia.Phoenix.UI.Exports
{
    /// <summary>
    /// Determines the current mode of the Export Edit Modal.
    /// </summary>
    public enum ExportRetrimMode
    {
        /// <summary>
        /// UNSET means the edit modal has no mode yet.
        /// </summary>
        UNSET,
        PREVIEW,
        RETRIM
    }
}
