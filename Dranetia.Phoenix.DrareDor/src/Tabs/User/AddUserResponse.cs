/*
 * Holds a settable response code paired with a message string.
 */
namespace Dranetia.Phoenix.DrareDor.Tabs.User
{
	public class AddUserResponse
	{
		public Services.AddUserResponseType Code { get; set; }
		public string Message { get; set; }
	}
}
