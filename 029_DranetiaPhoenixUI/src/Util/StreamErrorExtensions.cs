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
	}
}
