using Dranetia.Phoenix.DrareDor.Services;

using System.Collections.Generic;

namespace Dranetia.Phoenix.DrareDor.Models
{
    /// <summary>
    /// Class that represents the response to be used in the recording sources dialog.
    /// </summary>
    public class SelectRecordingSourcesResponseModel
    {
        /// <summary>
        /// Gets and sets the <see cref="SelectRecordingSourcesResponseType"/>
        /// </summary>
        public SelectRecordingSourcesResponseType SelectRecordingSourcesResponseType { get; set; }

        /// <summary>
        /// Gets the tags to be extracted from the overlay
        /// </summary>
        public List<string> SelectedTags { get; } = new List<string>();

        /// <summary>
        /// Gets the data source ids to be extracted from the overlay. We are using a list string because for the rule not the entire list of
        /// devices and monitors are displayed.
        /// </summary>
        public List<string> SelectedDataSourceIds { get; } = new List<string>();
    }
}
