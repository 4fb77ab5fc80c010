/*
 * Worklog booking summary result: a Kind, per-product hours, and a nullable id of a user with a
 * missing product.
 */
using System.Collections.Generic;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetSalesOrderWorklogsBookingSummaryResult
    {
        public GetSalesOrderWorklogsBookingSummaryResultKind Kind { get; set; }

        public IReadOnlyList<SalesOrderWorklogsBookingSummaryPerProduct> ProductsToHours { get; set; }

        public int? UserIdWithMissingProduct { get; set; }
    }
}
