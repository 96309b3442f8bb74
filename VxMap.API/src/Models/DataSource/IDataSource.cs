/*
 * Describes a data source read-only by identifier, name, number and kind.
 */
namespace VxMap.API.Models.DataSource
{
	public interface IDataSource
	{
		string ID { get; }
		string Name { get; }
		int Number { get; }
		DataSourceType DataSourceType { get; }
	}
}
