/*
 * Wraps the repository for plugins: it converts the host's data-source stream with Remotable once
 * at construction and hands that same stream to every caller.
 */
using System;
using System.Reactive.Linq;
using VxMap.API.Models;
using VxMap.API.Models.DataSource;
using VxMap.API.Services;
using VxMap.API.Util;

namespace Framework.Services
{
    internal class ThirdPartyDataAccess : MarshalByRefNoCleanup, IVxRepository
    {

        private readonly IObservable<IDataSource> _dataSources;
        public ThirdPartyDataAccess(IVxRepository repository)
        {
            _dataSources = repository.GetAllDataSources().Remotable();
        }

        public IObservable<IDataSource> GetAllDataSources()
        {
            return _dataSources;
        }
    }
}
