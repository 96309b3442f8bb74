/*
 * Server lifetime: StartAsync is awaited, while Stop returns synchronously.
 */
using System.Threading.Tasks;

namespace Dranetia.Phoenix.UI.Tucson.Transport
{
    public interface IServer
    {
        Task StartAsync();

        void Stop();
    }
}
