using System.Windows;
using System.Windows.Controls;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Exports
{
    /// <summary>
    /// Selects the data template for Downloaded item cells.
    /// </summary>
    public class ExportItemCellTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// The type of item this selector targets.
        /// </summary>
        public enum ExportItemCellType
        {
            /// <summary>
            /// The selector targets the button cell.
            /// </summary>
            Buttons,

            /// <summary>
            /// The selector targets the created on cell.
            /// </summary>
            CreatedOn,

            /// <summary>
            /// The selector targets the row details.
            /// </summary>
            RowDetails
        }

        /// <summary>
        /// Gets or sets the type of item this selector targets.
        /// </summary>
        public ExportItemCellType CellType { get; set; }

        /// <summary>
        /// Gets or sets the template to show when no other template applies.
        /// </summary>
        public DataTemplate DefaultTemplate { get; set; }

        /// <summary>
        /// Gets or sets the template to show when the export item is in the failed state.
        /// </summary>
        public DataTemplate FailedTemplate { get; set; }

        /// <summary>
        /// Gets or sets the template to show when the export item is in the download started state.
        /// </summary>
        public DataTemplate DownloadStartedTemplate { get; set; }

        /// <summary>
        /// Gets or sets the template to show when the export item is in the completed state.
        /// </summary>
        public DataTemplate DownloadCompletedTemplate { get; set; }

        /// <summary>
        /// Gets or sets the template to show when the export is in the pending state.
        /// </summary>
        public DataTemplate PendingTemplate { get; set; }

        /// <summary>
        /// Gets or sets the template to show when the export is in the exporting state.
        /// </summary>
        public DataTemplate ExportingTemplate { get; set; }

        /// <summary>
        /// Selects the appropriate template for the export item
        /// </summary>
        /// <param name="item">The export item.</param>
        /// <param name="container">The container.</param>
        /// <returns>
        /// Data template for the export item.
        /// </returns>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Items that are not ExportedDataSetModel fall back to the base selector.
            var exportedData = item as ExportedDataSetModel;
            if (exportedData != null)
            {
                // Each state template is optional; when one is not set, DefaultTemplate is used.
                DataTemplate targetTemplate = this.DefaultTemplate;               
                switch (exportedData.Status)
                {
                    case ExportStatus.Pending:
                        if (this.PendingTemplate != null)
                        {
                            targetTemplate = this.PendingTemplate;
                        }
                        break;
                    case ExportStatus.Exporting:
                        if (this.ExportingTemplate != null)
                        {
                            targetTemplate = this.ExportingTemplate;
                        }
                        break;
                    case ExportStatus.Failed:
                        if (this.FailedTemplate != null)
                        {
                            targetTemplate = this.FailedTemplate;
                        }
                        break;
                    // For states other than Pending, Exporting and Failed, the download progress
                    // picks the template. Completed wins over started when both are set.
                    default:
                        if (exportedData.DownloadCompleted)
                        {
                            if (this.DownloadCompletedTemplate != null)
                            {
                                targetTemplate = this.DownloadCompletedTemplate;
                            }
                        }
                        else if (exportedData.DownloadStarted)
                        {
                            if (DownloadStartedTemplate != null)
                            {
                                targetTemplate = this.DownloadStartedTemplate;
                            }
                        }
                        break;
                }
                
                return targetTemplate;
            }

            return base.SelectTemplate(item, container);
        }
    }
}
