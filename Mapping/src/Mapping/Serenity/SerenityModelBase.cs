/*
 * Base models whose httpStatusCode the client fills by reflection after each GET.
 */
namespace Mapping.Serenity
{
	public class APIModelBase
	{
		public string id { get; set; }
		public string httpStatusCode { get; set; }
	}

	public class APICollectionModelBase
	{
		public string httpStatusCode { get; set; }
	}
}
