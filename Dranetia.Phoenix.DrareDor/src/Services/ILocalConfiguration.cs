/*
 * Holds a settable LocalConfigModel with an asynchronous Load and a synchronous Save.
 */
using Dranetia.Phoenix.DrareDor.Models;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.DrareDor.Services
{
    public interface ILocalConfiguration
    {
        LocalConfigModel LocalConfig { get; set; }
        Task Load();
        void Save();
    }
}
