/*
 * Pairs a schedule name with the response type from adding that schedule.
 */
using Dranetia.Phoenix.DrareDor.Services;

namespace Dranetia.Phoenix.DrareDor.Models
{
    public class AddScheduleResponseModel
    {
        public string Name { get; set; }

        public AddScheduleResponseType AddScheduleResponseType { get; set; }
    }
}
