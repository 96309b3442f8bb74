using Dranetia.Phoenix.DataTypes.Streaming;

namespace Dranetia.Phoenix.UI.Util
{
	public static class StreamErrorExtensions
	{
		public static bool IsStreamError( this StreamError streamError )
		{
			// Any StreamError value not listed below, including ones added later, counts as not a
			// stream error.
			switch( streamError )
			{
				case StreamError.LiveError:
				case StreamError.SourceOffline:
				case StreamError.NoRecordedVideo:
				case StreamError.PlaybackError:
				case StreamError.LivePermissionError:
					return true;

				default:
					return false;
			}
		}

		/// <summary>
		/// True when the error leaves no working video: any error but a degraded or slowed stream.
		/// </summary>
		public static bool IsStreamNonFunctional( this StreamError streamError )
		{
			switch( streamError )
			{
				case StreamError.None:
				case StreamError.Degraded:
				case StreamError.SourceDegraded:
				case StreamError.LowThroughput:
				case StreamError.LowNetworkThroughput:
					return false;

				default:
					return true;
			}
		}
	}
}
