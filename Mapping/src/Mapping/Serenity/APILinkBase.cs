/*
 * Holds the self and edit link strings of an API resource.
 */
namespace Mapping.Serenity
{
	public class APILinkBase
	{
		public string self { get; set; }
		public string edit { get; set; }
	}
}
