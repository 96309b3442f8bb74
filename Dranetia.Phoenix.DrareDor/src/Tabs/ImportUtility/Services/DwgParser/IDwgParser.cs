/*
 * Declares an asynchronous lookup of the DwgVersion for a DWG file path.
 */
using System.Threading.Tasks;

namespace Dranetia.Phoenix.DrareDor.Tabs.ImportUtility.Services.DwgParser
{
    internal interface IDwgParser
    {
        Task<DwgVersion> GetVersion(string dwgPath);
    }
}
