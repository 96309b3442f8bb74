/*
 * Only LiveError needs a delay before it is displayed.
 */
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.UI.Util;

public static class StreamErrorExtensions
{
	public static bool NeedsDisplayDelay(this StreamError error)
	{
		return error == StreamError.LiveError;
	}
}
