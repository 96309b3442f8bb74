using System.Collections.Generic;
using System.Threading.Tasks;
using Dranetia.Phoenix.EventViewer.Services.Serenity.Types;
using Dranetia.Phoenix.EventViewer.Utilities;

namespace Dranetia.Phoenix.EventViewer.Services.Serenity
{
    /// <summary>
    /// ISerenity Interface implementions the host CRUD operation.
    /// </summary>
    internal interface ISerenity
    {
        string AuthToken { get; }
        string BaseUri { get; }
        bool IsAuthenticated { get; }
        bool IgnoreIncomingEvents { get; set; }
        int EventStartIndex { get; set; }

        Task<bool> Authenticate(string baseUri, string authToken);

        Task<List<ISerUser>> GetUsers();

        /// <summary>
        /// Queries available situations on the Dranetia host.
        /// Can accept an optional list of query parameters to
        /// refine the request.
        /// </summary>
        /// <param name="queryParams">
        /// Optional list of query parameters
        /// </param>
        /// <returns>
        /// List of Situations
        /// </returns>
        Task<List<ISerSituation>> GetSituations(Dictionary<string, string> queryParams = null);
        /// <summary>
        /// This overload takes a raw query dictionary; the next one takes the viewer's PluginState
        /// instead.
        /// </summary>
        Task<List<ISerEvent>> GetEvents(Dictionary<string, string> queryParams = null);
        Task<List<ISerEvent>> GetEvents(PluginState pluginState);
        Task<List<ISerClip>> GetClips(System.DateTime startTime, System.DateTime endTime, 
            string dataSourceId);

        Task<bool> ListenForEvents();
        /// <summary>
        /// With the defaults, 10 frames are taken 1 second apart, so the first and last frames are
        /// 9 seconds apart.
        /// </summary>
        Task<List<System.Windows.Media.Imaging.BitmapSource>> GetSnapshots(System.DateTime eventTime, string dataSourceId, int secBetweenFrames = 1, int evenNumFrames = 10);
    }
}
