/*
 * Approval state of a purchase invoice, with its overall reasons and the reasons that apply to the
 * current operator.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public class PurchaseInvoiceApprovalData
    {
        public PurchaseInvoiceApprovalReasons CurrentOperatorReasons { get; set; }
        public PurchaseInvoiceApprovalReasons Reasons { get; set; }
        public PurchaseInvoiceApprovalState State { get; set; }
    }
}
