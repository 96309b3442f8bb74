/*
 * Carries the outcome of a user update: a result code and message.
 */
using Dranetia.Phoenix.DrareDor.Services;

namespace Dranetia.Phoenix.DrareDor.Tabs.User
{
    public class UpdateUserResponse
    {
        public UpdateUserResponseType Code { get; set; }
        public string Message { get; set; }
    }
}
