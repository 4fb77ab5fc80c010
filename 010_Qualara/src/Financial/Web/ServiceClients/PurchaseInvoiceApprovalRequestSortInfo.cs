/*
 * Sort request for purchase invoice approval requests; property and direction are required
 * members, so both must be set at construction.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients
{
    public class PurchaseInvoiceApprovalRequestSortInfo
    {
        public required PurchaseInvoiceApprovalRequestSortProperty Property { get; set; }

        public required SortDirection SortDirection { get; set; }
    }
}
