namespace Dranetia.Phoenix.UI.Exports
{
    /// <summary>
    /// Sent when an export download completes.
    /// </summary>
    public class ExportDownloadCompletedMessage
    {
        public ExportDownloadCompletedMessage(ExportedDataSetModel exportedDataSetModel)
        {
            ExportedDataSetModel = exportedDataSetModel;
        }

        public ExportedDataSetModel ExportedDataSetModel { get; }
    }
}
