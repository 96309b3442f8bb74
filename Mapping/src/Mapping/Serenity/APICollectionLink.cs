/*
 * Holds the next and previous link strings of an API collection.
 */
namespace Mapping.Serenity
{
	public class APICollectionLink
	{
		public string next { get; set; }
		public string prev { get; set; }
	}
}
