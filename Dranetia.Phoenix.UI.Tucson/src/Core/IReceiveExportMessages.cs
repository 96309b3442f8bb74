namespace Dranetia.Phoenix.UI.Tucson.Core
{
    /// <summary>
    /// An object that implements this interface can support use cases that wish to observe status changes on
    /// items that it initiated during, such as an export to file (VideoExporter) or copy to clipboard
    /// </summary>
    public interface IReceiveExportMessages
    {
        /// <summary>
        /// When the first portion of the background activity has completed (i.e. "Out" point seen, moving to intermediate task)
        /// </summary>
        void OnOut();

        /// <summary>
        /// When all of the activity has completed
        /// </summary>
        void OnEndOfStream();

        /// <summary>
        /// when a component has encountered an error in processing
        /// </summary>
        /// <param name="errorMessage"></param>
        void OnError(string errorMessage);
    }
}
