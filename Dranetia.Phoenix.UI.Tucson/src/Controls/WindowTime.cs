/*
 * Pairs a NodaTime instant with a window handle; for example, 1000 ms means one second after the
 * Unix epoch.
 */
using System;
using NodaTime;

namespace Dranetia.Phoenix.UI.Tucson.Controls
{
	public struct WindowTime
	{
		public Instant Time;
        public Int64 WindowHandle;

		public WindowTime( Instant time, Int64 windowHandle )
        {
			this.Time = time;
            this.WindowHandle = windowHandle;
        }

        public WindowTime( Int64 timeInMillisecondsSinceEpoch, Int64 windowHandle ) : this(Instant.FromUnixTimeMilliseconds( timeInMillisecondsSinceEpoch ), windowHandle )
        {
        }
    }
}
