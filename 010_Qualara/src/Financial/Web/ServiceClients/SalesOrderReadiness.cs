/*
 * Readiness of a sales order: a kind plus four flags, each nullable so that null differs from
 * false.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public class SalesOrderReadiness
    {
        public bool? IsBlocked { get; set; }

        public bool? IsDeadlineMissed { get; set; }

        public bool? IsPromisedSoon { get; set; }

        public bool? IsStockMissing { get; set; }

        public SalesOrderReadinessKind Kind { get; set; }
    }
}
