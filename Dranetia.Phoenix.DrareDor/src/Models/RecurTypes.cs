/*
 * Names the three recurrence periods: weekly, monthly and yearly.
 */
namespace Dranetia.Phoenix.DrareDor.Models
{
    public enum RecurTypes
    {
        WEEKLY,
        MONTHLY,
        YEARLY
    }
}
