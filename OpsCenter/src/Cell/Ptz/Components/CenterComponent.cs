/*
 * Sends click-to-center requests for a cell's camera. Initialize copies whether the adapter
 * supports click-to-center. Center runs inside the base class's exception wrapper: it looks up the
 * cached PTZ adapter, then passes on the point, the Rotation, the mode and an optional indicator
 * callback. A missing adapter ends the request quietly.
 */
using System.Threading.Tasks;
using System.Windows;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.Interfaces.Ptz;

namespace Dranetia.Phoenix.UI.Cell.Ptz.Components
{
    public class CenterComponent : PtzComponentBase, ICenterComponent
    {
        #region Constructors

        public CenterComponent(IPtzAdapterProvider ptzAdapterProvider, System.Guid cellId) : base (ptzAdapterProvider, cellId)
		{
			
		}

		#endregion

		#region ICenterComponent

		public VideoRotation Rotation { get; set; }


        public void Initialize(IPtzAdapter ptzAdapter)
        {
            // The flag is copied here, so it reflects the adapter as of the last Initialize call.
            IsClickToCenterAvailable = ptzAdapter.IsClickToCenterAvailable;
        }

		public bool IsClickToCenterAvailable { get; private set; }

		public virtual Task Center(Point pointPercents, CenterOnPointMode mode = CenterOnPointMode.Absolute, System.Action displayIndicatorAction = null)
		{
			return PerformPtzActionAndRespondToException(async () =>
			{
			    var ptzAdapter = await PtzAdapterProvider.GetPtzAdapterFromCache();
			    if (ptzAdapter == null)
			    {
			        return;
			    }

			    // Rotation is passed as its underlying enum integer.
			    await ptzAdapter.Center(pointPercents, (int)Rotation, mode, displayIndicatorAction);
			});
		}

        #endregion
    }
}
