/*
 * Sales order linked to a calendar task. It copies the order id, identifier, subject, type id and
 * type name, and the customer actor id and name, next to its own Id.
 */
using System.Diagnostics;

namespace Qualara.Scheduling.Web.ServiceClients
{
    [DebuggerDisplay("CalendarTaskSalesOrderFieldset Id={Id}")]
    public class CalendarTaskSalesOrderFieldset
    {
        public int CustomerActorId { get; set; }

        public string CustomerFullName { get; set; }

        public int Id { get; set; }

        public string Identifier { get; set; }

        public int SalesOrderId { get; set; }

        public string Subject { get; set; }

        public string TypeDisplayName { get; set; }

        public int TypeId { get; set; }
    }
}
