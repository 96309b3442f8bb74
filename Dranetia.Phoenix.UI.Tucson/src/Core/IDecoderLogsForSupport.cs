/*
 * Asynchronously gathers decoder logs into the given local destination folder.
 */
using System.Threading.Tasks;

namespace Dranetia.Phoenix.UI.Tucson.Core
{
    public interface IDecoderLogsForSupport
    {
        Task GetLogsFromDecoders(string localDestinationFolder);
    }
}
