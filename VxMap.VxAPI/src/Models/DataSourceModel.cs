/*
 * Serializable data holder for IDataSource, filled by VxRepository.GetAllDataSources from server
 * data sources.
 */
using VxMap.API.Models.DataSource;

namespace VxMap.VxAPI.Models
{
	using System;

    [Serializable]
	class DataSourceModel : IDataSource
    {
		public string ID { get; set; }
		public string Name { get; set; }
		public int Number { get; set; }
		public DataSourceType DataSourceType { get; set; }
    }
}
