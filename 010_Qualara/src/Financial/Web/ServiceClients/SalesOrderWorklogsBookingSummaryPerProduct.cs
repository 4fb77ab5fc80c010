/*
 * Worklog hours for one product on a sales order, split into logged, booked and not booked, with
 * the underlying worklogs.
 */
using Qualara.Scheduling.Web.ServiceClients;

namespace Qualara.Financial.Web.ServiceClients
{
    public class SalesOrderWorklogsBookingSummaryPerProduct
    {
        public decimal BookedHours { get; set; }

        public decimal LoggedHours { get; set; }

        public decimal NotBookedHours { get; set; }

        public int ProductId { get; set; }

        public IReadOnlyList<TaskWorklog>? Worklogs { get; set; }
    }
}
