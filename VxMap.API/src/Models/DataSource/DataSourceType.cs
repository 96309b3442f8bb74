/*
 * Enumerates the kinds a data source reports through IDataSource.DataSourceType.
 */
namespace VxMap.API.Models.DataSource
{
	public enum DataSourceType
	{
		Fixed,
		PTZ,
		Pano180,
		Pano270,
		Pano360
	}
}
