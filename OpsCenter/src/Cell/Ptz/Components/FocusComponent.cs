/*
 * Drives continuous focus on a cell's camera by velocity. FocusIn, FocusOut and Stop pass +1, -1
 * and 0 to a shared helper, which fetches the cached PTZ adapter and calls Focus. The adapter
 * lookup sits outside the exception wrapper, so only the Focus call itself is guarded.
 */
using System.Threading.Tasks;
using Dranetia.Phoenix.Interfaces.Ptz;

namespace Dranetia.Phoenix.UI.Cell.Ptz.Components
{
	public class FocusComponent : PtzComponentBase, IFocusComponent
	{
		#region Constants

		private const int FOCUS_IN_VELOCITY = 1;
		private const int FOCUS_OUT_VELOCITY = -1;
		private const int FOCUS_STOP_VELOCITY = 0;

		#endregion

		#region Constructors

		public FocusComponent(IPtzAdapterProvider ptzAdapterProvider, System.Guid cellId) : base (ptzAdapterProvider, cellId)
		{

		}

		#endregion

		#region IFocusComponent

		/// <summary>
		/// Focus In
		/// </summary>
		public Task FocusIn()
		{
			return Focus(FOCUS_IN_VELOCITY);
		}

		/// <summary>
		/// Focus Out
		/// </summary>
		public Task FocusOut()
		{
			return Focus(FOCUS_OUT_VELOCITY);
		}

		/// <summary>
		/// Zero velocity halts focus motion started by FocusIn or FocusOut.
		/// </summary>
		public Task Stop()
		{
			return Focus(FOCUS_STOP_VELOCITY);
		}

        private async Task Focus(int? focusVelocity)
        {
            var ptzAdapter = await PtzAdapterProvider.GetPtzAdapterFromCache();
            if (ptzAdapter == null)
            {
                return;
            }

            // The first argument is left null, so only a velocity is sent.
            await PerformPtzActionAndRespondToException(() =>
				ptzAdapter.Focus(null, focusVelocity));
		}

		#endregion
	}
}
