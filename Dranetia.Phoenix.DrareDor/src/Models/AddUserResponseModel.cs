/*
 * Pairs a user name with the response type from adding that user.
 */
using Dranetia.Phoenix.DrareDor.Services;

namespace Dranetia.Phoenix.DrareDor.Models
{
    public class AddUserResponseModel
    {
        public string Name { get; set; }

        public AddUserResponseType AddUserResponseType { get; set; }
    }
}
