/*
 * Time slot from Start to End, with a count of the employees available in it.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public class AppointmentSlot
    {
        public int AvailableEmployeeCount { get; set; }
        public DateTimeOffset End { get; set; }
        public DateTimeOffset Start { get; set; }
    }
}
