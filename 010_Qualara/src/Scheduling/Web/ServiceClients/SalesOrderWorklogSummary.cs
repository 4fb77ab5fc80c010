/*
 * Summary row holding a sales order id, a user id and the total logged minutes as an int. It also
 * holds nullable minimum and maximum log dates.
 */
using System;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public class SalesOrderWorklogSummary
    {
        public DateTimeOffset? MaxLogDate { get; set; }
        public DateTimeOffset? MinLogDate { get; set; }
        public int SalesOrderId { get; set; }
        public int TotalLoggedMinutes { get; set; }
        public int UserId { get; set; }
    }
}
