/*
 * Wraps an approval request with a read-only list of suggested sales orders for it.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public class PurchaseInvoiceApprovalRequestModel
    {
        public PurchaseInvoiceApprovalRequest ApprovalRequest { get; set; }
        public IReadOnlyList<PurchaseInvoiceApprovalSalesOrder> SuggestedSalesOrders { get; set; }
    }
}
