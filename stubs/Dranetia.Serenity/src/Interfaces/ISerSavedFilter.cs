// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Collections.Generic;

    public interface ISerSavedFilter
    {
        string FilterText { get; set; }

        string GenerateFilterName();

        string Name { get; set; }

        int OnboardStorageFilter { get; set; }

        int OnScreenFilter { get; set; }

        int RecordingFilter { get; set; }

        string SiteIdFilter { get; set; }

        int StatusFilter { get; set; }

        int StreamingFilter { get; set; }

        List<string> TagIDs { get; set; }

        int TypeFilter { get; set; }
    }
}
