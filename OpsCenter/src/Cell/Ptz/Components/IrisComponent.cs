/*
 * Drives the camera iris by velocity. Open, Close and Stop pass +1, -1 and 0 to a shared helper,
 * which fetches the cached PTZ adapter and calls Iris. The adapter lookup runs before, and
 * outside, the exception wrapper.
 */
using System.Threading.Tasks;
using Dranetia.Phoenix.Interfaces.Ptz;

namespace Dranetia.Phoenix.UI.Cell.Ptz.Components
{
	public class IrisComponent : PtzComponentBase, IIrisComponent
	{
		#region Constants

		private const int IRIS_OPEN_VELOCITY = 1;
		private const int IRIS_CLOSE_VELOCITY = -1;
		private const int IRIS_STOP_VELOCITY = 0;

		#endregion

		#region Constructors

		public IrisComponent(IPtzAdapterProvider ptzAdapterProvider, System.Guid cellId) : base (ptzAdapterProvider, cellId)
		{

		}

		#endregion

		#region IIrisComponent

		/// <summary>
		/// Open Iris
		/// </summary>
		public Task Open()
		{
			return Iris(null, IRIS_OPEN_VELOCITY);
		}

		/// <summary>
		/// Close Iris
		/// </summary>
		public Task Close()
		{
			return Iris(null, IRIS_CLOSE_VELOCITY);
		}

		public Task Stop()
		{
			return Iris(null, IRIS_STOP_VELOCITY);
		}

        /// <summary>
        /// Every caller in this class passes null for irisAbsolute, so only velocity commands are
        /// issued.
        /// </summary>
        private async Task Iris(int? irisAbsolute, int? irisVelocity)
        {
            var ptzAdapter = await PtzAdapterProvider.GetPtzAdapterFromCache();
            if (ptzAdapter == null)
            {
                return;
            }
            // Only the adapter call is wrapped, so a failing cache lookup is not handled here.
            await PerformPtzActionAndRespondToException(() =>
				ptzAdapter.Iris(irisAbsolute, irisVelocity));
		}

		#endregion
	}
}
