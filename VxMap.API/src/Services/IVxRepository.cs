/*
 * Exposes all data sources as one observable sequence to subscribe to.
 */
using System;
using VxMap.API.Models.DataSource;

namespace VxMap.API.Services
{
	public interface IVxRepository
	{ 
        IObservable<IDataSource> GetAllDataSources();
	}
}
