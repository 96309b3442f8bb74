/*
 * Declares a map layer handle whose only operation is closing it.
 */
namespace VxMap.API.Layers
{
	public interface IGeoLayer
	{
		void Close();
	}
}
