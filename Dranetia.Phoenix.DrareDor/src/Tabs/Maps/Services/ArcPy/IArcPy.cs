/*
 * Declares a disposable ArcPy service that reports whether it is installed, creates a runtime GDB
 * from CAD files, and duplicates a runtime GDB.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.Services.ArcPy.Types;


namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.Services.ArcPy
{
    public interface IArcPy : IDisposable
    {
        bool IsInstalled();

        Task<PyResult> CreateRuntimeGdb(IEnumerable<string> cadFiles);

        Task<string> DuplicateRuntimeGdb(string runtimeGdb);
    }
}
