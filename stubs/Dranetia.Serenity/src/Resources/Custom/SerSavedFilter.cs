// Stand-in for the video server's client SDK (Dranetia.Serenity): a saved filter of the source list, kept in the
// client data object.
namespace Dranetia.Serenity.Resources.Custom
{
    using System.Collections.Generic;
    using System.Linq;
    using Dranetia.Serenity.Interfaces;

    public class SerSavedFilter : ISerSavedFilter
    {
        public string FilterText { get; set; }

        public string Name { get; set; }

        public int OnboardStorageFilter { get; set; }

        public int OnScreenFilter { get; set; }

        public int RecordingFilter { get; set; }

        public string SiteIdFilter { get; set; }

        public int StatusFilter { get; set; }

        public int StreamingFilter { get; set; }

        public List<string> TagIDs { get; set; }

        public int TypeFilter { get; set; }

        /// <summary>
        /// A name made from the criteria that differ from their defaults (site "0" is all sites).
        /// </summary>
        public string GenerateFilterName()
        {
            var parts = new List<string>();
            if (!string.IsNullOrEmpty(FilterText)) parts.Add("\"" + FilterText + "\"");
            if (!string.IsNullOrEmpty(SiteIdFilter) && SiteIdFilter != "0") parts.Add("Site " + SiteIdFilter);
            if (StatusFilter != 0) parts.Add("Status " + StatusFilter);
            if (RecordingFilter != 0) parts.Add("Recording " + RecordingFilter);
            if (StreamingFilter != 0) parts.Add("Streaming " + StreamingFilter);
            if (OnScreenFilter != 0) parts.Add("On screen " + OnScreenFilter);
            if (OnboardStorageFilter != 0) parts.Add("Storage " + OnboardStorageFilter);
            if (TypeFilter != 0) parts.Add("Type " + TypeFilter);
            if (TagIDs != null && TagIDs.Any()) parts.Add("Tags " + string.Join(",", TagIDs));
            return string.Join(", ", parts);
        }
    }
}
