/*
 * Exposes a cancellable observable stream of DrareDorChangeModel values for subscribers to watch.
 */
namespace Dranetia.Phoenix.DrareDor.Services
{
    public interface ISerenityDeviceChangeService
    {
        System.IObservable<Dranetia.Phoenix.DrareDor.Tabs.DrareDorChangeModel> GetChangeStream(System.Threading.CancellationToken cancelToken);
    }
}
